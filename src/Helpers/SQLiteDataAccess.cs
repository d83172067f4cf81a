using SQLite;
using System.Linq;

namespace PrideRia.Core.Helpers
{
    using System.Collections.Generic;

    using PrideRia.Core.Interfaces;

    public class SQLiteDataAccess : ISQLiteDataAccess
    {
        private static string _dbpath { get; set; }

        public static string DBPath
        {
            get
            {
                return _dbpath;
            }
            set
            {
                _dbpath = value;
            }
        }

        public SQLiteDataAccess()
        {
        }

        /// <summary>
        /// Sets the shared "DBPath" when a non-empty database path is given,
        /// because any object calling the SQLiteDataAccess object does
        /// not have any knowledge of the SQLite / platform / relative - specific paths.
        /// </summary>
        /// <param name="databasePath"></param>
        public SQLiteDataAccess(string databasePath)
        {
            if(!string.IsNullOrEmpty(databasePath))
            {
                DBPath = databasePath;
            }
        }

        /// <summary>
        /// Method to load data from the SQLite database at "DBPath" using an sql query
        /// and any method specific integer parameters.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns>list of records as rows</returns>
        public List<T> LoadData<T>(string sql, params int[] ids) where T : new()
        {
            using (SQLiteConnection cnn = new SQLiteConnection(DBPath))
            {
                var parameters = ids.Any()? ids.Select(x=> string.Format("{0}", x)).ToArray(): new[] { "" };
                var returnValue = (ids.Any())? cnn.Query<T>(sql, parameters): cnn.Query<T>(sql);

                return returnValue.ToList();
            }
        }

        /// <summary>
        /// Method to save data to SQLite
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="val"></param>
        /// <param name="sql"></param>
        public void SaveData<T>(T val, string sql)
        {
            using (SQLiteConnection cnn = new SQLiteConnection(DBPath))
            {
                cnn.Execute(sql, val);
            }
        }

        public void UpdateData<T>(T val, string sql)
        {
            using (SQLiteConnection cnn = new SQLiteConnection(DBPath))
            {
                cnn.Execute(sql, val);
            }
        }
    }
}

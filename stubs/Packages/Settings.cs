// Stand-in for Xam.Plugins.Settings (namespaces Plugin.Settings and Plugin.Settings.Abstractions).
// Values are kept as invariant strings in settings.json in StandIn.DataFolder; every change rewrites the file
// through a temporary file, under one lock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        long GetValueOrDefault(string key, long defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, long value);
        bool AddOrUpdateValue(string key, double value);
        bool AddOrUpdateValue(string key, DateTime value);

        void Remove(string key);
        void Clear();
        bool Contains(string key);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new JsonFileSettings();
    }

    internal class JsonFileSettings : ISettings
    {
        private const string FILE_NAME = "settings.json";

        private readonly object _lock = new object();
        private Dictionary<string, string> _values;
        private string _loadedFrom;

        #region Read

        public string GetValueOrDefault(string key, string defaultValue)
        {
            string s;
            return TryGet(key, out s) ? s : defaultValue;
        }

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            string s;
            bool v;
            return TryGet(key, out s) && bool.TryParse(s, out v) ? v : defaultValue;
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            string s;
            int v;
            return TryGet(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public long GetValueOrDefault(string key, long defaultValue)
        {
            string s;
            long v;
            return TryGet(key, out s) && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public double GetValueOrDefault(string key, double defaultValue)
        {
            string s;
            double v;
            return TryGet(key, out s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public DateTime GetValueOrDefault(string key, DateTime defaultValue)
        {
            string s;
            DateTime v;
            return TryGet(key, out s) && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out v) ? v : defaultValue;
        }

        public bool Contains(string key)
        {
            string s;
            return TryGet(key, out s);
        }

        private bool TryGet(string key, out string value)
        {
            lock (_lock)
            {
                return Load().TryGetValue(key, out value);
            }
        }

        #endregion

        #region Write

        public bool AddOrUpdateValue(string key, string value)
        {
            if (value == null)
            {
                Remove(key);
                return true;
            }

            return Set(key, value);
        }

        public bool AddOrUpdateValue(string key, bool value)
        {
            return Set(key, value.ToString());
        }

        public bool AddOrUpdateValue(string key, int value)
        {
            return Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool AddOrUpdateValue(string key, long value)
        {
            return Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool AddOrUpdateValue(string key, double value)
        {
            return Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public bool AddOrUpdateValue(string key, DateTime value)
        {
            return Set(key, value.ToString("o", CultureInfo.InvariantCulture));
        }

        public void Remove(string key)
        {
            lock (_lock)
            {
                if (Load().Remove(key))
                {
                    Save();
                }
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                Load().Clear();
                Save();
            }
        }

        /// <summary>
        /// Stores the value; returns true when it changed.
        /// </summary>
        private bool Set(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            lock (_lock)
            {
                Dictionary<string, string> values = Load();
                string old;

                if (values.TryGetValue(key, out old) && old == value)
                {
                    return false;
                }

                values[key] = value;
                Save();
                return true;
            }
        }

        #endregion

        #region File

        // Callers hold _lock. Reloads when the data folder has changed.
        private Dictionary<string, string> Load()
        {
            string file = Path.Combine(StandIn.DataFolder.Path, FILE_NAME);

            if (_values == null || _loadedFrom != file)
            {
                _values = File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                _loadedFrom = file;
            }

            return _values;
        }

        private void Save()
        {
            string file = Path.Combine(StandIn.DataFolder.Ensure(), FILE_NAME);
            string temp = file + ".tmp";

            File.WriteAllText(temp, JsonConvert.SerializeObject(_values, Formatting.Indented));

            if (File.Exists(file))
            {
                File.Replace(temp, file, null);
            }
            else
            {
                File.Move(temp, file);
            }
        }

        #endregion
    }
}

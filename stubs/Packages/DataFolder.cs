// Stand-in for the phone's app-private storage: the one folder that the Settings and PCLStorage stand-ins
// keep their files in. The stand-in phone (stubs/Host) sets it from `--data DIR`.
using System;
using System.IO;

namespace StandIn
{
    public static class DataFolder
    {
        private static string _path;

        /// <summary>
        /// The app's data folder. Defaults to PrideRia under the user's local application data.
        /// </summary>
        public static string Path
        {
            get
            {
                if (_path == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    _path = System.IO.Path.Combine(string.IsNullOrEmpty(root) ? System.IO.Path.GetTempPath() : root, "PrideRia");
                }

                return _path;
            }
            set
            {
                _path = string.IsNullOrEmpty(value) ? null : System.IO.Path.GetFullPath(value);
            }
        }

        /// <summary>
        /// Returns Path, creating the folder if it is missing.
        /// </summary>
        internal static string Ensure()
        {
            string path = Path;
            Directory.CreateDirectory(path);
            return path;
        }
    }
}

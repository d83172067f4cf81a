// The stand-in phone: this file stands in for the device services that the app's platform projects register
// with DependencyService (analytics, root user, base URL and font, safe area, orientation, file opening,
// locale), and for the platform project's start of the app with its storage folder and server setting.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Plugin.Media;
using PrideRia.Core;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Interfaces;
using Xamarin.Forms;

namespace StandIn
{
    public sealed partial class Phone
    {
        /// <summary>
        /// A phone for the app: its data folder (settings and storage; null keeps the default), the platform,
        /// the device services and, when serverUrl is given, the app's server setting.
        /// </summary>
        public static Phone Start(string dataDir = null, string serverUrl = null)
        {
            UseDeviceSqlite();
            if (dataDir != null)
            {
                Directory.CreateDirectory(dataDir);
                DataFolder.Path = dataDir;
            }
            var phone = new Phone();
            var services = new DeviceServices(phone);
            DependencyService.RegisterSingleton<IAnalytics>(services);
            DependencyService.RegisterSingleton<IFirebaseAnalytics>(services);
            DependencyService.RegisterSingleton<IRootUser>(services);
            DependencyService.RegisterSingleton<IBaseUrl>(services);
            DependencyService.RegisterSingleton<ISafeArea>(services);
            DependencyService.RegisterSingleton<IDeviceOrientations>(services);
            DependencyService.RegisterSingleton<IOpenFile>(services);
            DependencyService.RegisterSingleton<ILocalize>(services);
            CrossMedia.PickFile = () => phone.Ask("Pick a photo: the path of a file");
            if (serverUrl != null) SettingsController.ServerUrl = serverUrl;
            phone.MapUrl = SettingsController.ApplyServerUrl;
            return phone;
        }

        private static bool _sqliteResolved;

        /// <summary>
        /// The phone's own SQLite (the system library, as a device has), in place of the build bundled with
        /// the SQLite package; it must load before anything in the process opens a database.
        /// </summary>
        private static void UseDeviceSqlite()
        {
            if (_sqliteResolved) return;
            _sqliteResolved = true;
            NativeLibrary.SetDllImportResolver(typeof(SQLitePCL.SQLite3Provider_e_sqlite3).Assembly, (name, assembly, path) =>
                name == "e_sqlite3" && NativeLibrary.TryLoad("libsqlite3.so.0", out var handle) ? handle : IntPtr.Zero);
        }

        /// <summary>Creates the app, shows its MainPage and runs OnStart.</summary>
        public void Launch() => Run(() => new App());
    }

    internal sealed class DeviceServices(Phone _phone) : IAnalytics, IFirebaseAnalytics, IRootUser, IBaseUrl, ISafeArea, IDeviceOrientations, IOpenFile, ILocalize
    {
        #region Analytics (to the phone's log)

        public void LogEvent(string category, string action, string label, int number) => Log($"event {category}/{action}/{label}/{number}");
        public void LogError(string description) => Log("error " + description);
        public void LogCrash(string description) => Log("crash " + description);
        public void LogScreenView(string screenName) => Log("screen " + screenName);
        public void LogTiming(string category, long intervalMillis, string name, string label) => Log($"timing {category}/{name}/{label} {intervalMillis} ms");
        public void SendEvent(string eventName, string parameterName, string parameterValue) => Log($"event {eventName} {parameterName}={parameterValue}");

        /// <summary>This install's analytics id, made once and kept in the data folder.</summary>
        public string GetClientId()
        {
            string path = Path.Combine(DataFolder.Path, "analytics-client-id");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(DataFolder.Path);
                File.WriteAllText(path, Guid.NewGuid().ToString());
            }
            return File.ReadAllText(path).Trim();
        }

        private void Log(string line) => _phone.LogOutput.WriteLine("analytics: " + line);

        #endregion

        #region Device

        public void ExitApp() => _phone.Exit();

        public string Get() => DataFolder.Path;

        /// <summary>Android's font scale.</summary>
        public double GetDeviceFont() => 1.0;

        /// <summary>Android's screen density in dpi (callers parse it as int and float): 480 for the 3x screen.</summary>
        public string GetDeviceFontCategory() => "480";

        public string GetDeviceType() => "Phone";

        public bool IsIphoneX() => false;

        public DeviceOrientations GetOrientation() => DeviceOrientations.Portrait;

        public bool SystemOpen(string filePath, string prompt)
        {
            _phone.OpenedFiles.Add(filePath);
            _phone.Output.WriteLine("OPEN file " + filePath);
            return true;
        }

        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = ci;
        }

        #endregion
    }
}

// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes: nothing is
// sent anywhere; Start is noted in the trace and tracked errors are written to the log (standard error).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Trace.WriteLine("AppCenter stand-in: started " + string.Join(", ", services.Select(s => s.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            string details = properties == null ? string.Empty : string.Join("; ", properties.Select(p => p.Key + "=" + p.Value));
            Console.Error.WriteLine("TrackError: " + details + Environment.NewLine + exception);
        }
    }
}

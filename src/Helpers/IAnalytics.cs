/*
 * Platform analytics contract covering categorized events with a count, error and crash reports,
 * screen views, millisecond timings and a client identifier.
 */
namespace PrideRia.Core.Helpers
{
    public interface IAnalytics
    {
        void LogEvent(string category, string action, string label, int number);
        void LogError(string description);
        void LogCrash(string description);
        void LogScreenView(string screenName);
        void LogTiming(string category, long intervalMillis, string name, string label);
        string GetClientId();
    }
}

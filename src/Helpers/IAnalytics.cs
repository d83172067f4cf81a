namespace PrideRia.Core.Helpers
{
    public interface IAnalytics
    {
        void LogEvent(string category, string action, string label, int number);
        void LogError(string description);
        void LogCrash(string description);
        void LogScreenView(string screenName);
        void LogTiming(string category, int intervalMillis, string name, string label);
    }
}

/*
 * Analytics contract: screen views, and events carrying one named parameter.
 */
namespace PrideRia.Core.Interfaces
{
    public interface IFirebaseAnalytics
    {
        void LogScreenView(string screenName);
        void SendEvent(string eventName, string parameterName, string parameterValue);
    }
}

namespace PrideRia.Core.Models
{
    public enum SettingType
    {
        Profile,
        Language,
        InitialView,
        RefreshData,
        GiveFeedback,
        TermsUse,
        Trademarks,
        Privacy,
    }

    public enum SettingsRefreshDataType 
    {
        Automatically,
        AutomaticallyWiFiOnly,
        Never,
        Daily,
        Weekly
    }
}

/*
 * Declares three settings enumerations whose members take zero-based values in declared order.
 */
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

    public enum SettingInitialViewType
    {
        MyIntel,
        ProductSpecifications,
        GetSupport
    }

    /// <summary>
    /// No member sets a value, so Never is 2 and Weekly is 4.
    /// </summary>
    public enum SettingsRefreshDataType 
    {
        Automatically,
        AutomaticallyWiFiOnly,
        Never,
        Daily,
        Weekly
    }
}

/*
 * Names the MessagingCenter messages; MessagingHelper turns a key into its member name, such as
 * "RefreshCompare", to send it.
 */
namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// Keys of the MessagingCenter messages.
    /// </summary>
    public enum MessageKeys
    {
        DatabaseDoneUpdating,
        DatabaseUpdateFailed,
        Filter,
        SaveFavorite,
        RemoveFavorite,
        GoBackTroubleshooting,
        GoBackAdditionalDetails,
        LoginGoBack,
        RefreshCompare,
        Refresh
    }
}

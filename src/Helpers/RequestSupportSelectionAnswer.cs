/*
 * Declares the selectable answers, numbered from zero in declared order.
 */
namespace PrideRia.Core.Helpers
{
    public enum RequestSupportSelectionAnswer
    {
        AlreadyUse,
        Presales,
        FavoriteProducts,
        ByName,
        List,
        IdentifyByParameter,
        DontKnow
    }
}

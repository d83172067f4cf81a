/*
 * Special sort kinds numbered from one through three, so zero matches no member.
 */
namespace PrideRia.Core.Helpers
{
    public enum SpecialSortType
    {
        SSD = 1,
        NetworkingExceptWireless,
        SoftwareExceptServer
    }
}

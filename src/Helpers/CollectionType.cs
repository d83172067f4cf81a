/*
 * Defines five product collection kinds, numbered from zero in declared order.
 */
namespace PrideRia.Core.Helpers
{
    public enum CollectionType
    {
        Family,
        Series,
        CodeName,
        ProcessorBrand,
        Chipset
    }
}

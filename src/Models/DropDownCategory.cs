/*
 * Declares an empty model class with no members or behavior.
 */
namespace PrideRia.Core.Models
{
    public class DropDownCategory
    {
    }
}

/*
 * Holds one named value of a product's specifications, with Section grouping rows and Order
 * ranking them. ToolTip holds the explanatory text for a value. The trailing product identity and
 * Has* flags mirror OrderSpec member for member.
 */
namespace PrideRia.Core.Models
{
    /// <summary>
    /// A specification row of a product (SqliteController.GetSpecs).
    /// </summary>
    public class Spec
    {
        public int SpecificationId { get; set; }

        /// <summary>
        /// Order only stores a rank; this class does no sorting itself.
        /// </summary>
        public int Order { get; set; }

        public string Section { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string ToolTip { get; set; }

        public string ProductName { get; set; }

        public bool HasCompatibleProducts { get; set; }

        public bool HasCompatibleChipsets { get; set; }

        public bool HasCompatibleProcessors { get; set; }

        public bool HasChipsetComponents { get; set; }

        public bool HasPcnMdds { get; set; }

        public bool HasOrderSpec { get; set; }

        public bool HasBadge { get; set; }

        public int ArkId { get; set; }

        public int ProcessorBrandId { get; set; }

        public int ProductId { get; set; }
    }
}

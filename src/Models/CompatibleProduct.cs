/*
 * Flat record with settable properties only: the compatible product's id and name, the section and
 * product name it was read under, seven Has flags, and the ark, brand and product ids.
 */
namespace PrideRia.Core.Models
{
    /// <summary>
    /// A product compatible with a product (SqliteController.GetCompatibleProducts).
    /// </summary>
    public class CompatibleProduct
    {
        public int CompatibleProductId { get; set; }

        public string CompatibleProductName { get; set; }

        public string SectionName { get; set; }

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

        /// <summary>
        /// Bound through TopLevelCategoryToIconConverter, a name such as "Server Products" becomes
        /// icon_server_products.png.
        /// </summary>
        public string TopLevelCategory { get; set; }
    }
}

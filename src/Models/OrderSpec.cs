/*
 * Holds one ordering and compliance row of a product: stepping, socket, ordering and spec codes,
 * and trade-classification values, with Retired marking rows no longer current. The last eleven
 * members, from ProductName to ProductId, have the same names and types as those in Spec. Either
 * row type can therefore carry the same product identity and Has* flags.
 */
namespace PrideRia.Core.Models
{
    /// <summary>
    /// An ordering and compliance row of a product (SqliteController.GetOrderSpecs).
    /// </summary>
    public class OrderSpec
    {
        public int OrderSpecId { get; set; }

        public bool Retired { get; set; }

        public string Name { get; set; }

        public string Socket { get; set; }

        public string Step { get; set; }

        public string StepTdp { get; set; }

        public string OrderingCode { get; set; }

        public string SpecCode { get; set; }

        public string Vtx { get; set; }

        public string Eccn { get; set; }

        public string Ccats { get; set; }

        public string UsHts { get; set; }

        public string Rcp { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// Each Has* flag only records whether related data exists for the product. This class does
        /// not load that data.
        /// </summary>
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

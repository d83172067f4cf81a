namespace PrideRia.Core.Models
{
    /// <summary>
    /// A product row of the specifications database (SqliteController).
    /// </summary>
    public class Product
    {
        public int ProductId { get; set; }

        public int ArkId { get; set; }

        public string Name { get; set; }

        public string CategoryName { get; set; }

        public string FilterName { get; set; }

        public int MarketSegment { get; set; }
    }
}

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A top-level category of the specifications database (SqliteController).
    /// </summary>
    public class TopLevelCategory
    {
        public int CategoryId { get; set; }

        public string Name { get; set; }

        public string TopLevelCategoryName { get; set; }
    }
}

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A product of the search cache (SqliteController): by name, ordering code or spec code.
    /// </summary>
    public class SearchDataResultProduct
    {
        public int ProductId { get; set; }

        public string Name { get; set; }

        public string SearchableText { get; set; }
    }
}

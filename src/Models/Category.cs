namespace PrideRia.Core.Models
{
    /// <summary>
    /// A product category of the specifications database (SqliteController). Type is null for a second-level
    /// category, and 0 (family), 1 (series) or 2 (code name) for the level that lists products.
    /// </summary>
    public class Category
    {
        public Category()
        {
        }

        public Category(Favorite favorite)
        {
            CategoryId = favorite.CategoryId;
            LongNameId = favorite.LongNameId;
            ArkId = favorite.ArkId;
            Type = favorite.CategoryType;
            Name = favorite.Name;
            TopLevelCategory = favorite.TopLevelCategory;
        }

        public int CategoryId { get; set; }

        public int LongNameId { get; set; }

        public int ParentId { get; set; }

        public int ArkId { get; set; }

        public int? Type { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string TopLevelCategory { get; set; }
    }
}

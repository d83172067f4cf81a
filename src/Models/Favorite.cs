/*
 * Stores a favorited item, which is a category, a product or a code name. Each constructor copies
 * only the fields its source has and sets Type to show which source it was, so all other ids stay
 * 0 and other strings stay null. SeriesProduct(Favorite) and SearchDataResultCodeName(Favorite)
 * read these fields back to rebuild the item.
 */
using System;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A favorite of the favorites list. Type says what it stands for: typeof(Category),
    /// typeof(Product) or typeof(SearchDataResultCodeName). It keeps what the Category, SeriesProduct
    /// and SearchDataResultCodeName constructors need to open that item again.
    /// </summary>
    public class Favorite
    {
        public Favorite(Category category)
        {
            // Both Name and DisplayName are set from the category name, so they start equal.
            Type = typeof(Category);
            CategoryId = category.CategoryId;
            LongNameId = category.LongNameId;
            ArkId = category.ArkId;
            CategoryType = category.Type;
            Name = category.Name;
            DisplayName = category.Name;
            TopLevelCategory = category.TopLevelCategory;
        }

        public Favorite(SeriesProduct product)
        {
            // The tag is typeof(Product) even though the source is a SeriesProduct, so product
            // favorites are found by comparing Type with typeof(Product).
            Type = typeof(Product);
            ArkId = product.ArkId;
            ProductId = product.ProductId;
            Name = product.Name;
            DisplayName = product.Name;
            TopLevelCategory = product.TopLevelCategory;
        }

        public Favorite(SearchDataResultCodeName codeName)
        {
            Type = typeof(SearchDataResultCodeName);
            CodeNameId = codeName.CodeNameId;
            Name = codeName.Name;
            DisplayName = codeName.Name;
            // The fixed value "code_name" is stored because a code name has no top-level category
            // of its own. ArkId, ProductId and CategoryId stay 0.
            TopLevelCategory = "code_name";
        }

        public Type Type { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string TopLevelCategory { get; set; }

        public int ArkId { get; set; }

        public int ProductId { get; set; }

        public int CategoryId { get; set; }

        public int LongNameId { get; set; }

        /// <summary>
        /// Copied as-is from the category's nullable Type, and left null for product and code-name
        /// favorites.
        /// </summary>
        public int? CategoryType { get; set; }

        public int CodeNameId { get; set; }

        /// <summary>
        /// None of the three constructors sets this, so it stays false until assigned.
        /// </summary>
        public bool IsEndLevel { get; set; }
    }
}

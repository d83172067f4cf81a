namespace PrideRia.Core.Models
{
    /// <summary>
    /// A code name of the search cache (SqliteController); its products are listed by CodeNameId.
    /// </summary>
    public class SearchDataResultCodeName
    {
        public SearchDataResultCodeName()
        {
        }

        public SearchDataResultCodeName(Favorite favorite)
        {
            CodeNameId = favorite.CodeNameId;
            Name = favorite.Name;
        }

        public int CodeNameId { get; set; }

        public string Name { get; set; }
    }
}

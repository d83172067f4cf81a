namespace PrideRia.Core.Models
{
    /// <summary>
    /// A product of the search cache (SqliteController), found by its graphics or its socket.
    /// </summary>
    public class SearchDataResultGraphicsSocket
    {
        public int ProductId { get; set; }

        public string Name { get; set; }

        public string GraphicsSearchText { get; set; }

        public string SocketSearchText { get; set; }
    }
}

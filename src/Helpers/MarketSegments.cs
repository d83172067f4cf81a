namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// The market segments values.
    /// </summary>
    public enum MarketSegments
    {
        /// <summary>
        /// Desktop
        /// </summary>
        Desktop = 1,
        /// <summary>
        /// Mobile
        /// </summary>
        Mobile,
        /// <summary>
        /// Server
        /// </summary>
        Server,
        /// <summary>
        /// Server Spares &amp; Accessories
        /// </summary>
        ServerSparesAccessories,
        /// <summary>
        /// Embedded
        /// </summary>
        Embedded,
        /// <summary>
        /// All products regardless of the main segment they belong
        /// </summary>
        All
    }
}

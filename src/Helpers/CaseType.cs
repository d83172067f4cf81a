namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// It indicates the case type values.
    /// </summary>
    public enum CaseType
    {
        /// <summary>
        /// Technical
        /// </summary>
        Technical,
        /// <summary>
        /// Warranty
        /// </summary>
        Warranty,
        /// <summary>
        /// Unknown type was received from SF
        /// </summary>
        Unknown
    }
}

namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// The tabs of the primary navigation. The XAML names them by these member names.
    /// </summary>
    public enum PrimaryNavTab
    {
        /// <summary>
        /// Products
        /// </summary>
        Products,
        /// <summary>
        /// Warranty
        /// </summary>
        Warranty,
        /// <summary>
        /// My account
        /// </summary>
        MyIntel,
        /// <summary>
        /// Get support
        /// </summary>
        GetSupport
    }
}

namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// Product details page.
    /// </summary>
    public enum ProdDetailsPage
    {
        /// <summary>
        /// Specifications
        /// </summary>
        Specs,
        /// <summary>
        /// Compatible products
        /// </summary>
        CompatibleProducts,
        /// <summary>
        /// Ordering and compliance
        /// </summary>
        OrderingCompliance
    }
}

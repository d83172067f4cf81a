namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// The warranty return types.
    /// </summary>
    public enum WarrantyReturnType
    {
        /// <summary>
        /// Advanced warranty return
        /// </summary>
        AdvancedWarrantyReturn,
        /// <summary>
        /// Fulfillment
        /// </summary>
        Fulfillment,
        /// <summary>
        /// Self recycling return
        /// </summary>
        SelfRecyclingReturn,
        /// <summary>
        /// Standard warranty return
        /// </summary>
        StandardWarrantyReturn
    }
}

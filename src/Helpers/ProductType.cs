namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// The product types values.
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// Processor
        /// </summary>
        Processor,
        /// <summary>
        /// Memory
        /// </summary>
        Memory,
        /// <summary>
        /// Mini PC
        /// </summary>
        MiniPc,
        /// <summary>
        /// Board
        /// </summary>
        Board,
        /// <summary>
        /// Other
        /// </summary>
        Other
    }
}

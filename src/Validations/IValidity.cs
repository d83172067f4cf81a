namespace PrideRia.Core.Validations
{
    /// <summary>
    /// The validity interface.
    /// </summary>
    public interface IValidity
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>The is valid.</value>
        bool IsValid { get; set; }
    }
}

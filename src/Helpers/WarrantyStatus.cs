namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// It indicates the warranty request status values.
    /// </summary>
    public enum WarrantyStatus
    {
        /// <summary>
        /// In progress
        /// </summary>
        InProgress,
        /// <summary>
        /// Cancelled
        /// </summary>
        Cancelled,
        /// <summary>
        /// Closed
        /// </summary>
        Closed,
        /// <summary>
        /// Draft
        /// </summary>
        Draft,
        /// <summary>
        /// Rejected
        /// </summary>
        Rejected,
        /// <summary>
        /// Unknown status
        /// </summary>
        Unknown
    }
}

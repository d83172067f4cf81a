namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// It indicates the case status values.
    /// </summary>
    public enum CaseStatus
    {
        /// <summary>
        /// New
        /// </summary>
        New,
        /// <summary>
        /// Open
        /// </summary>
        Open,
        /// <summary>
        /// Draft
        /// </summary>
        Draft,
        /// <summary>
        /// Closed
        /// </summary>
        Closed,
        /// <summary>
        /// Unknown status was received from SF, probably an incompatibility between the values used
        /// in the JSON file and the one that can be shown in our enumeration.
        /// </summary>
        Unknown
    }
}

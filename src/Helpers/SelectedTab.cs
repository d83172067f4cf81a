namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// The tab last selected on the start page.
    /// </summary>
    public enum SelectedTab
    {
        /// <summary>
        /// History
        /// </summary>
        History,
        /// <summary>
        /// Home
        /// </summary>
        Home,
        /// <summary>
        /// Support history
        /// </summary>
        SupportHistory
    }
}

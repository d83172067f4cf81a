namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// The page to go to once the user has signed in or signed up.
    /// </summary>
    public enum LoginTarget
    {
        /// <summary>
        /// Support history
        /// </summary>
        SupportHistory,
        /// <summary>
        /// Request support, product selection
        /// </summary>
        RequestSupportProdSelectHome,
        /// <summary>
        /// Request support, troubleshooting questions of a chosen product
        /// </summary>
        RequestSupportTroubleshootingHome,
        /// <summary>
        /// API test
        /// </summary>
        ApiTest,
        /// <summary>
        /// Profile
        /// </summary>
        Profile
    }
}

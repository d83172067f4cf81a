using PrideRia.Core.Helpers;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A Salesforce reply: the HTTP status, and the parsed JSON body on success or the error on failure.
    /// </summary>
    public class SalesforceWrapper
    {
        public bool IsSuccess { get; set; }
        public int Code { get; set; }
        public ErrorContent ErrorContent { get; set; }
        public dynamic SuccessContent { get; set; }
    }
}

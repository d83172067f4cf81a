namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// The error returned by a failed Salesforce call.
    /// </summary>
    public class ErrorContent
    {
        public string Message { get; set; }

        public string TraceId { get; set; }
    }
}

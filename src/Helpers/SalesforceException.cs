/*
 * Exception that carries a numeric code and a trace id; the three standard constructors set the
 * code to -2 and the trace id to "Not set", while the ErrorContent constructor takes both message
 * and trace id from that object.
 */
using System;

namespace PrideRia.Core.Helpers
{
    public class SalesforceException : Exception
    {
        public string TraceId { get; }
        public int Code { get; }

        public SalesforceException() : base()
        {
            this.Code = -2;
            TraceId = "Not set";
        }

        public SalesforceException(string message) : base(message)
        {
            this.Code = -2;
            TraceId = "Not set";
        }

        public SalesforceException(string message, Exception innerException) : base(message, innerException)
        {
            this.Code = -2;
            TraceId = "Not set";
        }

        /// <summary>
        /// The base call reads errorContent.Message, so a null errorContent throws before this body
        /// runs.
        /// </summary>
        public SalesforceException(int code, ErrorContent errorContent) : base(errorContent.Message)
        {
            this.Code = code;
            TraceId = errorContent.TraceId;
        }
    }
}

/*
 * Shared plumbing for the SalesforceApiController partials. It maps case records from dynamic
 * JSON, hand-builds the JSON body for a case post, escapes URL arguments, and parses dates and
 * statuses. It also holds the Get and Post wrappers that every request uses. Get and Post time
 * each call for analytics, and when the error message shows an invalid session or bad token, they
 * call RefreshToken and resend the same request once with the new AccessCode.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Xamarin.Forms;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {
        /// <summary>
        /// Turns a list of case records into Case objects, and a null body gives an empty list. A
        /// record with no Products throws, which fails the whole conversion. Only each product's
        /// Name is copied.
        /// </summary>
        private static List<Case> GetCasesFromResult(SalesforceWrapper wrapper)
        {
            var cases = new List<Case>();
            if (wrapper.SuccessContent == null)
            {
                return cases;
            }
            foreach (var record in wrapper.SuccessContent)
            {
                var myCase = new Case
                {
                    CaseNumber = (string)record.CaseNumber,
                    Subject = (string)record.Subject,
                    Status = ConvertToCaseStatus((string)record.Status),
                    LastModifiedDate = ParseSalesforceDate((string)record.LastModifiedDate),
                    CreatedDate = ParseSalesforceDate((string)record.CreatedDate),
                    ContactName = (string)record.ContactName,
                    ContactEmail = (string)record.ContactEmail,
                    Type = HelperMethods.ConvertToCaseType((string)record.CaseType)
                };
                if (record.Products == null)
                {
                    throw new SalesforceException("No products found in case");
                }
                foreach (var product in record.Products)
                {
                    myCase.Products.Add(new SalesforceProduct
                    {
                        Name = product.Name
                    });
                }
                cases.Add(myCase);
            }

            return cases;
        }

        /// <summary>
        /// Builds the case JSON by string concatenation, including CaseNumber only when it has
        /// text. At least one product must exist, since its node and EPM ids are read from index 0.
        /// </summary>
        private static string CreateCasePostBody(Case supportRequest)
        {
            var postBody = new StringBuilder();
            postBody.Append("{ \"CaseDetails\": { ");
            if (!String.IsNullOrWhiteSpace(supportRequest.CaseNumber))
            {
                postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("CaseNumber", supportRequest.CaseNumber));
            }
            postBody.Append(JsonHelper.JsonPropertyAndMultiLineValueWithComma("Description", supportRequest.Description));
            postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("ProductNodeId", supportRequest.Products[0].NodeId));
            postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("ProductEPMId", supportRequest.Products[0].EpmId));
            postBody.Append("\"TSDetails\": [");
            if (supportRequest.TroubleshootingDetails.Count > 0)
            {
                foreach (var detail in supportRequest.TroubleshootingDetails)
                {
                    postBody.Append("{");
                    postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("TSQuestionNumber", detail.QuestionNumber));
                    postBody.Append(JsonHelper.JsonPropertyAndStringValueWithoutComma("TSAnswerNumber", detail.Answer.AnswerNumber));
                    postBody.Append("}, ");
                }
                // Each entry ends with "}, ", so removing two characters trims the trailing
                // separator. For example, two details give "{...}, {...}, " and then "{...},
                // {...}". With no details the array stays "[]".
                postBody.Remove(postBody.Length - 2, 2);
            }
            postBody.Append("],");
            postBody.Append("\"EVDetails\": [");
            if (supportRequest.EnvironmentVariableDetails.Count > 0)
            {
                foreach (var detail in supportRequest.EnvironmentVariableDetails)
                {
                    postBody.Append("{");
                    postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("EVQuestionNumber", detail.QuestionNumber));
                    postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("EVAnswerNumber", detail.Answer.AnswerNumber));
                    postBody.Append(JsonHelper.JsonPropertyAndStringValueWithoutComma("EVAnswer", detail.Answer.Answer));
                    postBody.Append("}, ");
                }
                postBody.Remove(postBody.Length - 2, 2);
            }
            postBody.Append("]");
            postBody.Append(" } }");

            return postBody.ToString();
        }

        /// <summary>
        /// Every argument is URL-encoded before formatting, so a search text like "a b" becomes
        /// "a+b", and the params array is rewritten in place. Null arguments stay null, and
        /// string.Format renders them as empty placeholders.
        /// </summary>
        private static string CreateUrl(string urlFormat, params object[] args)
        {
            // Escape args
            for (int i = 0; i < args.Length; i++)
            {
                args[i] = args[i] == null ? null : WebUtility.UrlEncode(args[i].ToString());
            }
            return string.Format(urlFormat, args);
        }

        private static DateTime ParseSalesforceDate(string date)
        {
            // Strings without an offset are read as UTC and then shifted to the device's local
            // time.
            return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToLocalTime();
        }

        private static CaseStatus ConvertToCaseStatus(string status)
        {
            switch (status)
            {
                case "New":
                    return CaseStatus.New;
                case "Open":
                    return CaseStatus.Open;
                case "Closed":
                // Both closed variants map to Closed. Any other status, including null, becomes
                // Unknown.
                case "Closed: Final":
                    return CaseStatus.Closed;
                case "Draft":
                    return CaseStatus.Draft;
                default:
                    return CaseStatus.Unknown;
            }
        }

        /// <summary>
        /// A new ApiController is created for each call. AccessCode is read at call time, which is
        /// why the retry below picks up the token RefreshToken has just stored.
        /// </summary>
        private async Task<SalesforceWrapper> Get(string url, string method)
        {
            var apiController = new ApiController();

            var start = DateTime.UtcNow;
            var wrapper = await apiController.Get(url, AccessCode, ClientId);

            // Only the first attempt is timed, and a retried request is not logged.
            DependencyService.Get<IAnalytics>().LogTiming("api", (int)(DateTime.UtcNow - start).TotalMilliseconds, ANALYTICS_NAME, method);

            if (wrapper.IsSuccess == false)
            {
                // Check if failure is due to invalid session id since we might be able to refresh the session token
                if (wrapper.ErrorContent.Message.Contains("INVALID_SESSION_ID") || wrapper.ErrorContent.Message.Contains("Bad_OAuth_Token"))
                {

                    var gotNewToken = await RefreshToken();

                    // If the refresh fails, RefreshToken has already cleared the user data, and
                    // the original failed wrapper is returned to the caller.
                    if (gotNewToken)
                    {
                        // Had to wait until token was refreshed so resubmit
                        return await apiController.Get(url, AccessCode, ClientId);
                    }
                }
            }

            return wrapper;
        }

        /// <summary>
        /// Same flow as Get for a request that carries a body: the call is timed, and on a session
        /// error it is resent once with the same body after a successful token refresh.
        /// </summary>
        private async Task<SalesforceWrapper> Post(string url, string body, string method)
        {
            var apiController = new ApiController();

            var start = DateTime.UtcNow;
            var wrapper = await apiController.Post(url, body, AccessCode, ClientId);

            DependencyService.Get<IAnalytics>().LogTiming("api", (int)(DateTime.UtcNow - start).TotalMilliseconds, ANALYTICS_NAME, method);

            if (wrapper.IsSuccess == false)
            {
                // Check if failure is due to invalid session id since we might be able to refresh the session token
                if (wrapper.ErrorContent.Message.Contains("INVALID_SESSION_ID") || wrapper.ErrorContent.Message.Contains("Bad_OAuth_Token"))
                {

                    // The request is retried only once. If the resent request also fails, that
                    // result is returned as is.
                    var gotNewToken = await RefreshToken();

                    if (gotNewToken)
                    {
                        // Had to wait until token was refreshed so resubmit
                        return await apiController.Post(url, body, AccessCode, ClientId);
                    }
                }
            }

            return wrapper;
        }
    }
}

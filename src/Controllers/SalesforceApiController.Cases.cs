using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;
using System;


namespace PrideRia.Core.Controllers
{
    using System.Threading.Tasks;
    using Models;
    using Helpers;
    
    public partial class SalesforceApiController
    {
        /// <summary>
        /// Create a new Case in Salesforce and return the case number.
        /// </summary>
        /// <param name="newCase">New case to be created in Salesforce.</param>
        /// <returns>Case number of the new case.</returns>
        public async Task<string> CreateCase(Case newCase)
        {
            string postBody = CreateCasePostBody(newCase);
            var result = await Post($"{CustomApiBaseUrl}{CREATE_CASE}", postBody, ANALYTICS_CREATE_CASE);

            if(!result.IsSuccess)
            {
                throw new SalesforceException(result.Code, result.ErrorContent);
            }
            return (string)result.SuccessContent[0].CaseNumber;
        }

        /// <summary>
        /// Update a draft Case in Salesforce and return the case number.
        /// </summary>
        /// <param name="draftCase">Draft case to be updated in Salesforce.</param>
        /// <returns>Case number of the draft case.</returns>
        public async Task<string> UpdateCase(Case draftCase)
        {
            string postBody = CreateCasePostBody(draftCase);
            var result = await Post($"{CustomApiBaseUrl}{UPDATE_CASE}", postBody, ANALYTICS_UPDATE_CASE);

            if (!result.IsSuccess)
            {
                throw new SalesforceException(result.Code, result.ErrorContent);
            }
            return (string)result.SuccessContent[0].CaseNumber;
        }
        /// <summary>
        /// Close a case on Salesforce using the associated case number
        /// </summary>
        /// <param name="caseNumber">Case number string</param>
        /// <returns>SalesforceWrapper indicating success or failure</returns>
        public async Task<SalesforceWrapper> CloseCase(string caseNumber)
        {
            //build the post body
            var postBody = new StringBuilder();
            postBody.Append("{ ");
            postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("CaseNumber", caseNumber));
            postBody.Append(JsonHelper.JsonPropertyAndValueWithoutComma("isCaseCloseRequest", true));
            postBody.Append(" }");

            var result = await Post($"{CustomApiBaseUrl}{CASE_ACTIVITY}", postBody.ToString(), ANALYTICS_CASE_ACTIVITY_CLOSE);
            if (!result.IsSuccess)
            {
                throw new SalesforceException(result.Code, result.ErrorContent);
            }
            return result;
        }

        /// <summary>
        /// Post a comment to the case activity along on the specified case number
        /// </summary>
        /// <param name="caseNumber">The case number of the case to leave a comment on.</param>
        /// <param name="comment">The actual comment text.</param>
        /// <returns>SalesforceWrapper indicating success or failure</returns>
        public async Task<SalesforceWrapper> AddCaseComment(string caseNumber, string comment, byte[] fileBytes = null, string fileType = null, string fileTitle = null)
        {
            //build the post body
            var postBody = new StringBuilder();
            postBody.Append("{ ");
            postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("CaseNumber", caseNumber));
            postBody.Append(JsonHelper.JsonPropertyAndValueWithComma("isCaseCloseRequest", false));
            postBody.Append(JsonHelper.JsonPropertyAndValueWithComma("hasAttachment", fileBytes != null));

            postBody.Append(JsonHelper.JsonPropertyAndValueWithComma("isRichText", true));
            if (fileBytes != null)
            {
                // File too big?
                if (fileBytes.Length > MAX_FILE_UPLOAD_SIZE)
                {
                    throw new SalesforceException($"SalesforceApi.AddCaseComment: {fileTitle} too big: {fileBytes.Length}");
                }
                postBody.Append(JsonHelper.JsonPropertyAndHtmlValueWithComma("CaseComment", comment));
                postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("FileType", fileType));
                postBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("FileTitle", fileTitle));
                var encodedFileBytes = Convert.ToBase64String(fileBytes);
                postBody.Append(JsonHelper.JsonPropertyAndStringValueWithoutComma("FileBody", encodedFileBytes));
            }
            else
            {
                postBody.Append(JsonHelper.JsonPropertyAndHtmlValueWithoutComma("CaseComment", comment));
            }
            postBody.Append(" }");

            var result = await Post($"{CustomApiBaseUrl}{CASE_ACTIVITY}", postBody.ToString(),
                fileBytes == null ? ANALYTICS_CASE_ACTIVITY_COMMENT : ANALYTICS_CASE_ACTIVITY_COMMENT_WITH_FILE, 300);
            if (!result.IsSuccess)
            {
                throw new SalesforceException(result.Code, result.ErrorContent);
            }
            return result;
        }
        /// <summary>
        /// Get the case timeline for a given case number
        /// </summary>
        /// <param name="caseNumber">Case number string</param>
        /// <returns>List of comments for the case</returns>
        public async Task<List<CaseComment>> GetCaseTimeline(string caseNumber)
        {
            if (caseNumber == null)
            {
                throw new Exception("GetCaseTimeline: caseNumber cannot be null");
            }

            var supportRequest = new Case { CaseNumber = caseNumber };
            supportRequest = await GetCaseTimeline(supportRequest);

            return supportRequest.TimeLine;
        }
    }
}

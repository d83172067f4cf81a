/*
 * Fetches one case's summary and copies it into a Case object, which is either a new one or the
 * one passed in, updated in place and returned. A failed call raises SalesforceException, and a
 * reply for a different case number raises a plain Exception before anything is changed. The
 * troubleshooting and environment detail lists are cleared and rebuilt from the reply on each
 * call. The status, date, text fields and first product's name are overwritten.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using PrideRia.Core.Helpers;
using Plugin.Connectivity;
using Newtonsoft.Json.Linq;
using PrideRia.Core.Models;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {

        /// <summary>
        /// GetCaseSummary
        /// </summary>
        /// <returns>The case summary.</returns>
        /// <param name="caseNumber">Case number.</param>
        /// <param name="existingCase">Existing case.</param>
        public async Task<Case> GetCaseSummary(string caseNumber, Case existingCase = null)
        {
            // CreateUrl puts the case number into the address together with the custom API base.
            string url = CreateUrl(CustomApiBaseUrl + CASE_SUMMARY, caseNumber);

            var returnValue = await Get(url, ANALYTICS_CASE_SUMMARY);
            if (!returnValue.IsSuccess)
            {
                throw new SalesforceException(returnValue.Code, returnValue.ErrorContent);
            }

            if (existingCase == null)
            {
                // A new Case takes its number from the reply rather than from caseNumber. An
                // existing Case must match the reply exactly, and the error message quotes
                // caseNumber rather than the existing object's number.
                existingCase = new Case { CaseNumber = (string)returnValue.SuccessContent.CaseNumber };
            }
            else if (existingCase.CaseNumber != (string)returnValue.SuccessContent.CaseNumber)
            {
                throw new Exception(string.Format("Requested CaseNumber {0} doesn't match received CaseNumber {1} for {2}", caseNumber, returnValue.SuccessContent.CaseNumber, url));
            }

            // Clearing first means a repeated call on the same Case replaces the details instead
            // of appending duplicates.
            existingCase.TroubleshootingDetails.Clear();
            existingCase.EnvironmentVariableDetails.Clear();

            existingCase.Status = ConvertToCaseStatus((string)returnValue.SuccessContent.Status);
            existingCase.LastModifiedDate = ParseSalesforceDate((string)returnValue.SuccessContent.LastModifiedDate);
            // Only the first product is renamed, and any further products in the list are left as
            // they are.
            if (existingCase.Products.Count > 0)
            {
                existingCase.Products[0].Name = (string)returnValue.SuccessContent.Product.Name;
            }
            else
            {
                existingCase.Products.Add(new SalesforceProduct { Name = (string)returnValue.SuccessContent.Product.Name });
            }

            existingCase.Description = (string)returnValue.SuccessContent.Description;
            existingCase.CreatedBy = (string)returnValue.SuccessContent.CreatedBy;
            existingCase.ContactName = (string)returnValue.SuccessContent.ContactName;
            
            // A reply without TSDetails or EVDetails yields null here, which leaves that list
            // empty after the clear above.
            if (returnValue.SuccessContent.TSDetails != null)
            {
                foreach (var detail in returnValue.SuccessContent.TSDetails)
                {
                    // Each entry becomes one question with exactly one answer, and every field is
                    // cast to string.
                    var caseDetail = new CaseDetail
                    {
                        QuestionNumber = (string)detail.TSQuestionNumber,
                        Question = (string)detail.TSQuestion,
                        DetailNumber = (string)detail.TSDetailNumber
                    };

                    var answer = new CaseDetailAnswer
                    {
                        AnswerNumber = (string)detail.TSAnswerNumber,
                        Answer = (string)detail.TSAnswer
                    };
                    caseDetail.Answer = answer;

                    existingCase.TroubleshootingDetails.Add(caseDetail);
                }
            }
            if (returnValue.SuccessContent.EVDetails != null)
            {
                foreach (var detail in returnValue.SuccessContent.EVDetails)
                {
                    var caseDetail = new CaseDetail
                    {
                        QuestionNumber = (string)detail.EVQuestionNumber,
                        Question = (string)detail.EVQuestion,
                        DetailNumber = (string)detail.EVDetailNumber
                    };

                    var answer = new CaseDetailAnswer
                    {
                        AnswerNumber = (string)detail.EVAnswerNumber,
                        Answer = (string)detail.EVAnswer
                    };
                    caseDetail.Answer = answer;

                    existingCase.EnvironmentVariableDetails.Add(caseDetail);
                }
            }
            return existingCase;
        }
    }
}

/*
 * Fetches the environment questions for one product in a given language and turns the reply into
 * CaseDetail objects a caller can show as a form. The URL is built with CreateUrl, and the request
 * goes through Get, which may refresh the token and retry once. The dynamic JSON result is then
 * checked and mapped here. An unsuccessful call raises SalesforceException, a missing body or
 * missing EVInfo list yields an empty list, and a reply for a different product raises an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PrideRia.Core.Helpers;
using PrideRia.Core.Interfaces;
using PrideRia.Core.Models;
using Newtonsoft.Json;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {


        public async Task<List<CaseDetail>> ProductEnvironmentQuestions(SalesforceLanguageCode languageCode,string nodeId, string epmId)
        {
            var url = CreateUrl(CustomApiBaseUrl + ENVIRONMENT_QUESTIONS, languageCode.Code, nodeId, epmId);
            var result = await Get(url, ANALYTICS_ENVIRONMENT_QUESTIONS);
            if (!result.IsSuccess)
            {
                throw new SalesforceException(result.Code, result.ErrorContent);
            }

            var caseDetailsList = new List<CaseDetail>();
            if (result.SuccessContent == null)
            {
                return caseDetailsList;
            }

            // Guards against a reply for another product: the EPM id echoed back must equal the
            // one requested. Otherwise the whole call fails instead of returning questions that
            // belong to a different product.
            if (result.SuccessContent.ProductEPMId != epmId)
            {
                throw new Exception(string.Format("Returned product EPM Id {0} doesn't match requested product {1}", (string)result.SuccessContent.ProductEPMId, epmId));
            }
            if (result.SuccessContent.EVInfo == null)
            {
                return caseDetailsList;
            }


            foreach (var evInfo in result.SuccessContent.EVInfo)
            {
                var caseDetail = new CaseDetail
                {
                    Required = (bool)evInfo.EVRequiredForCustomer,
                    QuestionNumber = (string)evInfo.EVQuestionNumber,
                    Question = (string)evInfo.EVQuestion,
                    HelpText = (string)evInfo.EVHelpText
                };

                // Only the exact strings "TextBox" and "PickList" are recognized. Any other value,
                // for example "Dropdown" or null, falls to the default and is treated as a text
                // box.
                switch ((string)evInfo.EVFieldType)
                {
                    case "TextBox":
                        caseDetail.FieldType = FieldType.TextBox;
                        break;
                    case "PickList":
                        caseDetail.FieldType = FieldType.PickList;
                        break;
                    default:
                        caseDetail.FieldType = FieldType.TextBox;
                        break;
                }


                // A pick list is useless without choices. So a pick-list question whose EVAnswers
                // is null or empty is reported silently and skipped with continue, and it never
                // reaches the result list. Text-box questions skip this block and are added with
                // no answers.
                if (caseDetail.FieldType == FieldType.PickList)
                {
                    if (evInfo.EVAnswers == null)
                    {
                        HelperMethods.ReportSilentError(
                            $"SalesforceApiController:No answers (null) for {caseDetail.QuestionNumber} from {url}", null);
                        continue;
                    }

                    foreach (var evAnswers in evInfo.EVAnswers)
                    {
                        CaseDetailAnswer caseDetailAnswer = new CaseDetailAnswer()
                        {
                            AnswerNumber = (string)evAnswers.EVAnswerNumber,
                            Answer = (string)evAnswers.EVAnswer
                        };
                        caseDetail.Answers.Add(caseDetailAnswer);
                    }

                    if (caseDetail.Answers.Count == 0)
                    {
                        HelperMethods.ReportSilentError(
                            $"SalesforceApiController:No answers (0 count) for {caseDetail.QuestionNumber} from {url}", null);
                        continue;
                    }
                }

                caseDetailsList.Add(caseDetail);

            }
            return caseDetailsList;



        }
    }
}

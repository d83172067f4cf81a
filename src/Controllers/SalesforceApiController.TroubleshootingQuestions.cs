using PCLStorage;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Newtonsoft.Json;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq;
using Plugin.Media.Abstractions;
#if WINDOWS_APP || WINDOWS_UWP
using Windows.Data.Json;
using Windows.Storage;
using Windows.Networking.BackgroundTransfer;
using Windows.Security.Credentials;
#endif
#if WINDOWS_PHONE_APP
using Windows.Data.Json;
using Windows.Storage;
using Windows.Networking.BackgroundTransfer;
#endif

namespace PrideRia.Core.Controllers
{
	public partial class SalesforceApiController
	{
        #region Query API

        public async Task<List<CaseDetail>> ProductTroubleshootingQuestions(
	        SalesforceLanguageCode languageCode,
	        string nodeId,
	        string epmId)
	    {
	        var url = CreateUrl($"{CustomApiBaseUrl}{TROUBLESHOOTING_QUESTIONS}",
	            languageCode.Code,
	            nodeId,
	            epmId);

	        var result = await Get(
	            url,
	            ANALYTICS_TROUBLESHOOTING_QUESTIONS);

            if (!result.IsSuccess)
	        {
	            throw new SalesforceException(result.Code, result.ErrorContent);
	        }

	        var ret = new List<CaseDetail>();

	        if (result.SuccessContent == null)
	        {
	            return ret;
	        }

	        if (result.SuccessContent.ProductEPMId != epmId)
	        {
	            throw new Exception($"Returned product EPM Id {(string)result.SuccessContent.ProductEPMId} doesn't match requested product {epmId}");
	        }
            
            if (result.SuccessContent.TSInfo == null)
            {
                return ret;
            }

            foreach (var tsInfo in result.SuccessContent.TSInfo)
            {
                var item = 
                    new CaseDetail
                    {
                        QuestionNumber = (string)tsInfo.TSQuestionNumber,
                        Question = (string)tsInfo.TSQuestion,
                        Level = (int?)tsInfo.TSLevel
                    };

                if (tsInfo.TSAnswers == null)
                {
                    HelperMethods.ReportSilentError($"ProductTroubleshootingQuestions:No answers (null) for {item.QuestionNumber} from {url}", null);
                }
                else
                {
                    foreach (var answer in tsInfo.TSAnswers)
                    {
                        var detailAnswer = new CaseDetailAnswer
                        {
                            AnswerNumber = (string)answer.TSAnswerNumber,
                            Answer = (string)answer.TSAnswer,
                            NextQuestionNumber = (string)answer.NextTSQuestionNumber
                        };

                        item.Answers.Add(detailAnswer);
                    }

                    if (item.Answers.Count == 0)
                    {
                        HelperMethods.ReportSilentError($"ProductTroubleshootingQuestions:No answers (0 count) for {item.QuestionNumber} from {url}", null);
                    }
                    else
                    {
                        ret.Add(item);
                    }
                }
            }

            return ret;
	    }
        #endregion
    }
}

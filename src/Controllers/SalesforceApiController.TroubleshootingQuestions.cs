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

	        var m = await Get(
	            url,
	            ANALYTICS_TROUBLESHOOTING_QUESTIONS);

            if (!m.IsSuccess)
	        {
	            throw new SalesforceException(m.Code, m.ErrorContent);
	        }

	        var ret = new List<CaseDetail>();

	        if (m.SuccessContent == null)
	        {
	            return ret;
	        }

	        if (m.SuccessContent.ProductEPMId != epmId)
	        {
	            throw new Exception($"Returned product EPM Id {(string)m.SuccessContent.ProductEPMId} doesn't match requested product {epmId}");
	        }
            
            if (m.SuccessContent.TSInfo == null)
            {
                return ret;
            }

            foreach (var jt in m.SuccessContent.TSInfo)
            {
                var item = 
                    new CaseDetail
                    {
                        QuestionNumber = (string)jt.TSQuestionNumber,
                        Question = (string)jt.TSQuestion,
                        Level = (int?)jt.TSLevel
                    };

                if (jt.TSAnswers == null)
                {
                    HelperMethods.ReportSilentError($"ProductTroubleshootingQuestions:No answers (null) for {item.QuestionNumber} from {url}", null);
                }
                else
                {
                    foreach (var answer in jt.TSAnswers)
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

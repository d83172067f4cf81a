/*
 * Asks the custom API to translate a set of label API names into one language and returns one
 * Translation per label the server sends back. The request body is built by hand as JSON and
 * posted through Post. Each item in the reply's TranslatedLabels is mapped and stamped with the
 * language code from the reply, not the one requested. Null arguments, a failed call, and a null
 * or empty translation list all end in an exception.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;

using PCLStorage;

using Plugin.Connectivity;

using PrideRia.Core.Models;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {
        #region Localization
        public async Task<List<Translation>> Localization(SalesforceLanguageCode languageCode, List<string> labels)
        {
            if (null == languageCode) { throw new Exception("Localization: languageCode cannot be null"); }

            if (null == labels) { throw new Exception("Localization: labels cannot be null"); }

            StringBuilder localizationBody = new StringBuilder();
            localizationBody.Append("{ ");
            localizationBody.Append(JsonHelper.JsonPropertyAndStringValueWithComma("LanguageCode", languageCode.Code));
            localizationBody.Append("\"LabelAPINames\": [ ");
            if (labels.Count > 0)
            {
                foreach (string label in labels)
                {
                    localizationBody.Append(JsonHelper.JsonStringValueWithComma(label));
                }
                // Drops the last two characters, the separator the comma-suffixed helper leaves
                // after the final label, so the array stays valid JSON. With an empty list this
                // step is skipped and the array is just "[  ]".
                localizationBody.Remove(localizationBody.Length - 2, 2);
            }
            localizationBody.Append(" ]");
            localizationBody.Append(" }");

            SalesforceWrapper wrapper = await Post(string.Format("{0}{1}", CustomApiBaseUrl, LOCALIZATION), localizationBody.ToString(), ANALYTICS_LOCALIZATION);
            
            if (!wrapper.IsSuccess){ throw new SalesforceException(wrapper.Code, wrapper.ErrorContent); }

            string languageCodeId = (string)wrapper.SuccessContent.LanguageCode;
            List<Translation> translations = new List<Translation>();
            if (null == wrapper.SuccessContent.TranslatedLabels) { throw new SalesforceException(string.Format("SalesforceApiController.Localization: No translations returned (null) for {0}", localizationBody.ToString())); }
            foreach (var label in wrapper.SuccessContent.TranslatedLabels)
            {
                Translation translation = new Translation
                {
                    Label = label.LabelAPIName,
                    Value = label.LabelContent,
                    LanguageCode = languageCodeId
                };
                translations.Add(translation);
            }

            // An empty reply is treated as an error, not an empty result, so callers never get a
            // zero-length list back.
            if (translations.Count == 0) { throw new SalesforceException(string.Format("SalesforceApiController.Localization: No translations returned (0 count) for {0}", localizationBody.ToString())); }

            return translations;
        }
        #endregion
    }
}

/*
 * Holds the request paths, OAuth token state and login checks for a client of a Salesforce-hosted
 * REST service, plus two support-history requests. Token values and the signed-in user are read
 * from and written to SettingsController on every access, so they persist between runs. Each
 * request builds a full URL from CustomApiBaseUrl and a relative path, then passes it to Get along
 * with a separate analytics label. A failed result throws SalesforceException; a successful one is
 * turned into a Case list by GetCasesFromResult.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PCLStorage;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {
        #region Url Strings

        private const string SALESFORCE_BASE_URL_FORMAT = "https://{0}/services/";

        private const string SUPPORT_HISTORY = "cases/supporthistory";
        private const string ANALYTICS_SUPPORT_HISTORY = "cases/supporthistory";

        /// <summary>
        /// The request path has a {0} placeholder for the search text, while the paired analytics
        /// label keeps only the parameter name and never the value.
        /// </summary>
        private const string SUPPORT_HISTORY_SEARCH = "cases/supporthistory?searchtext={0}";
        private const string ANALYTICS_SUPPORT_HISTORY_SEARCH = "cases/supporthistory?searchtext";

        private const string CASE_SUMMARY = "cases/summary?casenumber={0}";
        private const string ANALYTICS_CASE_SUMMARY = "cases/summary";

        private const string CASE_ACTIVITY = "cases/caseactivity";

        private const string CASE_TIMELINE = "cases/timeline?casenumber={0}";
        private const string ANALYTICS_CASE_TIMELINE = "cases/timeline";

        private const string CREATE_CASE = "cases/createrequest";
        private const string ANALYTICS_CREATE_CASE = "cases/createrequest";

        private const string UPDATE_CASE = "cases/updaterequest";
        private const string ANALYTICS_UPDATE_CASE = "cases/updaterequest";

        private const string GET_CHILD_PRODUCTS = "products/childproducts?nodeid={0}&epmid={1}";
        private const string ANALYTICS_GET_CHILD_PRODUCTS = "products/childproducts";

        private const string SEARCH_PRODUCT = "products/search/product?searchtext={0}";
        private const string ANALYTICS_SEARCH_PRODUCT = "products/search/product?searchtext";

        private const string SEARCH_TYPE_PRODUCT = "products/search/product?type={0}&input1={1}&input2={2}";
        private const string ANALYTICS_SEARCH_TYPE_PRODUCT = "products/search/product?type";

        private const string TROUBLESHOOTING_QUESTIONS = "products/tsquestions?lang={0}&nodeid={1}&epmid={2}";
        private const string ANALYTICS_TROUBLESHOOTING_QUESTIONS = "products/tsquestions";

        private const string ENVIRONMENT_QUESTIONS = "products/evquestions?lang={0}&nodeid={1}&epmid={2}";
        private const string ANALYTICS_ENVIRONMENT_QUESTIONS = "products/evquestions";

        private const string LOCALIZATION = "localization";
        private const string ANALYTICS_LOCALIZATION = "localization";

        private const string USER_INFO = "oauth2/userinfo";
        private const string ANALYTICS_USER_INFO = "oauth2/userinfo";

        private const string REVOKE = "oauth2/revoke";
        private const string ANALYTICS_REVOKE = "oauth2/revoke";

        // Authorization Code Flow
        private const string AUTHORIZE = "oauth2/authorize";
        private const string TOKEN = "oauth2/token";
        private const string ANALYTICS_TOKEN = "oauth2/token";
        private const string CALLBACK_PATH = "oauth2/success";

        private const string ANALYTICS_FILE = "files";
        /// <summary>
        /// 26214400 bytes is 25 × 1024 × 1024, i.e. 25 MiB.
        /// </summary>
        private const int MAX_FILE_UPLOAD_SIZE = 26214400;

        // Analytics 
        private const string ANALYTICS_NAME = "salesforce";

        #endregion Url Strings

        /// <summary>
        /// Set on first read of AuthorizeApiUri and never rebuilt afterwards, so AuthApiBaseUrl
        /// must be correct before that first read.
        /// </summary>
        private static Uri _authorizeApiUri;

        private static Uri _callbackUri;

        /// <summary>
        /// No copy is kept here, so every get and set goes straight through to the stored settings.
        /// </summary>
        public static string AccessCode {
            get { return SettingsController.AccessToken; }
            set { SettingsController.AccessToken = value; }
        }

        public static DateTime AccessCodeExpiration {
            get { return SettingsController.AccessTokenExpiration; }
            set { SettingsController.AccessTokenExpiration = value; }
        }

        public static string RefreshCode {
            get { return SettingsController.RefreshToken; }
            set { SettingsController.RefreshToken = value; }
        }

        #region Api Settings

        public static ApiDetail ApiDetail { get; set; }

        /// <summary>
        /// Kept in the settings with the tokens, so that a saved session still has its user after a restart.
        /// </summary>
        public static SalesforceUser User {
            // Each read deserializes a new object from the stored JSON, so changing the returned
            // instance does not save anything.
            get { return JsonConvert.DeserializeObject<SalesforceUser>(SettingsController.SignedInUser); }
            // A null user is stored as an empty string rather than as JSON.
            private set { SettingsController.SignedInUser = value == null ? "" : JsonConvert.SerializeObject(value); }
        }

        public static Uri AuthorizeApiUri => _authorizeApiUri ?? (_authorizeApiUri = new Uri($"{AuthApiBaseUrl}{AUTHORIZE}"));

        public static Uri CallbackUri => _callbackUri ?? (_callbackUri = new Uri($"{CallbackAuthBaseUrl}{CALLBACK_PATH}"));

        public static int MaxFileUploadSize => MAX_FILE_UPLOAD_SIZE;

        #endregion Api Settings

        /// <summary>
        /// True when no ApiDetail has been loaded yet, or when the server's minimum version is at
        /// or below the app's version; for example, a minimum of 3 with an app version of 4 passes.
        /// </summary>
        public static bool ApiSupported() => (ApiDetail == null || ApiDetail.MininumSupportedVersion <= _appSupportedApiVersion);

        /// <summary>
        /// Expiry is compared with DateTime.UtcNow, so AccessCodeExpiration must hold a UTC time.
        /// </summary>
        public static bool LoggedIn() {
            if (string.IsNullOrWhiteSpace(AccessCode)) {
                return false;
            }
            return DateTime.UtcNow <= AccessCodeExpiration;
        }

        public static bool NeverLoggedIn() => string.IsNullOrWhiteSpace(AccessCode);

        /// <summary>
        /// This and the two methods above split the states: no token means NeverLoggedIn, a token
        /// past its expiry needs a refresh, and any other token counts as LoggedIn. At the exact
        /// expiry instant the token still counts as logged in.
        /// </summary>
        public static bool TokenRefreshNeeded() {
            return !string.IsNullOrWhiteSpace(AccessCode) && DateTime.UtcNow > AccessCodeExpiration;
        }

        #region Case Support History

        /// <summary>
        /// Pulls the support history for the currently logged in user
        /// </summary>
        public async Task<List<Case>> GetSupportHistory()
        {
            var wrapper = await Get($"{CustomApiBaseUrl}{SUPPORT_HISTORY}", ANALYTICS_SUPPORT_HISTORY);
            // Any non-success result becomes an exception carrying the status code and error body,
            // so callers never receive a partial list.
            if(!wrapper.IsSuccess) throw new SalesforceException(wrapper.Code, wrapper.ErrorContent);
            return GetCasesFromResult(wrapper);
        }

        public async Task<List<Case>> GetSupportHistoryByText(string searchText)
        {
            // CreateUrl is given the format with its {0} placeholder together with the raw search
            // text.
            var URL = CreateUrl($"{CustomApiBaseUrl}{SUPPORT_HISTORY_SEARCH}", searchText);
            var wrapper = await Get(URL, ANALYTICS_SUPPORT_HISTORY_SEARCH);
            if(!wrapper.IsSuccess) throw new SalesforceException(wrapper.Code, wrapper.ErrorContent);
            return GetCasesFromResult(wrapper);
        }
        #endregion Case Support History
    }
}

/*
 * Sends three kinds of POST request to a remote mobile API gateway, picking the base address and
 * the credential string from SettingsController.Environment. Each public method builds its URL
 * from Domain, BASE_API_PATH and an endpoint name, writes a JSON body, posts it through a new
 * ApiController, and logs the elapsed milliseconds to IAnalytics under that endpoint name. A
 * string response is treated as error text and thrown. Any other response is wrapped in ApiDetail
 * or MulesoftBaseResult, and an unsuccessful result throws too. Domain and Credentials read the
 * environment on every call, so a change in settings applies from the next request.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using PrideRia.Core.Helpers;
using PrideRia.Core.Models;

using Newtonsoft.Json;

using Xamarin.Forms;

namespace PrideRia.Core.Controllers
{
    public class MulesoftApiController
    {
        #region Fields

        private const string DOMAIN_DEV = "https://mobile-proxy-dev.example/";
        private const string DOMAIN_QA = "https://mobile-proxy-qa.example/";
        private const string DOMAIN_PROD = "https://mobile-proxy.example/";
        private const string BASE_API_PATH = "smit/api/eip-crm-svc-mobileapp/";
        private const string API_VERSION = "APIVERSION";
        private const string REGISTER = "REGISTER";
        private const string RESEND_REGISTER_EMAIL = "resendregisteremail";

        private const string API_USERNAME_DEV = "YOUR_API_USERNAME";
        private const string API_USERNAME_QA = "YOUR_API_USERNAME";
        private const string API_USERNAME_PROD = "YOUR_API_USERNAME";
        private const string API_PASSWORD_DEV = "YOUR_DEV_API_PASSWORD";
        private const string API_PASSWORD_QA = "YOUR_QA_API_PASSWORD";
        private const string API_PASSWORD_PROD = "YOUR_PROD_API_PASSWORD";
        private const string ANALYTICS_NAME = "mulesoft";

        /// <summary>
        /// Builds the "username:password" string passed to ApiController.Post, matching the pair to
        /// the current environment; an environment outside the three named ones gets the Prod pair.
        /// </summary>
        private static string Credentials
        {
            get
            {
                string username;
                string password;

                switch (SettingsController.Environment)
                {
                    case DeploymentEnvironment.Dev:
                        username = API_USERNAME_DEV;
                        password = API_PASSWORD_DEV;
                        break;
                    case DeploymentEnvironment.Qa:
                        username = API_USERNAME_QA;
                        password = API_PASSWORD_QA;
                        break;
                    case DeploymentEnvironment.Prod:
                        username = API_USERNAME_PROD;
                        password = API_PASSWORD_PROD;
                        break;
                    default:
                        username = API_USERNAME_PROD;
                        password = API_PASSWORD_PROD;
                        break;
                }

                return string.Format("{0}:{1}", username, password);
            }
        }

        /// <summary>
        /// Each domain ends in a slash and BASE_API_PATH has none at its start, so the
        /// concatenation in the methods below puts exactly one slash between domain, path and
        /// endpoint name; an unknown environment falls back to the Prod domain.
        /// </summary>
        private static string Domain
        {
            get
            {
                switch (SettingsController.Environment)
                {
                    case DeploymentEnvironment.Dev:
                        return DOMAIN_DEV;
                    case DeploymentEnvironment.Qa:
                        return DOMAIN_QA;
                    case DeploymentEnvironment.Prod:
                        return DOMAIN_PROD;
                    default:
                        return DOMAIN_PROD;
                }
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Posts a fixed body naming SupportAPI to the version endpoint and returns the parsed
        /// ApiDetail, throwing with the service's result_desc text when IsSuccess is false.
        /// </summary>
        public async Task<ApiDetail> GetApiDetail()
        {
            string url = string.Format("{0}{1}{2}", Domain, BASE_API_PATH, API_VERSION);
            string content = "{\"api_name\": \"SupportAPI\"}";

            var request = new ApiController();
            // Only the awaited Post is timed, and the timing is logged before the failure checks,
            // so failed calls are recorded as well.
            var startTime = DateTime.UtcNow;
            dynamic response = await request.Post(url, content, Credentials);
            DependencyService.Get<IAnalytics>().LogTiming("api",
                (long)(DateTime.UtcNow - startTime).TotalMilliseconds, ANALYTICS_NAME, API_VERSION);

            // The code treats a string from Post as failure text and anything else as a parsed
            // dynamic object whose members are read by name.
            var failure = response as string;
            if (failure != null)
            {
                throw new Exception(failure);
            }
            ApiDetail detail = new ApiDetail(response);

            if (!detail.IsSuccess)
            {
                throw new Exception((string)response.result_desc);
            }

            HelperMethods.DebugLog(string.Format("MinimumSupportedVersion (least_version): {0}",
                detail.MininumSupportedVersion));
            HelperMethods.DebugLog(string.Format("CurrentVersion (latest_version): {0}",
                detail.CurrentVersion));
            HelperMethods.DebugLog(string.Format("Domain (url_domain): {0}",
                detail.Domain));
            return detail;
        }

        #region RegisterNewAccount

        /// <summary>
        /// Registers a user and returns the parsed result; on success it also nulls
        /// newUser.Password, so the caller's object changes.
        /// </summary>
        public async Task<MulesoftBaseResult> RegisterNewAccount(User newUser)
        {
            if (newUser == null)
            {
                throw new Exception("RegisterNewAccount: newUser cannot be null");
            }

            string url = string.Format("{0}{1}{2}", Domain, BASE_API_PATH, REGISTER);
            var content = new StringBuilder();
            // The JSON is assembled by hand: JsonConvert.ToString quotes and escapes each value
            // and turns null into the literal null. Only the last field lacks the trailing comma,
            // which keeps the object valid.
            content.Append("{ ");
            content.AppendFormat("\"{0}\": {1}, ", "FirstName",
                JsonConvert.ToString(newUser.FirstName));
            content.AppendFormat("\"{0}\": {1}, ", "LastName",
                JsonConvert.ToString(newUser.LastName));
            content.AppendFormat("\"{0}\": {1}, ", "Email",
                JsonConvert.ToString(newUser.Email));
            content.AppendFormat("\"{0}\": {1}, ", "CountryPhone",
                JsonConvert.ToString(newUser.PhoneCountryCode));
            content.AppendFormat("\"{0}\": {1}, ", "Phone",
                JsonConvert.ToString(newUser.Phone));
            content.AppendFormat("\"{0}\": {1}, ", "Country",
                JsonConvert.ToString(newUser.CountryCode));
            content.AppendFormat("\"{0}\": {1}, ", "Language",
                JsonConvert.ToString(newUser.LanguageCode));
            content.AppendFormat("\"{0}\": {1}, ", "UserName",
                JsonConvert.ToString(newUser.Username));
            content.AppendFormat("\"{0}\": {1}", "Password",
                JsonConvert.ToString(newUser.Password));
            content.Append(" }");

            var request = new ApiController();
            var startTime = DateTime.UtcNow;
            dynamic response = await request.Post(url, content.ToString(), Credentials, 180);
            DependencyService.Get<IAnalytics>().LogTiming("api",
                (long)(DateTime.UtcNow - startTime).TotalMilliseconds, ANALYTICS_NAME, REGISTER);
            // Empties the builder that held the request text, password included. This line is
            // reached only if Post returns; if Post throws, it is skipped.
            content.Clear();

            var failure = response as string;
            if (failure != null)
            {
                throw new Exception(failure);
            }
            // These ids go to the debug log only and are not part of the returned result.
            HelperMethods.DebugLog(string.Format("personid={0}", (string)response.personid));
            HelperMethods.DebugLog(string.Format("enterpriseid={0}", (string)response.enterpriseid));
            // Success is decided from the response's result field alone. The thrown message names
            // the username but not the service's reason.
            var result = new MulesoftBaseResult((string)response.result);
            if (!result.IsSuccess)
            {
                throw new Exception(string.Format("Register failed for username {0}",
                    newUser.Username));
            }

            // Runs only after a successful result; on every failure path the caller's User still
            // holds the password.
            newUser.Password = null;

            return result;
        }

        #endregion
        #region ResendRegisterEmail

        /// <summary>
        /// Same request-and-check sequence as RegisterNewAccount, but with snake_case field names,
        /// no password in the body, the three-argument Post call, and no change to the passed user.
        /// </summary>
        public async Task<MulesoftBaseResult> ResendRegisterEmail(User user)
        {
            if (user == null)
            {
                throw new Exception("ResendRegisterEmail: user cannot be null");
            }

            string url = string.Format("{0}{1}{2}", Domain, BASE_API_PATH, RESEND_REGISTER_EMAIL);
            var content = new StringBuilder();
            content.Append("{ ");
            content.AppendFormat("\"{0}\": {1}, ", "login_id",
                JsonConvert.ToString(user.Username));
            content.AppendFormat("\"{0}\": {1}, ", "email_address",
                JsonConvert.ToString(user.Email));
            content.AppendFormat("\"{0}\": {1}", "language_code",
                JsonConvert.ToString(user.LanguageCode));
            content.Append(" }");

            var request = new ApiController();
            var startTime = DateTime.UtcNow;
            dynamic response = await request.Post(url, content.ToString(), Credentials);
            DependencyService.Get<IAnalytics>().LogTiming("api",
                (long)(DateTime.UtcNow - startTime).TotalMilliseconds, ANALYTICS_NAME, RESEND_REGISTER_EMAIL);
            var failure = response as string;
            if (failure != null)
            {
                throw new Exception(failure);
            }
            var result = new MulesoftBaseResult((string)response.result);
            if (!result.IsSuccess)
            {
                throw new Exception(string.Format("Resend register email failed for username {0}",
                    user.Username));
            }

            return result;
        }

        #endregion

        #endregion
    }
}

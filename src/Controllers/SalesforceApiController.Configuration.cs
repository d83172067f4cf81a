namespace PrideRia.Core.Controllers
{
    using Helpers;
    using Models;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Xamarin.Forms;

    public partial class SalesforceApiController
    {
        /// <summary>
        /// The version of the api that the app was designed to use.
        /// </summary>
        private static readonly Version _appSupportedApiVersion = new Version(1,0);

        private readonly String
            ANALYTICS_CASE_ACTIVITY_CLOSE = String.Format("{0} close",CASE_ACTIVITY);

        private readonly String
             ANALYTICS_CASE_ACTIVITY_COMMENT = String.Format("{0} comment",CASE_ACTIVITY);
               
         private readonly String
             ANALYTICS_CASE_ACTIVITY_COMMENT_WITH_FILE = String.Format("{0} comment and file", CASE_ACTIVITY);

        /// <summary>
        /// The number of characters required before a product search string will trigger an http request
        /// </summary>
        public static int MinimumProductSearchLength = 3;

        /// <summary>
        /// The default "unknown product".
        /// </summary>
        public static readonly SalesforceProduct UnknownProduct
            = new SalesforceProduct { NodeId = "00001", EpmId = "00001" };

        /// <summary>
        /// The default "presales product".
        /// </summary>
        public static readonly SalesforceProduct PresalesProduct
            = new SalesforceProduct { NodeId = "00002", EpmId = "00002" };

        /// <summary>
        /// The domain to use if for some reason we cannot access the api detail file
        /// </summary>
        private static string FallbackSalesforceDomain
        {
            get
            {
                switch (SettingsController.Environment)
                {
                    case DeploymentEnvironment.Dev:
                        return "cs95.salesforce.com";
                    case DeploymentEnvironment.Qa:
                        return "cs95.salesforce.com";
                    default:
                        return "supporttickets.example";
                }
            }
        }


        /// <summary>
        /// Domain to use for Authentication
        /// </summary>
        private static string AuthDomain
        {
            get
            {
                switch (SettingsController.Environment)
                {
                    case DeploymentEnvironment.Dev:
                        return "qa-community.example/onlinecasemgmt";
                    case DeploymentEnvironment.Qa:
                        return "qa-community.example/onlinecasemgmt";
                    default:
                        return "supporttickets.example";
                }
            }
        }


        /// <summary>
        /// CallBack domain to use for authentication
        /// </summary>
        private static string CallbackDomain
        {
            get
            {
                switch (SettingsController.Environment)
                {
                    case DeploymentEnvironment.Dev:
                        return "qa-mydomain.example/onlinecasemgmt";
                    case DeploymentEnvironment.Qa:
                        return "qa-mydomain.example/onlinecasemgmt";
                    default:
                        return "supporttickets.example";
                }
            }
        }

        /// <summary>
        /// The client id for the connected app associated with this application
        /// </summary>
        public static string ClientId
        {
            get
            {
                switch (SettingsController.Environment)
                {
                    case DeploymentEnvironment.Dev:
                        return "YOUR_QA_CLIENT_ID";
                    case DeploymentEnvironment.Qa:
                        return "YOUR_QA_CLIENT_ID";
                    default:
                        return "YOUR_PROD_CLIENT_ID";
                }
            }
        }

        /// <summary>
        /// How many hours it takes for a salesforce session to expire
        /// </summary>
        private static int TokenExpirationHours
        {
            get
            {
                switch (SettingsController.Environment)
                {
                    case DeploymentEnvironment.Dev:
                        return 8;
                    case DeploymentEnvironment.Qa:
                        return 8;
                    default:
                        return 1;
                }
            }
        }
        
        private async Task<SalesforceWrapper> Post(string url, string body, string method, int timeout)
        {
            ApiController controller = new ApiController();
            DateTime start = DateTime.UtcNow;
            SalesforceWrapper wrapper = await controller.Post(url, body,AccessCode, ClientId, timeout);
            DependencyService.Get<IAnalytics>().LogTiming("api",(int)(DateTime.UtcNow-start).TotalMilliseconds,ANALYTICS_NAME,method);

            if (!wrapper.IsSuccess)
            {
                if (wrapper.ErrorContent.Message.Contains("INVALID_SESSION_ID") ||
                    wrapper.ErrorContent.Message.Contains("Bad_OAuth_Token"))
                {
                    if (await RefreshToken())
                    {
                        return await controller.Post(url, body, AccessCode, ClientId, timeout);

                    }
                }
            }
            return wrapper;
        }


        private static async Task<SalesforceWrapper> Post(string url, string body, string method, string contentType)
        {

            ApiController controller = new ApiController();
            DateTime start = DateTime.UtcNow;
            SalesforceWrapper wrapper = await controller.Post(url, body, contentType, AccessCode, ClientId);
            DependencyService.Get<IAnalytics>().LogTiming("api", (int)(DateTime.UtcNow - start).TotalMilliseconds, ANALYTICS_NAME, method);
            return wrapper;
            
            
        }





        /// <summary>
        /// Gets the directory of the base of the main salesforce api
        /// </summary>
        private static string SalesforceBaseUrl
        {
            get { return String.Format(SALESFORCE_BASE_URL_FORMAT, 
                (ApiDetail == null ? FallbackSalesforceDomain : ApiDetail.Domain)); }
        }
        
        /// <summary>
        /// Gets the directory of the base of the custom apex rest api
        /// </summary>
        private static string CustomApiBase
        {
            get { return String.Format("apexrest/support/v{0}/",_appSupportedApiVersion); }
        }

        /// <summary>
        /// Gets the directory of the base of the custom apex rest api
        /// </summary>
        private static string CustomApiBaseUrl
        {
            get { return String.Format("{0}{1}", SalesforceBaseUrl, CustomApiBase); }
        }

        /// <summary>
        /// Gets the directory of the base of the authentication api
        /// </summary>
        private static string AuthApiBaseUrl
        {
            get { return String.Format(SALESFORCE_BASE_URL_FORMAT, AuthDomain); }
        }

        /// <summary>
        /// Gets the directory of the base of the authentication callback api
        /// </summary>
        private static string CallbackAuthBaseUrl
        {
            get { return String.Format(SALESFORCE_BASE_URL_FORMAT, CallbackDomain); }
        }
    }
}

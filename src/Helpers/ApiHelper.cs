/*
 * The session-refresh job the app's timer runs: renews the access token once it has expired.
 */
using System;
using System.Threading.Tasks;
using PrideRia.Core.Controllers;

namespace PrideRia.Core.Helpers
{
    public static class ApiHelper
    {
        public static async Task HandleRefreshTokenRequestAsync()
        {
            try
            {
                if (SalesforceApiController.TokenRefreshNeeded())
                {
                    await new SalesforceApiController().RefreshToken().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("HandleRefreshTokenRequestAsync:Failed", e);
            }
        }
    }
}

/*
 * Manages the OAuth session state held in static fields: refreshing the access token, revoking it
 * on logout or expiry, and wiping stored credentials. It also downloads files with the current
 * token, converts a token's issued_at into an expiry time, and maps product search results. Get
 * and Post also call RefreshToken when a request fails with a session error.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace PrideRia.Core.Controllers
{
	public partial class SalesforceApiController
	{
		public async Task<bool> RefreshToken()
		{
			var api = new ApiController();

			var data = new StringBuilder();
			// Form-encoded refresh grant. The client id and refresh code are URL-encoded so
			// reserved characters survive in the body.
			data.Append("grant_type=refresh_token");
			data.Append(string.Format("&client_id={0}", WebUtility.UrlEncode(ClientId)));
			data.Append(string.Format("&refresh_token={0}", WebUtility.UrlEncode(RefreshCode)));

			try
			{
				var requestStarted = DateTime.UtcNow;
				var response = await api.Post(string.Format("{0}{1}", AuthApiBaseUrl, TOKEN), data.ToString(), "application/x-www-form-urlencoded", AccessCode, ClientId);
				
				DependencyService.Get<IAnalytics>().LogTiming("api", (int)(DateTime.UtcNow - requestStarted).TotalMilliseconds, ANALYTICS_NAME, ANALYTICS_TOKEN);
				if (!response.IsSuccess)
				{
					// Any failed refresh, whether an error response or an exception, clears the
					// access token, refresh code, expiry and User, so the app must sign in again.
					ClearUserData();
					HelperMethods.ReportSilentError(string.Format("RefreshToken:Failed {0} {1} {2}", response.Code, response.ErrorContent?.Message, response.ErrorContent?.TraceId));
					return false;
				}

				AccessCode = response.SuccessContent.access_token;
				AccessCodeExpiration = CalculateTokenExpiration((string)response.SuccessContent.issued_at);
				HelperMethods.DebugLog($"Token refreshed. New token expiring on {AccessCodeExpiration}");
				return true;
			}
			catch (Exception ex)
			{
				HelperMethods.ReportSilentError("RefreshToken:Failed", ex);
				ClearUserData();
				return false;
			}
		}

		public async Task<bool> LogoutUser()
		{
			var postData = string.Format("token={0}", WebUtility.UrlEncode(AccessCode));

			var response = await Post($"{SalesforceBaseUrl}{REVOKE}", postData, ANALYTICS_REVOKE, "application/x-www-form-urlencoded");
			if (!response.IsSuccess)
			{
				throw new SalesforceException(response.Code, response.ErrorContent);
			}

			// A successful revoke wipes all stored credentials, including the refresh code.
			ClearUserData();
			return true;
		}

		public async Task<bool> ExpireUser()
		{
			var postData = string.Format("token={0}", WebUtility.UrlEncode(AccessCode));

			var response = await Post($"{SalesforceBaseUrl}{REVOKE}", postData, ANALYTICS_REVOKE, "application/x-www-form-urlencoded");
			if (!response.IsSuccess)
			{
				throw new SalesforceException(response.Code, response.ErrorContent);
			}

			// Unlike LogoutUser, this resets only the expiry and keeps the refresh code and User.
			AccessCodeExpiration = DateTime.MinValue;
			return true;
		}

		public async Task<byte[]> DownloadFile(string downloadUrl)
		{
			var api = new ApiController();
			var time = DateTime.UtcNow;
			var result = await api.GetBytes(downloadUrl, AccessCode, ClientId);
			DependencyService.Get<IAnalytics>().LogTiming("api", (int)(DateTime.UtcNow - time).TotalMilliseconds, ANALYTICS_NAME, ANALYTICS_FILE);
			if (result == null)
			{
				throw new SalesforceException($"Failed to download {downloadUrl}");
			}
			return result;
		}

		public static DateTime CalculateTokenExpiration(string issuedAtMillisecondsString)
		{
			long time = 0;
			// A string that does not parse leaves time at zero, so the result is counted from the
			// Unix epoch itself.
			long.TryParse(issuedAtMillisecondsString, out time);
			var issueTimeEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(time);
			// The expiry is set five minutes early. For example, issued_at "3600000" is one hour
			// after the epoch. With TokenExpirationHours of 2, the expiry is three hours after the
			// epoch minus five minutes.
			return issueTimeEpoch.AddHours(TokenExpirationHours).AddMinutes(-5);
		}

		static void ClearUserData()
		{
			AccessCode = null;
			RefreshCode = null;
			AccessCodeExpiration = DateTime.MinValue;
			User = null;
		}

		/// <summary>
		/// Maps each search result to a SalesforceProduct, and a null body gives an empty list.
		/// IsEndLevel is not copied here, unlike in GetProductByEpmId.
		/// </summary>
		static List<SalesforceProduct> GetProductsFromResult(SalesforceWrapper wrapper)
		{
			var products = new List<SalesforceProduct>();
			if (wrapper.SuccessContent == null)
			{
				return products;
			}
			foreach (var product in wrapper.SuccessContent)
			{
				products.Add(new SalesforceProduct
				{
					NodeId = product.ProductNodeId,
					EpmId = product.ProductEPMId,
					Name = product.ProductName,
					IsNotSupported = product.isNotSupported
				});
			}

			return products;
		}
	}
}

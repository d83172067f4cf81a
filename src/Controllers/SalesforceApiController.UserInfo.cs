/*
 * Loads the signed-in user's profile from the user info endpoint and stores it in the static User
 * field. A failed request clears all user data and returns null. The profile is then filled in two
 * stages, with the required fields first and the optional ones after.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Settings.Abstractions;
using PrideRia.Core.Models;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using PrideRia.Core.Helpers;
using System.Security;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {
        
		public async Task<SalesforceUser> GetUser()
		{
			SalesforceWrapper response;
			var user = new SalesforceUser();

			try
			{
				// Get may refresh the token and retry once. An exception thrown from it is treated
				// like any failed response.
				response = await Get(string.Format("{0}{1}", SalesforceBaseUrl, USER_INFO), ANALYTICS_USER_INFO);
			}
			catch (Exception e)
			{
				ClearUserData();
				HelperMethods.ReportSilentError("GetUser:Failed", e);
				return null;
			}
			if (!response.IsSuccess)
			{
				ClearUserData();
				HelperMethods.ReportSilentError($"GetUser:Failed {response.Code} {response.ErrorContent?.Message} {response.ErrorContent?.TraceId}", null);
				return null;
			}

			try
			{
				user.Name = response.SuccessContent.name;
				user.Email = response.SuccessContent.email;
			}
			catch (Exception e)
			{
				// If name or email cannot be read, null is returned without clearing the session
				// or changing User.
				HelperMethods.ReportSilentError("GetUser:Failed required fields", e);
				return null;
			}

			// The optional fields share one try block, so an exception on any of them skips the
			// assignments after it. The partly filled user is still stored and returned.
			try
			{
				user.Sub = response.SuccessContent.sub;
				user.UserId = response.SuccessContent.user_id;
				user.OrganizationId = response.SuccessContent.organization_id;
				user.PreferredUsername = response.SuccessContent.preferred_username;
				user.Nickname = response.SuccessContent.nickname;
				user.EmailVerified = response.SuccessContent.email_verified;
				user.GivenName = response.SuccessContent.given_name;
				user.FamilyName = response.SuccessContent.family_name;
				user.Timezone = response.SuccessContent.zoneinfo;
				if (response.SuccessContent.photos != null)
				{
					// The photos and urls objects are turned into dictionaries, and each value is
					// cast to string and added to the user's collections.
					var photos = ((JObject)response.SuccessContent.photos).ToObject<Dictionary<string, object>>();
					foreach (var key in photos.Keys)
					{
						user.Photos.Add(key, (string)photos[key]);
					}
				}
				user.Profile = response.SuccessContent.profile;
				user.Picture = response.SuccessContent.picture;
				user.Address = response.SuccessContent.address;
				if (response.SuccessContent.urls != null)
				{
					var urls = ((JObject)response.SuccessContent.urls).ToObject<Dictionary<string, object>>();
					foreach (var key in urls.Keys)
					{
						user.Urls.Add(key, (string)urls[key]);
					}
				}
				user.Active = response.SuccessContent.active;
				user.UserType = response.SuccessContent.user_type;
				user.Language = response.SuccessContent.language;
				user.Locale = response.SuccessContent.locale;
				user.UtcOffest = response.SuccessContent.utcOffset;
				// ParseSalesforceDate reads updated_at as UTC and converts it to local time.
				user.UpdatedAt = ParseSalesforceDate((string)response.SuccessContent.updated_at);
				user.IsAppInstalled = response.SuccessContent.is_app_installed;

			}
			catch (Exception e)
			{
				HelperMethods.ReportSilentError("GetUser:Failed optional fields", e);
			}

			User = user;

			return user;
		}

    }
}

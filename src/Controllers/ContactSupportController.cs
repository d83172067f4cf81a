/*
 * Downloads the support page for the current language, pulls one embedded JSON string out of it,
 * and saves that string to a per-language file. Any failure along the way returns the last saved
 * copy instead: a bad HTTP status, an exception, empty HTML or no match. The public method fetches
 * the page and times the request. The private parser extracts the JSON and refreshes the file, and
 * the loader reads the file back.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using PrideRia.Core.Helpers;
using Xamarin.Forms;

namespace PrideRia.Core.Controllers
{
    public class ContactSupportController
    {
		/// <summary>
		/// {0} takes the language code, so "de" gives "Contact-Support-de.json", with one cache
		/// file per language.
		/// </summary>
		private const string CONTACT_SUPPORT_FILE_NAME_BASE = "Contact-Support-{0}.json";
		private const string ANALYTICS_NAME = "contact-support";

		private readonly Dictionary<string, string> _languageContactPageDictionary;

		public async Task<string> GetContactSupportPageData()
		{
			var locale = SettingsController.GetSupportedLanguageCode ();

			// The lookup sits outside the try, so a language code with no entry throws
			// KeyNotFoundException to the caller rather than falling back to the cache.
			var url = _languageContactPageDictionary [locale];
			try
			{
				string responseString;
				using (var client = new HttpClient())
				{
					// The timing covers both the request and the body read, and it is logged only
					// for 200 responses.
					var start = DateTime.UtcNow;

					using (var responseMsg = await client.GetAsync(SettingsController.ApplyServerUrl(url)))
					{
						using (var content = responseMsg.Content)
						{
							// Any status other than 200, even another 2xx, throws here and so is
							// answered from the cache.
							if (responseMsg.StatusCode != System.Net.HttpStatusCode.OK)
							{
								throw new Exception(string.Format("GetAsync({0}) failed {1}", url, responseMsg.StatusCode));
							}

							responseString = await content.ReadAsStringAsync();
							DependencyService.Get<IAnalytics>().LogTiming("api", (int)(DateTime.UtcNow - start).TotalMilliseconds, ANALYTICS_NAME, null);
						}
					}
				}

				return await ParseHtml(responseString);
			}
			catch (Exception ex)
			{
				HelperMethods.ReportUserError("GetSupport:Failed to load contact support data", ex);
				return await LoadCachedJson ();
			}
		}

		private async Task<string> ParseHtml(string contactSupportHtml)
		{
			try
			{
				if (string.IsNullOrEmpty(contactSupportHtml))
				{
					return await LoadCachedJson();
				}

				// The non-greedy group stops at the first single quote, and '.' does not cross
				// newlines, so the JSON must sit on one line without quotes inside it: "var
				// contactsupportJson1 = '{"a":1}';" yields {"a":1}.
				const string contactSupportPageRegexPattern = @"var contactsupportJson1 = '(.*?)'";
				var regex = new Regex(contactSupportPageRegexPattern);
				var match = regex.Match(contactSupportHtml);
				// With no match, group 1 is empty, so the next check falls back to the cache.
				var jsonString = match.Groups[1].ToString().Trim();

				if (string.IsNullOrEmpty(jsonString))
				{
					return await LoadCachedJson();
				}

				// Save data to cached json file
				var fileHelper = new FileHelper();
				// The cache is overwritten only after a non-empty extraction.
				await fileHelper.SaveJson(string.Format(CONTACT_SUPPORT_FILE_NAME_BASE, SettingsController.GetSupportedLanguageCode()), jsonString);
               
				return jsonString;
			}
			catch (Exception ex)
			{
				HelperMethods.ReportSilentError("GetSupport:Failed to extract contact support json", ex);
				return await LoadCachedJson ();
			}
		}

        private async Task<string> LoadCachedJson()
        {
            var fileHelper = new FileHelper();
            return await fileHelper.ReadJson(string.Format(CONTACT_SUPPORT_FILE_NAME_BASE, SettingsController.GetSupportedLanguageCode()));
        }

		public ContactSupportController()
		{
			// The keys must match the codes that SettingsController.GetSupportedLanguageCode
			// returns.
			_languageContactPageDictionary = new Dictionary<string, string>
			{
				{ "en", "https://www.vendor.example/content/www/us/en/support/contact-support.html" },
				{ "es", "https://www.vendor-la.example/content/www/xl/es/support/contact-support.html" },
				{ "zh-cn", "https://www.vendor-cn.example/content/www/cn/zh/support/contact-support.html" },
				{ "zh-tw", "https://www.vendor-tw.example/content/www/tw/zh/support/contact-support.html" },
				{ "de", "https://www.vendor-de.example/content/www/de/de/support/contact-support.html" },
				{ "fr", "https://www.vendor-fr.example/content/www/fr/fr/support/contact-support.html" },
				{ "it", "https://www.vendor-it.example/content/www/it/it/support/contact-support.html" },
				{ "ja", "https://www.vendor-jp.example/content/www/jp/ja/support/contact-support.html" },
				{ "ko", "https://www.vendor-kr.example/content/www/kr/ko/support/contact-support.html" },
				{ "pt", "https://www.vendor-br.example/content/www/br/pt/support/contact-support.html" },
				{ "ru", "https://www.vendor-ru.example/content/www/ru/ru/support/contact-support.html" }
			};
		}
	}
}

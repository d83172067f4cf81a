/*
 * Chooses how to load interface translations for the current language code. It downloads and caches them when no cached file exists or the stored
 * download time is earlier than StaticApiTranslationTimestamp. It loads the cache and then
 * refreshes it when the last download is over 14 days old, and otherwise only loads the cache. Any
 * exception goes to ReportSilentError and startup continues.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

using PrideRia.Core.Controllers;
using PrideRia.Core.Models;
using PrideRia.Core.Helpers;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;

using PCLStorage;
using Plugin.Settings;

namespace PrideRia.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static bool showpopup = true;
        private static async Task LoadTranslationsAsync()
        {
            try
            {
                FileHelper cache = new FileHelper();
                if (!await cache.CachedTranslationsExists(SettingsController.CurrentLanguageCode) || SettingsController.DownloadedApiTranslationTimestamp < SettingsController.StaticApiTranslationTimestamp)
                {
                    await LocalizationController.DownloadTranslations();
                    await LocalizationController.CacheTranslations(SettingsController.CurrentLanguageCode);
                    // Set only after both download and caching finish, so a failure keeps the old
                    // time and the next start tries again.
                    SettingsController.DownloadedApiTranslationTimestamp = DateTime.UtcNow;
                }
                else if (DateTime.UtcNow.Subtract(SettingsController.DownloadedApiTranslationTimestamp).TotalDays > MAX_DAYS_SINCE_LAST_TRANSLATION_UPDATE)
                {
                    // The cache is loaded first, so its strings stay in use if the download below
                    // throws.
                    await LocalizationController.LoadCachedTranslations(SettingsController.CurrentLanguageCode);
                    await LocalizationController.DownloadTranslations();
                    await LocalizationController.CacheTranslations(SettingsController.CurrentLanguageCode);
                    SettingsController.DownloadedApiTranslationTimestamp = DateTime.UtcNow;
                }
                else
                {
                    await LocalizationController.LoadCachedTranslations(SettingsController.CurrentLanguageCode);
                }
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("OnStart:Failed to load localization strings", e);
            }

        }
       
    }

}

/*
 * Runs the app's lifecycle: the constructor builds the root page and starts background translation
 * and favorites work, OnStart and OnResume start analytics and crash reporting (start only), a
 * product data refresh when one is due, the token and notification timers, and an API version
 * check, while OnSleep stops both timers. Most background work is fire-and-forget on Task.Run, so
 * lifecycle methods return at once. The two timer fields are the only state kept between calls,
 * letting Stop in OnSleep and Start in OnResume act on the same instances.
 */
using System;
using System.Threading.Tasks;
using PrideRia.Core.Helpers;
using PrideRia.Core.Controllers;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Views;

namespace PrideRia.Core
{
    public partial class App : Application
    {
        
        /// <summary>
        /// Created on the first StartTokenTimer call and reused afterwards; each tick calls
        /// RefreshTokenWrapper, one minute apart.
        /// </summary>
        private RepeatingTimer _refreshTokenTimer;
        private const int MAX_DAYS_SINCE_LAST_TRANSLATION_UPDATE = 14;
        /// <summary>
        /// Started and stopped only through null-conditional calls, so while this field is null
        /// both StartNotificationTimer and OnSleep do nothing with it.
        /// </summary>
        private RepeatingTimer _checkNotificationsTimer;

        public App()
        {
            // Both paths assign the same GetStarted root page, so the app still gets a MainPage if
            // InitializeComponent or any startup call throws.
            try
            {
                InitializeComponent();
                SettingsController.UpdateTranslations();
                LoadTranslationsWrapper();
                UpdateFavorites();
            
                MainPage = new NavigationPage(new GetStarted());
            }
            catch (Exception e)
            {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                HelperMethods.DebugLog($"App ctor:Failed:{e}");
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                MainPage = new NavigationPage(new GetStarted());
            }
        }

        protected override void OnStart()
        {
            try
            {                
                // This shares one try block with the steps below, so an exception here skips the
                // data refresh, both timers and the API check until the next resume.
                AppCenter.Start("ios={ios-app-secret};" +
                      "android={android-app-secret}",
                      typeof(Analytics), typeof(Crashes));
                RefreshProductData();
                StartTokenTimer();
                StartNotificationTimer();
                CheckApiWrapper(nameof(OnStart));
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("OnStart:Failed", e);
            }
        }

        protected override void OnSleep()
        {
    #pragma warning disable CA1303 // Do not pass literals as localized parameters
            HelperMethods.DebugLog("Sleeping...");
    #pragma warning restore CA1303 // Do not pass literals as localized parameters
            try
            {
                // Null-conditional because the timer is null if OnStart never reached
                // StartTokenTimer or that call failed before creating it.
                _refreshTokenTimer?.Stop();
                _checkNotificationsTimer?.Stop();
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("OnSleep:Failed", e);
            }
    #pragma warning disable CA1303 // Do not pass literals as localized parameters
            HelperMethods.DebugLog("Asleep");
    #pragma warning restore CA1303 // Do not pass literals as localized parameters
        }

        protected override void OnResume()
        {
    #pragma warning disable CA1303 // Do not pass literals as localized parameters
            HelperMethods.DebugLog("Waking...");
    #pragma warning restore CA1303 // Do not pass literals as localized parameters
            try
            {
                // Queued on the UI thread, so subscribers to "ShowPopupNotice" get the true
                // argument after OnResume has returned.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send(this, "ShowPopupNotice", true);
                });
                
                SettingsController.UpdateTranslations();
                RefreshProductData();
                StartTokenTimer();
                StartNotificationTimer();
                CheckApiWrapper(nameof(OnResume));

                // The refresh steps above only schedule background work, so "OnResume" subscribers
                // can receive this before that work finishes.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send(this, "OnResume");
                });
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("OnResume:Failed", e);
            }
    #pragma warning disable CA1303 // Do not pass literals as localized parameters
            HelperMethods.DebugLog("Awake");
    #pragma warning restore CA1303 // Do not pass literals as localized parameters
        }

        private void UpdateFavorites()
        {
            Task.Run(() =>
            {
                try
                {
                    // The flag is set only after HelperMethods.UpdateFavorites returns without
                    // throwing, so a failure leaves it false and the update runs again at the next
                    // launch.
                    if (!SettingsController.HasUpdatedFavorites)
                    {
                        HelperMethods.UpdateFavorites();
                        SettingsController.HasUpdatedFavorites = true;
                    }
                }
                catch (Exception e)
                {
                    HelperMethods.ReportSilentError("UpdateFavorites:Failed", e);
                }
            });
        }

        private void CheckApiWrapper(string eventName)
        {
            // Not awaited, so OnStart and OnResume continue at once; failures are caught inside
            // CheckApiAsync.
            Task.Run(async () =>
            {
#pragma warning disable CA1303 // Can be disabled because we don't care where the method was actually called
                await CheckApiAsync().ConfigureAwait(false);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
            });
        }

        /// <summary>
        /// Takes the API version and domain from the Mulesoft proxy; an API this app no longer
        /// supports shows the unsupported page.
        /// </summary>
        private async Task CheckApiAsync()
        {
            try
            {
                SalesforceApiController.ApiDetail = await new MulesoftApiController().GetApiDetail().ConfigureAwait(false);
                if (!SalesforceApiController.ApiSupported())
                {
                    // After ConfigureAwait(false) this code may be on a pool thread, so the page
                    // swap is marshalled to the UI thread; it replaces the whole navigation stack
                    // with a page that is not wrapped in a NavigationPage.
                    Device.BeginInvokeOnMainThread(() => MainPage = new ApiUnsupported());
                }
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("CheckApiAsync:Failed", e);
            }
        }

        private void StartTokenTimer()
        {
            try
            {
                // Called on every start and resume; the null check keeps one timer instance, so
                // repeated calls restart it instead of stacking timers.
                if (_refreshTokenTimer == null)
                {
                    _refreshTokenTimer = new RepeatingTimer(TimeSpan.FromMinutes(1), RefreshTokenWrapper);
                }
                _refreshTokenTimer.Start();
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("StartTokenTimer:Failed", e);
            }
        }

        private static void LoadTranslationsWrapper()
        {
            Task.Run(async () =>
            {
#pragma warning disable CA1303 // Can be disabled because we don't care where the method was actually called
                await LoadTranslationsAsync().ConfigureAwait(false);
#pragma warning restore CA1303
            });
        }

        private static void RefreshProductData()
        {
            try
            {
                // The catch covers only this check and the scheduling; the database update itself
                // runs later on a pool thread, outside this try block.
                if (SettingsController.NeedToCheckForNewData())
                {
                    Task.Run(async () =>
                    {
#pragma warning disable CA1303 // Can be disabled because we don't care where the method was actually called
                        await ODataController.UpdateDatabaseIfOutOfDate().ConfigureAwait(false);
#pragma warning restore CA1303
                    });
                }
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("RefreshProductData:Failed", e);
            }
        }

        private static void RefreshTokenWrapper()
        {            
            // Each one-minute tick starts a new task without waiting for the previous one, so two
            // refresh requests can run at the same time if one takes longer than a minute.
            Task.Run(async () =>
            {
#pragma warning disable CA1303 // Can be disabled because we don't care where the method was actually called
                await ApiHelper.HandleRefreshTokenRequestAsync().ConfigureAwait(false);
#pragma warning restore CA1303
            });
        }

        private void StartNotificationTimer()
        {
            try
            {
                // Starts the timer only if the field holds an instance; StartTokenTimer creates
                // its timer, but this method does not.
                _checkNotificationsTimer?.Start();
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("StartNotificationTimer:Failed", e);
            }
        }
    }
}

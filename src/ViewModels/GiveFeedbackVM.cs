/*
 * Opens a feedback survey in the device browser when the bound command runs. OnGiveFeedback builds
 * an address template, adding an analytics client id when an IAnalytics service is registered. It
 * then fills the template's {0} slot with a value picked by the current language code and passes
 * the result to Device.OpenUri.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using PrideRia.Core.Interfaces;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;

namespace PrideRia.Core.ViewModels
{
    public class GiveFeedbackVM : ViewModelBase
    {
        #region Binding Commands

        /// <summary>
        /// Set once in the constructor and read-only afterward. The view binds to it to start
        /// OnGiveFeedback.
        /// </summary>
        public ICommand GiveFeedbackCommand { get; }

        #endregion

        #region Constructors

        public GiveFeedbackVM() : base(true)
        {
            GiveFeedbackCommand = new Command(OnGiveFeedback);
        }

        #endregion

        #region Action Methods

        private static void OnGiveFeedback()
        {
            var targetUrl = "";
            // DependencyService.Get returns null when no implementation is registered. That null
            // check below decides whether the sid query parameter is added.
            var analyticsService = DependencyService.Get<IAnalytics>();
            var firebaseAnalyticsService = DependencyService.Get<IFirebaseAnalytics>();
            if (analyticsService == null)
            {
                targetUrl = "https://onsite2.survey-host.example/xsurvey/17JT055/17JT055L{0}/Survey.aspx";
            }
            else
            {
                // The {0} placeholder stays in the path. String.Format below fills it only after
                // the client id has been appended.
                targetUrl = "https://onsite2.survey-host.example/xsurvey/17JT055/17JT055L{0}/Survey.aspx?sid=" + analyticsService.GetClientId();    
            }

            HelperMethods.DebugLog("GiveFeedbackUrl:" + targetUrl);

            // Each listed language code maps to its own value for the {0} slot. For example, "fr"
            // puts 1 there. Any code not listed, including an empty one, falls to the default
            // branch and gets 0.
            switch (SettingsController.CurrentLanguageCode)
            {
                case "es":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "7")));
                    break;
                case "zh-tw":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "8")));
                    break;
                case "zh-cn":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "3")));
                    break;
                case "de":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "5")));
                    break;
                case "fr":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "1")));
                    break;
                case "it":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "13")));
                    break;
                case "ja":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "4")));
                    break;
                case "ko":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "9")));
                    break;
                case "pt":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "6")));
                    break;
                case "ru":
                    Device.OpenUri(new Uri(String.Format(targetUrl, "2")));
                    break;
                default:
                    Device.OpenUri(new Uri(String.Format(targetUrl, "0")));
                    break;
            }
        }

        #endregion
    }
}

/*
 * Backs a settings screen. The constructor calls LoadData to fill the displayed language name,
 * refresh label and version text, then creates commands that open sub-pages, open a browser page,
 * and toggle an alert and a popup. GoToNextPageCommand passes a setting key to SettingsPage, which
 * keeps the command disabled from the tap until the page push has finished, so repeated taps
 * cannot start a second navigation. Between OnAppearing and OnDisappearing the view model listens
 * for the App's "ShowPopupNotice" message and shows the popup when it arrives.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Interfaces;
using PrideRia.Core.Resources;
using PrideRia.Core.Services;
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class SettingsVM : ViewModelBase
    {

        #region Fields
        bool _showPopup;
        bool _browserAlertVisible;
        /// <summary>
        /// Starts true so GoToNextPageCommand can execute before any navigation; after that only
        /// CanContinue writes it.
        /// </summary>
        bool _canContinue = true;
        string _version;
        string _username;
        string _language;
        string _initialView;
        string _refresh;

        #endregion

        #region Properties
        public bool ShowPopup
        {
            get { return _showPopup; }
            set { SetField(ref _showPopup, value); }
        }
        public string Version
        {
            get { return _version; }
            set { SetField(ref _version, value); }
        }
        public string Username
        {
            get { return _username; }
            set { SetField(ref _username, value); }
        }
        public string Language
        {
            get { return _language; }
            set { SetField(ref _language, value); }
        }
        public string InitialView
        {
            get { return _initialView; }
            set { SetField(ref _initialView, value); }
        }
        public string Refresh
        {
            get { return _refresh; }
            set { SetField(ref _refresh, value); }
        }

        public bool BrowserAlertVisible
        {
            get { return _browserAlertVisible; }
            set { SetField(ref _browserAlertVisible, value); }
        }

        #endregion

        #region Commands
        public ICommand GoToNextPageCommand { get; }
        public ICommand ContactIntelCommand { get; set; }
        public ICommand CloseAlertCommand { get; set; }
        public ICommand BrowserAlertCommand { get; set; }
        public ICommand ClosePopupCommand { get; }

        #endregion

        public SettingsVM() : base(true)
        {
            LoadData();

            // CanExecute reads _canContinue each time it is queried, so it reflects the latest
            // CanContinue call.
            GoToNextPageCommand = new Command<string>(SettingsPage, x => _canContinue);

            ContactIntelCommand = new Command(ContactIntel);
            BrowserAlertCommand = new Command(BrowserAlert);
            CloseAlertCommand = new Command(CloseAlert);
            ClosePopupCommand = new Command(() => ClosePopup());
        }

        #region Command Methods
        public void LoadData()
        {
            // The language name is looked up by the current SettingsController.Language value.
            Language = SettingsController.Languages[SettingsController.Language];
            var mgr = new System.Resources.ResourceManager(typeof(Global));
            // The resource name is the current RefreshData value's text, resolved in the current
            // language's culture; ResourceManager.GetString returns null when no resource has that
            // name.
            Refresh = mgr.GetString(SettingsController.RefreshData.ToString(), SettingsController.CurrentLanguageCultureInfo);
            var value = ConfigurationService.GetConfig("Build")["Version"];
            // The Build configuration's Version value replaces the {versionNumber} placeholder in
            // the localized Version template.
            Version = global::PrideRia.Core.Resources.Global.Version.Replace("{versionNumber}", value.ToString());
        }

        public void SettingsPage(string setting)
        {
            // Disabling first blocks a second tap; a null key re-enables the command at once and
            // does nothing else.
            CanContinue(false);

            if (setting == null)
            {
                CanContinue(true);
                return;
            }

            // Page creation and PushAsync run on the main thread, and the command is re-enabled
            // only after the push is awaited, or right away when the key creates no page.
            Device.BeginInvokeOnMainThread(async () =>
            {
                Page p = null;

                // ReportIssue opens a mail link instead of creating a page, and unknown keys leave
                // p null, so nothing is pushed for them.
                switch (setting)
                {
                    case "Language":
                        p = new LanguagePage();
                        break;
                    case "RefreshData":
                        p = new RefreshData();
                        break;
                    case "GiveFeedback":
                        p = new GiveFeedbackPage();
                        break;
                    case "TermsUse":
                        p = new TermsOfUse();
                        break;
                    case "Trademarks":
                        p = new Trademarks();
                        break;
                    case "Privacy":
                        p = new Privacy();
                        break;
                    case "ReportIssue":
                        Device.OpenUri(new Uri("mailto:helpdesk@vendor.example"));
                        break;
                    default:
                        break;
                }

                if(p != null) await Application.Current.MainPage.Navigation.PushAsync(p);
                CanContinue(true);
            });
        }

        /// <summary>
        /// ChangeCanExecute makes bound controls query CanExecute again; the cast relies on
        /// GoToNextPageCommand being the Command created in the constructor.
        /// </summary>
        void CanContinue(bool allowContinue)
        {
            _canContinue = allowContinue;
            ((Command)GoToNextPageCommand).ChangeCanExecute();
        }
            

        /// <summary>
        /// Opens the privacy page for the current language code in the device browser, blocks the
        /// calling thread for one second, then hides the browser alert.
        /// </summary>
        public void ContactIntel()
        {
            Device.OpenUri(new Uri(SettingsController.LanguagePrivacyPageDictionary[SettingsController.CurrentLanguageCode]));
            Task.Delay(1000).Wait();
            BrowserAlertVisible = false;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Removed in OnDisappearing using the same sender type, argument type and message
            // name.
            MessagingCenter.Subscribe<App, bool>(this, "ShowPopupNotice", (sender, updates) =>
            {
                ShowPopupNotice(updates);
            });
        }

        public void ShowPopupNotice(bool show)
        {
                ShowPopup = true;
  
        }

        /// <summary>
        /// Clears both the bound flag and the App-wide App.showpopup value.
        /// </summary>
        public void ClosePopup()
        {
            ShowPopup = false;
            App.showpopup = false;
        }

        public override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<App, bool>(this, "ShowPopupNotice");
            base.OnDisappearing();
        }

        public void CloseAlert()
        {
            BrowserAlertVisible = false;
        }

        public void BrowserAlert()
        {
            BrowserAlertVisible = true;
        }

        #endregion
    }
}

/*
 * Shows a start page whose view model is built from a selected index and set as the binding
 * context, with two tappable links that open language-specific pages in the device browser. The
 * constructor loads the XAML, wires the link taps and subscribes to a LanguageVM refresh message.
 * When that message arrives, the view model is recreated and the XAML is reloaded, so the taps
 * must be wired again. Size changes are cached so layout work runs only when the page's dimensions
 * actually change.
 */
using PrideRia.Core.Controllers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.ViewModels;
using System;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetStarted : SupportContentPage
    {
        /// <summary>
        /// Replaced on every refresh message; OnAppearing forwards to whichever instance is current
        /// at that moment.
        /// </summary>
        private GetStartedVM _viewModel;
        /// <summary>
        /// Holds the last size seen by OnSizeAllocated; both start at 0, so the first real
        /// allocation always counts as a change.
        /// </summary>
        private double width = 0;
        private double height = 0;

		/// <summary>
		/// The refresh lambda captures selectedIndex, so a rebuilt view model starts at the same
		/// index the page was opened with.
		/// </summary>
		public GetStarted(int selectedIndex = 0) : base("my-intel-get-started", null, true, true, true)
		{
            _viewModel = new GetStartedVM(selectedIndex);
            BindingContext = _viewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            hasBottomNav = false;
            UpdateLayout();
            AddLinkTaps();

            // Reacts to a refresh message from LanguageVM by rebuilding the view model and
            // reloading the XAML so the text matches the new language.
            MessagingCenter.Subscribe<LanguageVM>(this, MessageKeys.Refresh.ToString(), (sender) =>
            {
                try
                {
                    BindingContext = _viewModel = new GetStartedVM(selectedIndex);
                    // Clears the name scope from the previous XAML load before InitializeComponent
                    // registers the named elements again.
                    ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                    InitializeComponent();
                    // The reload creates new link elements, so recognizers attached to the old
                    // ones no longer apply and must be added again.
                    AddLinkTaps();
                }
                catch (Exception e)
                {
                    // Errors are reported silently rather than escaping the messaging callback.
                    e.ReportSilentError("GetStarted:RefreshSubscribe failed");
                }
            });
        }

        /// <summary>
        /// Must run after InitializeComponent, because oscLink and arkLink are only set once the
        /// XAML has loaded.
        /// </summary>
        private void AddLinkTaps()
        {
            oscLink.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => {
                    OnOscLinkTapped();
                })
            });

            arkLink.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => {
                    OnArkLinkTapped();
                })
            });
        }

        private void CreatePage(int selectedIndex) {
            _viewModel = new GetStartedVM(selectedIndex);
            BindingContext = _viewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            UpdateLayout();

            MessagingCenter.Subscribe<LanguageVM>(this, MessageKeys.Refresh.ToString(), (sender) =>
            {
                try
                {
                    BindingContext = _viewModel = new GetStartedVM(selectedIndex);
                    InitializeComponent();
                }
                catch (Exception e)
                {
                    e.ReportSilentError("GetStarted:RefreshSubscribe failed");
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The check skips repeated calls with an unchanged size; for example, rotating from
            // 400x800 to 800x400 updates, but a second 800x400 call does nothing.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;

                if (Device.RuntimePlatform == Device.Android)
                {
                    UpdateLayout();
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    UpdateLayout();
                }
            }
        }

        private void OnOscLinkTapped()
        {
            // The current language URL code is appended as a query parameter before the address is
            // opened outside the app.
            var url = "https://supporttickets.intel.com/s/?language=" + SettingsController.CurrentLanguageUrlCode;
            HelperMethods.DebugLog("Browser.Source = " + url);
            Device.OpenUri(new System.Uri(url));
        }

        private void OnArkLinkTapped()
        {
            // The address is looked up in ArkPageDictionary using the current language code.
            var url = SettingsController.ArkPageDictionary[SettingsController.CurrentLanguageCode];
            HelperMethods.DebugLog("Source = " + url);
            Device.OpenUri(new System.Uri(url));
        }

        public void UpdateLayout()
        {
            // Acts only in portrait, where width is less than height; with the initial 0 by 0
            // size, 0 < 0 is false and nothing is queried.
            if (width < height)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    var deviceFontCategory = DependencyService.Get<Interfaces.IBaseUrl>().GetDeviceFontCategory();
                    var deviceType = DependencyService.Get<Interfaces.IBaseUrl>().GetDeviceType();
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    var deviceFont = DependencyService.Get<Interfaces.IBaseUrl>().GetDeviceFont();
                    var deviceFontCategory = float.Parse(DependencyService.Get<Interfaces.IBaseUrl>().GetDeviceFontCategory());
                }
            }
        }
    }
}

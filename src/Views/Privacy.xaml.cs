/*
 * Binds a new PrivacyVM as binding context and builds the layout; a Refresh message from
 * LanguageVM repeats both. The Navigating handler cancels every in-view navigation and hands only
 * http, mailto and tel URLs to Device.OpenUri.
 */
using System;
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Privacy : SupportContentPage
    {
        PrivacyVM _viewModel;

        public Privacy() : base("settings-privacy", null, true, true, true)
        {
            _viewModel = new PrivacyVM();
            this.BindingContext = _viewModel;

            // The platform bar is hidden because the XAML's NavbarControl draws its own.
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // grid is set only by InitializeComponent, so this must follow it.
            baseGrid = grid;

            hasBottomNav = false;

            MessagingCenter.Subscribe<LanguageVM>(this, MessageKeys.Refresh.ToString(), (sender) =>
            {
                try
                {
                    _viewModel = new PrivacyVM();
                    this.BindingContext = _viewModel;
                    // Rerunning InitializeComponent re-evaluates the translated title and replaces
                    // grid, so baseGrid is assigned again.
                    // The names of the first build stay registered on the page and would clash.
                    ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                    InitializeComponent();
                    baseGrid = grid;
                    hasBottomNav = false;
                }
                catch (Exception ex)
                {
                    HelperMethods.ReportSilentError("Privacy:RefreshSubscribe failed", ex);
                }
            });
        }


        void WebView_OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // "http" also matches "https"; any other scheme is simply dropped, because the cancel
            // below runs for every URL.
            if (e.Url.StartsWith("http") || e.Url.StartsWith("mailto") || e.Url.StartsWith("tel"))
            {
                try
                {
                    Device.OpenUri(new Uri(e.Url));
                }
                catch (Exception ex)
                {
                    // A malformed URL makes the Uri constructor throw and lands here.
                    HelperMethods.ReportSilentError("Privacy.WebView_OnNavigating:Failed to open " + e.Url, ex);
                }
            }
            e.Cancel = true;
        }

        void WebOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (Browser.CanGoBack)
                {
                    Browser.GoBack();
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnAppearing();
        }
    }
}

/*
 * Shows the settings screen bound to a SettingsVM, and rebuilds both the view model and the XAML
 * whenever LanguageVM sends a Refresh message. Appearances after the first reload the view model's
 * data before the base page handles appearing.
 */
using System;
using PrideRia.Core.Controls;
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : SupportContentPage
    {
        private SettingsVM _viewModel;
        private bool _firstLoad = true;

        public SettingsPage() : base("settings-home", null, true, true, true)
        {
            _viewModel = new SettingsVM();
            BindingContext = _viewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // This is set after InitializeComponent because grid exists only once the XAML is
            // built, and the refresh handler repeats it for the new tree.
            baseGrid = grid;
            hasBottomNav = false;

            MessagingCenter.Subscribe<LanguageVM>(this, MessageKeys.Refresh.ToString(), (sender) =>
            {
                try
                {
                    _viewModel = new SettingsVM();
                    BindingContext = _viewModel;
                    // The names of the first build stay registered on the page and would clash.
                    ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                    InitializeComponent();

                    baseGrid = grid;
                    hasBottomNav = false;
                    // The rebuilt tree starts in its default child order, so the alert container
                    // must be raised again to stay on top.
                    contentContainer.RaiseChild(alertBrowserContainer);
                    ResizePadding();
                }
                catch (Exception ex)
                {
                    // A failed rebuild is reported here rather than thrown back to the message
                    // sender.
                    HelperMethods.ReportSilentError("Settings:RefreshSubscribe failed", ex);
                }
            });

            contentContainer.RaiseChild(alertBrowserContainer);
        }

        protected override void OnAppearing()
        {
            // The first appearance skips LoadData, because the view model was just created in the
            // constructor.
            if (_firstLoad)
            {
                _firstLoad = false;
                base.OnAppearing();
                _viewModel.OnAppearing();
                return;
            }

            _viewModel.LoadData();
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e) { }
    }
}

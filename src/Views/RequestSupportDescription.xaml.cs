/*
 * Runs a support-request description page that builds its view model from a case and a step, binds
 * to it and hides the navigation bar. Once the XAML is loaded, it raises the spinner and alert
 * overlays above the content. On appearing, it tells the view model before the base page runs.
 * Tapping switches between a placeholder and the editor by setting three view-model flags
 * together.
 */
using PrideRia.Core.Controls;
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    // Request Support Description Page
    public partial class RequestSupportDescription : SupportContentPage
    {
        /// <summary>
        /// Created once in the constructor and shared by the appearing and tap handlers.
        /// </summary>
        private readonly RequestSupportDescriptionVM _viewModel;

        // Constructor
        public RequestSupportDescription(Models.Case salesforceCase, int step = 0) : base("get-support-request-description", null, true)
        {
            // Get View Model
            _viewModel = new RequestSupportDescriptionVM(salesforceCase, step);

            // Set Binding Context
            BindingContext = _viewModel;

            // Hide iOS Nav Bar
            NavigationPage.SetHasNavigationBar(this, false);

            // Init XAML
            InitializeComponent();

            // Spinner
            contentContainer.RaiseChild(spinnerContainer);

            // Description Alerts
            contentContainer.RaiseChild(alertContainer);
            // Each raised child moves to the front, so the no-network alert ends on top, then the
            // description alert, then the spinner.
            contentContainer.RaiseChild(noNetworkAlertContainer);
        }

        // On Appearing
        protected override void OnAppearing()
        {
            // View Model Appeared
            _viewModel.OnAppearing();

            // Base
            base.OnAppearing();
        }

        // Toggle Placeholder
        void OnTapGestureRecognizerTogglePlaceholder(object sender, EventArgs e)
        {
            // Show Placeholder
            if(_viewModel.EditorActive)
            {
                // Editor 
                _viewModel.EditorActive = false;
                // Placeholder and editor visibility are always set opposite, with EditorActive
                // recording which one shows.
                _viewModel.PlaceholderVisible = true;
                _viewModel.EditorVisible = false;
            }
            // Show Editor
            else
            {
                // Editor
                _viewModel.EditorActive = true;
                _viewModel.PlaceholderVisible = false;
                _viewModel.EditorVisible = true;
                // Focus is requested after the flags make the editor visible, so the shown editor
                // can take input at once.
                describeEditor.Focus();
            }
        }
    }
}

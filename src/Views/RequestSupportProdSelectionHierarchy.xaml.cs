/*
 * Builds a page that creates and binds its own view model, hides the navigation bar, and stacks
 * its overlay containers; each appearance runs the view model's OnAppearing before the base
 * page's.
 */
using PrideRia.Core.ViewModels;
using PrideRia.Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestSupportProdSelectionHierarchy : SupportContentPage
    {
        private readonly RequestSupportProdSelectionHierarchyVM _viewModel;

        public RequestSupportProdSelectionHierarchy() : base("get-support-request-select-list", null, true)
        {
            _viewModel = new RequestSupportProdSelectionHierarchyVM();
            // The binding context is set before InitializeComponent, so the XAML bindings see the
            // view model when they are built.
            BindingContext = _viewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Each RaiseChild moves a container to the top, so the last call leaves the no-network
            // alert above the other overlays and the content.
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(questionsAlertContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);
        }

        protected override void OnAppearing()
        {
            _viewModel.OnAppearing();

            base.OnAppearing();
        }
    }
}

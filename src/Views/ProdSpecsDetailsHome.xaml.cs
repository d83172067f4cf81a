/*
 * Code-behind for the product specification overview page. It builds a view model from the product
 * and its category, binds the page to it, loads the XAML and stacks the spinner and error dialogs
 * over the content. On each appearance, the navbar's favorite button is synced from the view model
 * before the view model's own appearing logic runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdSpecsDetailsHome : SupportContentPage
    {
        private readonly ProdSpecsDetailsHomeVM _viewModel;
        public ProdSpecsDetailsHome(SeriesProduct product, string topLevelCategory) : base("specs-details-home", product.Name, true)
        {
            _viewModel = new ProdSpecsDetailsHomeVM(this, product, topLevelCategory);
            // Set before InitializeComponent so XAML bindings resolve against the view model as
            // they are created.
            BindingContext = _viewModel;
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // Raise child elements in ContentContainer to the top so they are rendered over the main content.
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(requestSupportAlertContainer);
            // Each RaiseChild moves the child to the end of the list, so this dialog ends up above
            // the support dialog and the spinner.
            contentContainer.RaiseChild(loadDataAlertContainer);

            _viewModel.CanExecuteProperty = true;

            // Navbar only exists after InitializeComponent, so this must follow it.
            Navbar.ViewModel.FavoriteIdentifier = HelperMethods.GetFavoriteIdentifier(product);
        }

        protected override void OnAppearing()
        {
            Navbar.ViewModel.FavoritesButtonActive = _viewModel.IsFavorite;
            _viewModel.OnAppearing();
            base.OnAppearing();
        }
    }
}

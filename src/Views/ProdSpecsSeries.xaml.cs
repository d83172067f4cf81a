/*
 * Builds a page from either a category or a code-name search result; both constructors make a view
 * model from their input, bind it, hide the navigation bar, then set the navbar's favorite
 * identifier and lift the alert container. On appearing, the navbar's favorites button is synced
 * with the view model.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Xamarin.Forms.ItemTappedEventArgs;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdSpecsSeries : SupportContentPage
    {
        private readonly ProdSpecsSeriesVM _viewModel;

        public ProdSpecsSeries(Models.Category category) : base("specs-series", category.Name)
        {
            _viewModel = new ProdSpecsSeriesVM(category);
            BindingContext = _viewModel;

            NavigationPage.SetHasNavigationBar(this, false);

            // Must run before Navbar, contentContainer and alertContainer are touched, since it
            // creates these XAML-named elements.
            InitializeComponent();

            Navbar.ViewModel.FavoriteIdentifier = HelperMethods.GetFavoriteIdentifier(category);
            // Moves alertContainer to the top of contentContainer's children so it draws over the
            // other content.
            contentContainer.RaiseChild(alertContainer);
        }

        public ProdSpecsSeries(Models.SearchDataResultCodeName codeName) : base("specs-series", codeName.Name)
        {
            _viewModel = new ProdSpecsSeriesVM(codeName);
            BindingContext = _viewModel;

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            Navbar.ViewModel.FavoriteIdentifier = HelperMethods.GetFavoriteIdentifier(codeName);
            contentContainer.RaiseChild(alertContainer);
        }

        protected override void OnAppearing()
        {
            // Set on each appearance, not once in the constructor, so the button shows the view
            // model's current value.
            Navbar.ViewModel.FavoritesButtonActive = _viewModel.IsFavorite;

            base.OnAppearing();
        }

        /// <summary>
        /// Clearing SelectedItem leaves no row shown as selected after a tap.
        /// </summary>
        private void ProductListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}

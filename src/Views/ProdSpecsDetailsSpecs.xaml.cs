using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdSpecsDetailsSpecs : SupportContentPage
    {
        //App specific
        private readonly ProdSpecsDetailsSpecsVM viewModel;

        #region Life Cycle Methods.
        /// <summary>
        /// Shows one section of the product's details: its specifications, its ordering and
        /// compliance, or its compatible products.
        /// </summary>
        public ProdSpecsDetailsSpecs(SeriesProduct product, string imageSource, ProdDetailsPage section) : base("specs-details-specs", product.Name, true)
        {
            viewModel = new ProdSpecsDetailsSpecsVM(product, imageSource, section);
            BindingContext = viewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            InitPage();
        }

        /// <summary>
        /// Gives the ordering and compatible-product lists the templates built in code (the other partial
        /// files), and raises the alert over the content.
        /// </summary>
        void InitPage()
        {
            OrderSpecsListView.ItemTemplate = new DataTemplate(new OrderSpecItemTemplate().LoadDataTemplate);
            CompatibleProductListView.GroupHeaderTemplate = CreateCompatibleProductsGroupHeaderTemplate();
            CompatibleProductListView.ItemTemplate = new DataTemplate(LoadCompatibleProductItemTemplate);
            contentContainer.RaiseChild(alertContainer);
        }

        /// <summary>
        /// Override of the back button press.  Here we tell the navbar control to go back, so it acts as if the user actually physically clicked the back button.
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Navbar.ViewModel.NavBackCommand.Execute(null);
            });
            return true;
        }
        #endregion
    }
}

/*
 * Code-behind for a Xamarin.Forms page showing one top-level category, bound to its view model,
 * with list selection cleared after each tap.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Models;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdSpecsCategory : SupportContentPage
    {
        public ProdSpecsCategory(TopLevelCategory topLevelCategory) : base("specs-category", topLevelCategory.TopLevelCategoryName)
        {
            // Set before InitializeComponent so the XAML bindings find the view model as soon as
            // they are created.
            BindingContext = new ProdSpecsCategoryVM(topLevelCategory);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the named elements; this puts
            // alertContainer at the top of contentContainer's z-order.
            contentContainer.RaiseChild(alertContainer);
        }

        private void CategoryListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            //this sets SelectedItem to null
            ((ListView)sender).SelectedItem = null;
        }
    }
}

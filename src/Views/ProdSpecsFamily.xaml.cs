/*
 * Page for one category's spec family, bound to a view model built from that category, with its
 * navigation bar hidden.
 */
using PrideRia.Core.ViewModels;
using PrideRia.Core.Models;
using PrideRia.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdSpecsFamily : SupportContentPage
    {
        public ProdSpecsFamily(Category category) : base("specs-family", category.Name, true)
        {
            BindingContext = new ProdSpecsFamilyVM(category);
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // Brings alertContainer to the front of contentContainer so alerts draw over the other
            // content.
            contentContainer.RaiseChild(alertContainer);
        }

        /// <summary>
        /// Clearing the selection drops the row highlight, so tapping the same row again still
        /// raises a tap.
        /// </summary>
        void CategoryListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}

/*
 * Builds a support-request page for one product by giving it a view model made from that product,
 * hiding the navigation bar and loading the XAML layout, and clears the link list's selection
 * after each tap.
 */
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestSupportProdSelectionDiscontinued : SupportContentPage
    {
        public RequestSupportProdSelectionDiscontinued(SalesforceProduct product) : base("get-support-request-discontinued", null)
        {
            BindingContext = new RequestSupportProdSelectionDiscontinuedVM(product);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Runs after InitializeComponent because the named elements exist only then; this
            // draws alertContainer above its siblings in contentContainer.
            contentContainer.RaiseChild(alertContainer);
        }

        void LinksListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var senderListView = (ListView) sender;
            // Clearing the selection removes the row highlight, so the list never keeps a selected
            // link.
            senderListView.SelectedItem = null;
        }
    }
}

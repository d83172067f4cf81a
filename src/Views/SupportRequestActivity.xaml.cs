/*
 * Builds the activity page for one support request, binding it to a SupportRequestActivityVM
 * created from the given Case before the XAML tree is built.
 */
using PrideRia.Core.ViewModels;
using PrideRia.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportRequestActivity : SupportContentPage
    {
        public SupportRequestActivity(Case supportRequest) : base("my-intel-request-activity", supportRequest.CaseNumber, true)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new SupportRequestActivityVM(supportRequest);
            InitializeComponent();

            //Raise these elements to the top of the z-index
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(loadAlertContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);
            // Each RaiseChild moves its element to the front, so the last one raised, the download
            // alert, sits above the other alerts and the spinner.
            contentContainer.RaiseChild(downloadAlertContainer);

        }

        /// <summary>
        /// Clearing the selection stops a tapped row from staying highlighted.
        /// </summary>
        void RequestActivityListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}

using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    /// <summary>
    /// Identifies the product of a support request by its type and part, stocking or serial number.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestSupportProdSelectionTypeSearch : SupportContentPage
    {
        public RequestSupportProdSelectionTypeSearch() : base("get-support-request-type-search", null, true)
        {
            BindingContext = new RequestSupportProdSelectionTypeSearchVM();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(questionsAlertContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);
        }
    }
}

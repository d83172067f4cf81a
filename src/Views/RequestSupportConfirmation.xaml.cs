/*
 * Builds the confirmation page for one support request number, which goes both to the base page
 * and to a new view model that the page's XAML bindings read.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class RequestSupportConfirmation : SupportContentPage
    {
        public RequestSupportConfirmationVM ViewModel;

        public RequestSupportConfirmation(string supportRequestNumber) : base("get-support-request-confirmation", supportRequestNumber, true)
        {

            BindingContext = new RequestSupportConfirmationVM(supportRequestNumber);

            // Hidden because the XAML draws its own navbar control in the grid's top row.
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
        }
    }
}

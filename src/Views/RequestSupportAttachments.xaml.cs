/*
 * Shows a support case's attachments page bound to a view model built from that case, with overlay
 * containers stacked above the content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Controls;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestSupportAttachments : SupportContentPage
    {
        public RequestSupportAttachments(Case salesforceCase) :base("get-support-request-attachments", null, true)
        {
            // Set before InitializeComponent so the XAML bindings start out against this view
            // model.
            BindingContext = new RequestSupportAttachmentsVM(salesforceCase);

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            //order is important; must keep alerts above attachments list
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
			contentContainer.RaiseChild(noNetworkAlertContainer);
            // Each RaiseChild moves its child to the top, so the last one raised ends up covering
            // the rest.
            contentContainer.RaiseChild(alertNoRetryContainer);
        }
    }
}

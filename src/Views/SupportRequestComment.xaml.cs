/*
 * Sets up the comment page for one support case, binding it to that case's view model and stacking
 * its overlays above the form.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportRequestComment : SupportContentPage
	{
		public SupportRequestComment (string caseNumber) : base("my-intel-request-comment", caseNumber, true)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new ViewModels.SupportRequestCommentVM(caseNumber);
			InitializeComponent ();
            // Each raise draws that child above all earlier ones, so the spinner covers the form
            // and the no-network dialog ends on top.
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(alertWithRetryContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);
        }
    }
}

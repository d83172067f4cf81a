/*
 * Shows one support case by hiding the platform navigation bar, binding a view model built from
 * the case, and then loading the XAML layout.
 */
using PrideRia.Core.ViewModels;
using PrideRia.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportRequestDetails : SupportContentPage
    {
		public SupportRequestDetails(PrideRia.Core.Models.Case supportRequest) : base("my-intel-request-details", supportRequest.CaseNumber, true)
		{
			// The XAML draws its own NavbarControl with a back button, so the platform bar is
			// hidden.
			NavigationPage.SetHasNavigationBar(this, false);
			// The context is set before InitializeComponent, so bindings such as Details already
			// find the view model when the layout loads.
			this.BindingContext = new SupportRequestDetailsVM(supportRequest);
			InitializeComponent();
		}

	}
}

/*
 * Sets up the sign-up confirmation page with its view model, hides the navigation bar, loads the
 * layout and stacks its overlays.
 */
namespace PrideRia.Core.Views {
	using PrideRia.Core.Helpers;
	using PrideRia.Core.Models;
	using PrideRia.Core.ViewModels;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SignUpConfirmation : SupportContentPage {
		
		public SignUpConfirmation(User user, LoginTarget target) : 
				base("sign-up-confirmation", target.ToString(), true) {
			this.BindingContext = new SignUpConfirmationVM(user, target);
			NavigationPage.SetHasNavigationBar(this, false);
			this.InitializeComponent();
			// Runs after InitializeComponent, which assigns these fields; raising the spinner,
			// then the alert, draws both above the content, with the alert on top.
			contentContainer.RaiseChild(spinnerContainer);
			contentContainer.RaiseChild(alertContainer);
		}
	}
}

/*
 * Sets up the sign-up confirmation page with its view model, hides the navigation bar, loads the
 * layout and stacks its overlays.
 */
namespace PrideRia.Core.Views {
	using PrideRia.Core.Helpers;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SignUpConfirmation : global::PrideRia.Core.Views.SupportContentPage {
		
		public SignUpConfirmation(global::PrideRia.Core.Models.User user, global::PrideRia.Core.Helpers.LoginTarget target) : 
				base("sign-up-confirmation", target.ToString(), true) {
			this.BindingContext = new global::PrideRia.Core.ViewModels.SignUpConfirmationVM(user, target);
			global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			this.InitializeComponent();
			// Runs after InitializeComponent, which assigns these fields; raising the spinner,
			// then the alert, draws both above the content, with the alert on top.
			contentContainer.RaiseChild(spinnerContainer);
			contentContainer.RaiseChild(alertContainer);
		}
	}
}

/*
 * Chooses a page key for the base class from the login target, then builds a view model and copies
 * its tab and header settings onto the custom navigation controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Controls;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountRequired : SupportContentPage
    {
        public AccountRequiredVM ViewModel;

		/// <summary>
		/// Only SupportHistory gets the "my-intel" key; every other target falls to the get-support
		/// key.
		/// </summary>
		public AccountRequired(LoginTarget target, SeriesProduct product = null) :
        base((target == LoginTarget.SupportHistory) 
            ? "my-intel-account-required" 
            : "get-support-account-required",
            target.ToString(), true)
		{
            ViewModel = new AccountRequiredVM(target, this, product);
            // Set before InitializeComponent, so XAML bindings find this context as they load.
            BindingContext = ViewModel;
            
			InitializeComponent();

            // Puts the no-network alert on top of the container's other children, so it draws over
            // them.
            contentContainer.RaiseChild(noNetworkAlertContainer);

            // Hides the platform bar so only the custom Navbar below shows.
            NavigationPage.SetHasNavigationBar(this, false);
            PrimaryNav.SelectedTab = ViewModel.PrimaryNavSelected;

            Navbar.PageName = ViewModel.HeaderText;
            Navbar.BackButtonVisible = ViewModel.ShowBackButton;
            Navbar.SettingsButtonVisible = ViewModel.ShowSettingsButton;
            Navbar.SearchButtonVisible = ViewModel.ShowSearchButton;
            Navbar.CloseButtonVisible = ViewModel.ShowCloseButton;
		}
	}
}

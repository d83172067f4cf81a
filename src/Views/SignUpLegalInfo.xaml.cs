/*
 * Builds the sign-up legal-information page by binding it to a view model made from the user and
 * target, hiding the navigation bar, and stacking the overlays above the form.
 */
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpLegalInfo : SupportContentPage
    {
        public SignUpLegalInfo(User user, LoginTarget target) : base("sign-up-legal-info", target.ToString(), true)
        {
            BindingContext = new SignUpLegalInfoVM(user, target);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // This must run after InitializeComponent creates the containers. Each raise moves a
            // child to the top, so the no-network alert ends highest, then the error alert, then
            // the spinner, all above the form.
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);
        }
    }
}

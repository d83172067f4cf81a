/*
 * The first sign-up page (personal information): binds the page to a SignUpVM made for the target,
 * which goes on to SignUpAccountInfo.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUp : SupportContentPage
    {
        public SignUp(LoginTarget target) : base("sign-up", target.ToString(), true)
        {
            BindingContext = new SignUpVM(target);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}

/*
 * Sets up the page: binds a new ProfileVM, builds the compiled XAML, raises the no-network alert
 * and hides the navigation bar.
 */
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : SupportContentPage
    {
        public Profile() : base("settings-profile", null, true)
        {
            BindingContext = new ProfileVM();
            InitializeComponent();

            // Runs after InitializeComponent, which assigns these named elements; this draws the
            // alert above its siblings.
            contentContainer.RaiseChild(noNetworkAlertContainer);

            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}

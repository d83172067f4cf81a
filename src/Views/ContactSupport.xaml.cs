using PrideRia.Core.ViewModels;
using PrideRia.Core.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    /// <summary>
    /// Display the products, grouped by category, that a user can contact support about.
    /// Tapping a product passes its name to the view model's product selected command.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactSupport : SupportContentPage
    {
        public ContactSupportVM ViewModel;

        public ContactSupport(string content) : base("get-support-contact-support", null)
        {
            ViewModel = new ContactSupportVM(content);

            BindingContext = ViewModel;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}

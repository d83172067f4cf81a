namespace PrideRia.Core.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using PrideRia.Core.Controls;
    using PrideRia.Core.Helpers;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceholderPage : SupportContentPage
    {
        public PlaceholderPage(string placeHolderName) : base("placeholder", placeHolderName, true, true, true)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Must come after InitializeComponent, which assigns grid, Navbar and
            // PlaceholderLabel.
            baseGrid = grid;
            hasBottomNav = false;
            Navbar.PageName = placeHolderName;
            // For example, "Billing" shows "Future home of Billing".
            PlaceholderLabel.Text = "Future home of " + placeHolderName;
        }
    }
}

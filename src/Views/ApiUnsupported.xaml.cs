/*
 * Content page loaded from its compiled XAML, shown without a navigation bar and with a background
 * image set after InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApiUnsupported : ContentPage
    {
        public ApiUnsupported()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundImage = "bggradient.png";
        }
    }
}

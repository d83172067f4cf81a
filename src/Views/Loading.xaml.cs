/*
 * Shows a loading page without a navigation bar, over a gradient background image, using fixed
 * base-page arguments.
 */
using PrideRia.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Loading : SupportContentPage
	{
		public Loading() : base("loading", null, true)
		{
			InitializeComponent();

            // Takes effect only when this page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            
			BackgroundImage = "bggradient.png";
		}
	}
}

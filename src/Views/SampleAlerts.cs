/*
 * Loads a page defined in markup and hides the host navigation bar for it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views {
	public partial class SampleAlerts : ContentPage {
		public SampleAlerts() {
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
		}
	}
}

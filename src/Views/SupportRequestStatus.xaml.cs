/*
 * Code-behind for the status-explanation page: the constructor passes fixed values to the base
 * page, hides the platform bar, then builds the XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SupportRequestStatus : SupportContentPage
	{
		public SupportRequestStatus () : 
				base ("my-intel-request-status", null, true)
		{
			
			// The XAML's own top bar supplies the back and close buttons, so the platform bar
			// would duplicate it.
			NavigationPage.SetHasNavigationBar(this, false);
			this.InitializeComponent ();
		}
	}
}

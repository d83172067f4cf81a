/*
 * Shows one product's support details in a web view that never navigates itself. Links starting
 * with http, mailto or tel open on the device, and any other link sends the user to the
 * request-support page.
 */
using PrideRia.Core.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactSupportDetails : SupportContentPage
	{
		public PrideRia.Core.ViewModels.ContactSupportDetailsVM ViewModel;

		public ContactSupportDetails(Core.Models.ContactSupportProductList product) : base("get-support-contact-support-details", product.ProductName, true)
		{
			ViewModel = new PrideRia.Core.ViewModels.ContactSupportDetailsVM(product);
			// Set before InitializeComponent, so the XAML bindings resolve against the view model.
			this.BindingContext = ViewModel;
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			NavigationPage.SetHasBackButton(this, false);
		}

		private void WebView_OnNavigating(object sender, WebNavigatingEventArgs e)
		{
			// Prefix test, so "https" also matches "http".
			if (e.Url.StartsWith("http") || e.Url.StartsWith("mailto") || e.Url.StartsWith("tel"))
			{
				try
				{
					Device.OpenUri(new Uri(e.Url));
				}
				catch (Exception ex)
				{
					HelperMethods.ReportSilentError($"ContactSupportDetails:Failed to open URI {e.Url}", ex);
				}
			}
			else
			{
				var loginRouter = new LoginRouter();
				// Navigation is posted to the main thread because this handler cannot await.
				Device.BeginInvokeOnMainThread(async () => { await loginRouter.GotoRequestSupport(this); });
			}

			// Every navigation is cancelled, even those opened externally, so the page content
			// stays put.
			e.Cancel = true;
		}
	}
}

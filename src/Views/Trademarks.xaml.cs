/*
 * Code-behind that binds a view model's HTML source into a web view and keeps that view from ever
 * leaving the page, handing web, mail and phone links to the device instead.
 */
using System;

using Xamarin.Forms;

using PrideRia.Core.ViewModels;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
	public partial class Trademarks : SupportContentPage
	{
        TrademarksVM _viewModel;

		public Trademarks() : base("settings-trademarks", null)
		{
			_viewModel = new TrademarksVM();
			BindingContext = _viewModel;

			NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // Must follow InitializeComponent, because the named grid is only created there and
            // would still be null before it.
            baseGrid = grid;

            hasBottomNav = false;
		}

        void WebView_OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.StartsWith ("http") || e.Url.StartsWith ("mailto") || e.Url.StartsWith ("tel"))
            {
                try
                {
                    Device.OpenUri (new Uri (e.Url));
                }
                catch(Exception ex)
                {
                    HelperMethods.ReportSilentError("Trademarks.WebView_OnNavigating:Failed to open " + e.Url, ex);
                }
            }
           
            // Set on every path, so all navigation is cancelled, including links with other
            // schemes and links that failed to open.
            e.Cancel = true;
        }

        void WebOnEndNavigating (object sender, WebNavigatedEventArgs e)
        {
			// On Android only, any page that did load is stepped back whenever the view has
			// history.
			if (Device.RuntimePlatform == "Android" && Browser.CanGoBack)
			{
				Browser.GoBack();
			}

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }
	}
}

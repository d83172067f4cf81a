/*
 * Hosts the terms page and intercepts every navigation in its web view: links starting with http,
 * mailto or tel open in the device's apps, and the view itself never navigates away.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfUse : SupportContentPage
    {
        public TermsOfUse() : base("settings-terms-of-use", null, true)
        {
            BindingContext = new TermsOfUseVM();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        private void WebView_OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // check if link contains http(s), mailto or tel so can open it in the right application
            if (e.Url.StartsWith("http") || e.Url.StartsWith("mailto") || e.Url.StartsWith("tel"))
            {
                try
                {
                    Device.OpenUri(new Uri(e.Url));
                }
                catch (Exception ex)
                {
                    // A failed open is only reported, so a bad link doesn't crash the page.
                    HelperMethods.ReportSilentError($"TermsOfUse:Failed to open URI {e.Url}", ex);
                }
            }
            // Every navigation is cancelled, including handed-off ones, so the loaded terms stay
            // shown and other schemes do nothing.
            e.Cancel = true;
        }
    }
}

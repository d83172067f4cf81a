/*
 * Builds the support history page over a fresh SupportHistoryVM and rebuilds both the view model
 * and the XAML whenever a LanguageVM refresh message arrives. After each build, the spinner and
 * the three alert overlays are raised above the request list. A row tap only clears the selection,
 * because the row's own gesture command opens the request.
 */
using PrideRia.Core.ViewModels;
using PrideRia.Core.Models;
using System;
using PrideRia.Core.Helpers;
using PrideRia.Core.Controllers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportHistory : SupportContentPage
    {
        public SupportHistory()
            : base("my-intel-support-history", null, true)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = new SupportHistoryVM();
            InitializeComponent();

            MessagingCenter.Subscribe<LanguageVM>(this, MessageKeys.Refresh.ToString(),
            (sender) =>
            {
                // While signed out, the refresh message is ignored and the page keeps its current
                // view model.
                if (!SalesforceApiController.LoggedIn())
                {
                    return;
                }

                // Re-running InitializeComponent re-creates the views, so the overlays must be
                // raised again afterwards.
                this.BindingContext = new SupportHistoryVM();
                ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                InitializeComponent();
                contentContainer.RaiseChild(spinnerContainer);
                contentContainer.RaiseChild(alertContainer);
                contentContainer.RaiseChild(draftAlertContainer);
                contentContainer.RaiseChild(noNetworkAlertContainer);

            }, null);

            // Each RaiseChild moves its child to the top, so noNetworkAlertContainer, raised last,
            // covers the spinner and the other alerts.
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(draftAlertContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);
        }

        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var list = (ListView)sender;
            // Clearing the selection leaves no highlighted row.
            list.SelectedItem = null;
        }
    }
}

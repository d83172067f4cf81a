/*
 * Shows a summary of one support case, backed by a view model built from that case. The
 * constructor hides the navigation bar, sets the binding context and loads the XAML, then lifts
 * the spinner and alert overlays above the page content.
 */
using PrideRia.Core.Converters;
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views {
    /// <summary>
    /// Support request summary.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportRequestSummary : SupportContentPage {

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportRequestSummary"/> class.
        /// </summary>
        /// <param name="supportRequest">Support request.</param>
        public SupportRequestSummary(Case supportRequest) : base ("my-intel-request-summary", supportRequest.CaseNumber, true) {
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new SupportRequestSummaryVM(supportRequest);
            InitializeComponent();
            // Each RaiseChild moves its container to the top of the stack, so the overlays stack
            // in call order and the no-network alert ends up on top.
            contentContainer.RaiseChild (spinnerContainer);
            contentContainer.RaiseChild (alertContainer);
            contentContainer.RaiseChild (closeAlertContainer);
            contentContainer.RaiseChild (closeConfirmationContainer);
            contentContainer.RaiseChild (loadAlertContainer);
            contentContainer.RaiseChild (noNetworkAlertContainer);
        }

        /// <summary>
        /// Clears the selection after each tap so no row stays highlighted.
        /// </summary>
        void RequestSummaryListView_OnItemTapped(object sender, ItemTappedEventArgs e) {
            ((ListView) sender).SelectedItem = null;
        }
    }
}

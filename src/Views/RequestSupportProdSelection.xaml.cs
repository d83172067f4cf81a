/*
 * Builds the product-choice wizard step, with the view model driving all content, and stacks the
 * spinner and error overlays above the question list.
 */
using Xamarin.Forms;
using PrideRia.Core.ViewModels;

namespace PrideRia.Core.Views
{
	public partial class RequestSupportProdSelection : SupportContentPage
    {
        /// <summary>
        /// How the request was started; every start opens the first step.
        /// </summary>
        public enum RequestSupportInitiation
        {
            Unknown
        }

        public RequestSupportProdSelection(RequestSupportInitiation initiation) : this(1)
        {
        }

		public RequestSupportProdSelection (int step = 1) : base("get-support-request-selection", step.ToString(), true)
		{            
			this.BindingContext = new RequestSupportProdSelectionVM(step);
            InitializeComponent ();

            NavigationPage.SetHasNavigationBar(this, false);

            // Each RaiseChild moves a child to the top of the drawing order, so the spinner,
            // declared before the list, ends up above it, and the no-network alert ends up on top
            // of everything.
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(questionsAlertContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);
		}

        /// <summary>
        /// Clearing the selection stops tapped rows from staying highlighted. Choices are made
        /// through the cells' tap commands instead.
        /// </summary>
        void RadioButtonListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}

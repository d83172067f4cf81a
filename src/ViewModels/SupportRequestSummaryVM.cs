/*
 * Drives the summary screen for one support case: it turns the case into a list of name/value
 * rows, refreshes the case from the API, lets the user close it, and exposes flags the page binds
 * to for a spinner, alerts and a confirmation. The constructor shows rows from the case as it was
 * passed in, then, on the main thread, broadcasts the case and starts LoadSummary. LoadSummary and
 * CloseCase both check the network first, show the spinner around the API call, and turn any
 * exception into an error flag and message. The commands clear those flags and then pop, pop to
 * root or replace the main page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class SupportRequestSummaryVM : ViewModelBase
    {
        #region classProperties

        /// <summary>
        /// Subscribers must listen for this exact string with SupportRequestSummaryVM as the sender
        /// type to receive the Case sent in the constructor.
        /// </summary>
        public static string CaseLoadedMessage = "CaseLoaded";

        /// <summary>
        /// The reference never changes, but the object's contents do: LoadSummary refills it
        /// through the API call, and CloseCase sets its Status, so every ShowSummary call reads the
        /// latest values.
        /// </summary>
        private readonly Case _supportRequest;

        private List<CaseSummaryItem> _supportRequestSummaryList;
        /// <summary>
        /// ShowSummary assigns a new list each time rather than editing this one, so SetField
        /// always sees a different reference and always raises the change the page needs to redraw.
        /// </summary>
        public List<CaseSummaryItem> SupportRequestSummaryList
        {
            get { return _supportRequestSummaryList; }
            set { SetField(ref _supportRequestSummaryList, value); }
        }

        private CaseSummaryItem _selectedNameValue;
        public CaseSummaryItem SelectedNameValue
        {
            get { return _selectedNameValue; }
            // SetField returns false when the item already held is selected again, so that repeat
            // selection does not push the status page a second time; clearing the selection with
            // null never navigates.
            set
            {
                // The status row carries the tooltip: it opens the page that explains the statuses
                if (SetField(ref _selectedNameValue, value) && value != null && value.HasToolTip)
                {
                    // The push is posted to the main thread and not awaited by the setter, so the
                    // setter returns before navigation happens.
                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.Navigation.PushAsync(new SupportRequestStatus()));
                }
            }
        }

        private bool _closeCaseVisible;
        /// <summary>
        /// Recomputed by ShowSummary from the case status, so it turns false as soon as a close
        /// succeeds.
        /// </summary>
        public bool CloseCaseVisible
        {
            get { return _closeCaseVisible; }
            set { SetField(ref _closeCaseVisible, value); }
        }

        private bool _spinnerVisible;
        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        private bool _showLoadErrorMessage;
        /// <summary>
        /// Set when LoadSummary finds no network; RetryLoadCommand and ErrorCancelCommand are the
        /// ways out of this state.
        /// </summary>
        public bool ShowLoadErrorMessage
        {
            get { return _showLoadErrorMessage; }
            set { SetField(ref _showLoadErrorMessage, value); }
        }

        private bool _showNoNetworkErrorMessage;
        /// <summary>
        /// Set only by CloseCase when there is no network, and cleared only by CloseAlert; a load
        /// never clears it.
        /// </summary>
        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }

        private bool _showErrorMessage;
        /// <summary>
        /// Raised with ErrorMessage when the load API call throws; cleared at the start of each
        /// LoadSummary and by CloseAlertAndGoToRootPageCommand.
        /// </summary>
        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value); }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetField(ref _errorMessage, value); }
        }

        private bool _showCloseErrorMessage;
        /// <summary>
        /// Raised with CloseErrorMessage when the close API call throws; CloseAlert clears it
        /// together with the no-network flag.
        /// </summary>
        public bool ShowCloseErrorMessage
        {
            get { return _showCloseErrorMessage; }
            set { SetField(ref _showCloseErrorMessage, value); }
        }

        private string _closeErrorMessage;
        public string CloseErrorMessage
        {
            get { return _closeErrorMessage; }
            set { SetField(ref _closeErrorMessage, value); }
        }

        private bool _showConfirmation;
        /// <summary>
        /// Raised only after a close succeeds; CloseConfirmationAndRedirectCommand clears it.
        /// </summary>
        public bool ShowConfirmation
        {
            get { return _showConfirmation; }
            set { SetField(ref _showConfirmation, value); }
        }

        public ICommand CloseCaseCommand { get; protected set; }
        public ICommand RetryLoadCommand { get; protected set; }
        public ICommand ErrorCancelCommand { get; protected set; }
        public ICommand CloseAlertCommand { get; protected set; }
        public ICommand CloseAlertAndGoToRootPageCommand { get; protected set; }
        public ICommand CloseConfirmationAndRedirectCommand { get; protected set; }
        #endregion

        #region classConstructor

        public SupportRequestSummaryVM(Case supportRequest)
        {
            _supportRequest = supportRequest;

            CloseCaseCommand = new Command(async () => await CloseCase());
            // Retrying re-runs the whole load, which clears both load alerts before it checks the
            // network again.
            RetryLoadCommand = new Command(async () => await LoadSummary());
            // Leaves the page when the user gives up on the no-network load alert, clearing the
            // flag first so the alert is hidden.
            ErrorCancelCommand = new Command(async () =>
            {
                ShowLoadErrorMessage = false;
                await Application.Current.MainPage.Navigation.PopAsync();
            });
            CloseAlertCommand = new Command(CloseAlert);
            // A failed load leaves the whole stack rather than one page: it goes back to the root
            // page.
            CloseAlertAndGoToRootPageCommand = new Command(async () =>
            {
                ShowErrorMessage = false;
                await Application.Current.MainPage.Navigation.PopToRootAsync();
            });
            // Replaces the app's main page with a new navigation stack rooted at the support
            // history, so the earlier pages cannot be reached with back navigation.
            CloseConfirmationAndRedirectCommand = new Command(() =>
            {
                ShowConfirmation = false;
                Application.Current.MainPage = new NavigationPage(new SupportHistory());
            });

            // Rows appear at once from the case data already held, before any network call.
            ShowSummary();

            // The tabs' view model subscribes while the page builds its XAML, after this constructor.
            // GetCaseSummary fills this same case, so the details and activity tabs get the loaded answers.
            Device.BeginInvokeOnMainThread(async () =>
            {
                MessagingCenter.Send(this, CaseLoadedMessage, _supportRequest);
                // Starts only after the message has been sent, so subscribers hold the case object
                // before LoadSummary refills it.
                await LoadSummary();
            });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clears both load alerts first, so a retry that fails again shows only the alert for its
        /// own failure.
        /// </summary>
        private async Task LoadSummary()
        {
            ShowLoadErrorMessage = false;
            ShowErrorMessage = false;

            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowLoadErrorMessage = true;
                // Returns before the spinner is shown, so a no-network load never shows the
                // spinner.
                return;
            }

            SpinnerVisible = true;
            try
            {
                await new SalesforceApiController().GetCaseSummary(_supportRequest.CaseNumber, _supportRequest);
                // Rows are rebuilt only when the call returns without an exception; on failure the
                // rows already shown stay in place.
                ShowSummary();
            }
            catch (Exception ex)
            {
                HelperMethods.ReportSilentError($"SupportRequestSummary:GetCaseSummary failed for {_supportRequest.CaseNumber}", ex);
                ErrorMessage = Global.FailedToLoadData;
                ShowErrorMessage = true;
            }
            // The catch handles every exception, so the spinner is hidden on both success and
            // failure.
            SpinnerVisible = false;
        }

        private void ShowSummary()
        {
            // Five rows in a fixed order. Only the status row has HasToolTip, which is the flag
            // the SelectedNameValue setter checks before it navigates. The product row takes the
            // first product's name, or null when Products is empty.
            SupportRequestSummaryList = new List<CaseSummaryItem>
            {
                new CaseSummaryItem { Name = LocalizationController.ApiTranslations.ICS_CX_Request, Value = _supportRequest.CaseNumber },
                new CaseSummaryItem { Name = Global.SupportRequestStatus, Value = HelperMethods.LocalizeCaseStatus(_supportRequest.Status), HasToolTip = true },
                new CaseSummaryItem { Name = Global.ProductName, Value = _supportRequest.Products.FirstOrDefault()?.Name },
                new CaseSummaryItem { Name = Global.LastUpdated, Value = _supportRequest.RelativeLastModifiedDate },
                new CaseSummaryItem { Name = Global.DescribeYourIssue, Value = _supportRequest.Description, MultiLine = true }
            };
            // For example, after CloseCase sets Status to Closed, this call sets the flag to false
            // and the close button is hidden.
            CloseCaseVisible = _supportRequest.Status != CaseStatus.Closed;
        }

        private async Task CloseCase()
        {
            // Unlike LoadSummary, this path does not reset earlier alert flags; CloseAlert is what
            // clears them.
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                return;
            }

            SpinnerVisible = true;
            try
            {
                await new SalesforceApiController().CloseCase(_supportRequest.CaseNumber);
                // The local status is changed only after the API call returns without an
                // exception, so the rows and the close button update without a second load.
                _supportRequest.Status = CaseStatus.Closed;
                ShowSummary();
                ShowConfirmation = true;
            }
            catch (Exception ex)
            {
                HelperMethods.ReportUserError($"SupportRequestSummary:CloseCase failed for {_supportRequest.CaseNumber}", ex);
                CloseErrorMessage = Global.FailedToCloseRequest;
                ShowCloseErrorMessage = true;
            }
            SpinnerVisible = false;
        }

        /// <summary>
        /// Hides both close-related alerts at once, because either one may be the alert currently
        /// shown.
        /// </summary>
        private void CloseAlert()
        {
            ShowNoNetworkErrorMessage = false;
            ShowCloseErrorMessage = false;
        }
        #endregion
    }
}

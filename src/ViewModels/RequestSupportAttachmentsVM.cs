/*
 * Collects file attachments for a support case, then submits the case and uploads each attachment
 * in order before opening the confirmation page. Submit and Retry both go through RetrySubmit,
 * which uses _retrySubmitCase and _retryIndex to resume where the last attempt stopped: it submits
 * the case until that succeeds, and after that it only re-sends attachments from the one that
 * failed. CanSubmit keeps the submit command's can-execute state and SubmitDisabled in step, and
 * it is turned off while a submit or a file pick is running. The error flags drive alert overlays,
 * and CloseAlert uses _shouldProceed to choose between continuing to the confirmation page and
 * resetting to the support home page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Resources;
using PrideRia.Core.Models;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class RequestSupportAttachmentsVM : ViewModelBase
    {
        /// <summary>
        /// Set true when a file is added, and on delete set to whether any attachments remain.
        /// </summary>
        bool _showAttachments;
        public bool ShowAttachments
        {
            get { return _showAttachments; }
            set { SetField(ref _showAttachments, value); }
        }

        ObservableCollection<Attachment> _attachments;
        public ObservableCollection<Attachment> Attachments
        {
            get { return _attachments; }
            set { SetField(ref _attachments, value); }
        }

        bool _submitDisabled;
        public bool SubmitDisabled
        {
            get { return _submitDisabled; }
            set { SetField(ref _submitDisabled, value); }
        }

        bool _spinnerVisible;
        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        bool _showErrorMessage;
        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value); }
        }

        bool _showNoRetryErrorMessage;
        public bool ShowNoRetryErrorMessage
        {
            get { return _showNoRetryErrorMessage; }
            set { SetField(ref _showNoRetryErrorMessage, value); }
        }

        string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetField(ref _errorMessage, value); }
        }

        string _privacyLink;
        public string PrivacyLink
        {
            get { return _privacyLink; }
            set { SetField(ref _privacyLink, value); }
        }

        bool _showNoNetworkErrorMessage;
        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }

        /// <summary>
        /// The case handed in by the previous step; its Status decides whether submitting updates
        /// it or creates a new one.
        /// </summary>
        private readonly Case _salesforceCase;
        /// <summary>
        /// Stays false until InitializeFileAttachment succeeds, so AttachFileCommand is disabled
        /// until then.
        /// </summary>
        private bool _canAttachFile;

        /// <summary>
        /// Returned by the update or create call, then used for every attachment upload and for the
        /// confirmation page.
        /// </summary>
        private string _caseNumber;

        // Submit and Retry make the case until it is made, then send the attachments left
        private bool _retrySubmitCase = true;
        /// <summary>
        /// Index of the attachment whose upload failed. For example, with three attachments and a
        /// failure at index 1, a retry sends indices 1 and 2 and does not send index 0 again.
        /// </summary>
        private int _retryIndex = 0;
        /// <summary>
        /// Set only when an attachment upload fails. The case already exists at that point, so
        /// closing the alert goes on to the confirmation page instead of returning home.
        /// </summary>
        private bool _shouldProceed = false;

        public ICommand SubmitCommand { get; protected set; }
        public ICommand AttachFileCommand { get; protected set; }
        public ICommand DeleteAttachmentCommand { get; protected set; }
        public ICommand RetrySubmitCommand { get; protected set; }
        public ICommand CloseAlertCommand { get; protected set; }
        public ICommand GoToPrivacyCommand { get; protected set; }
        public ICommand CloseNoNetworkErrorCommand { get; protected set; }
        public ICommand CloseNoRetryAlertCommand { get; protected set; }

        /// <summary>
        /// Backs SubmitCommand's can-execute check; change it only through CanSubmit so the button
        /// state gets refreshed.
        /// </summary>
        private bool _canSubmit = true;

        public RequestSupportAttachmentsVM(Case salesforceCase)
        {
            _salesforceCase = salesforceCase;

            // The attachment setup is queued from a worker thread back onto the main thread, so
            // the constructor returns before it finishes.
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () => { await InitializeFileAttachment(); });
            });

            // Submit uses the same RetrySubmit path as Retry, so a tap after a failed upload
            // resumes the uploads instead of creating the case a second time.
            SubmitCommand = new Command(async () => { await RetrySubmit(); }, () => _canSubmit);
            AttachFileCommand = new Command(AttachFile, () => _canAttachFile);
            DeleteAttachmentCommand = new Command<Attachment>(DeleteAttachment);
            CloseAlertCommand = new Command(async () => { await CloseAlert(); });
            RetrySubmitCommand = new Command(async () => await RetrySubmit());
            GoToPrivacyCommand = new Command(GoToPrivacy);
            CloseNoNetworkErrorCommand = new Command(() => { ShowNoNetworkErrorMessage = false; });
            CloseNoRetryAlertCommand = new Command(() => { ShowNoRetryErrorMessage = false; });

            Attachments = new ObservableCollection<Attachment>();

            GetLocalizedPrivacyLink();
        }

        async Task RetrySubmit()
        {
            // True until the case call succeeds. A failure in SubmitCase keeps it true, and only
            // an attachment failure sets it false.
            if (_retrySubmitCase)
            {
                await SubmitCase();
            }
            else
            {
                await AddAttachment(_retryIndex);
            }
        }

        async Task SubmitCase()
        {
            ShowErrorMessage = false;

            // Returns before CanSubmit(false) and before the spinner is shown, so Submit stays
            // enabled and nothing needs resetting.
            if (!NetworkController.SharedInstance.NetworkConnected){
                ShowNoNetworkErrorMessage = true;
                return;
            }

            try
            {
                CanSubmit(false);
                SpinnerVisible = true;

                var apiController = new SalesforceApiController();
                // A draft case is updated instead of created; both calls return the case number
                // that the uploads need.
                if (_salesforceCase.Status == CaseStatus.Draft)
                    _caseNumber = await apiController.UpdateCase(_salesforceCase);
                else
                    _caseNumber = await apiController.CreateCase(_salesforceCase);
            }
            catch (Exception e)
            {
                // Re-enables Submit and keeps _retrySubmitCase true, so the next attempt submits
                // the case again.
                HelperMethods.ReportUserError("SubmitCase: Failed", e);
                CanSubmit(true);
                _retrySubmitCase = true;
                ErrorMessage = Global.FailedToSubmitCase;
                SpinnerVisible = false;
                ShowErrorMessage = true;
                return;
            }

            // Starts at the first attachment. AddAttachment reports failures through flags instead
            // of throwing, so the spinner is cleared below whether the uploads finished or stopped
            // partway.
            await AddAttachment();

            SpinnerVisible = false;
        }

        /// <summary>
        /// Sends each attachment from startIndex onward as a case comment with no text, in list
        /// order, and stops at the first failure. When every upload succeeds it pushes the
        /// confirmation page.
        /// </summary>
        async Task AddAttachment(int startIndex = 0)
        {
            ShowErrorMessage = false;
            var apiController = new SalesforceApiController();
            // With an empty list the loop does nothing and the code goes straight to confirmation.
            for (var i = startIndex; i < Attachments.Count; i++)
            {
                try
                {
                    await apiController.AddCaseComment(_caseNumber, null, Attachments[i].Buffer, Attachments[i].FileType, Attachments[i].FileTitle);
                }
                catch (Exception e)
                {
                    HelperMethods.ReportUserError("AddAttachment:Failed", e);
                    HelperMethods.DebugLog($"AddAttachment failed for {Attachments[i].FileTitle}.{Attachments[i].FileType}");
                    CanSubmit(true);
                    // Records where to resume, so the next RetrySubmit skips the case call and
                    // restarts at index i.
                    _retrySubmitCase = false;
                    _retryIndex = i;
                    _shouldProceed = true;
                    ErrorMessage = Global.FailedToAddAttachment;
                    ShowErrorMessage = true;
                    return;
                }
            }

            // Reached only when every remaining upload succeeded.
            await Application.Current.MainPage.Navigation.PushAsync(new Views.RequestSupportConfirmation(_caseNumber));
        }

        void AttachFile()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Submit is disabled while the picker is open, so a submit cannot start partway
                // through a pick. It is re-enabled at the end whatever the outcome.
                CanSubmit(false);

                var wrapper = await AttachmentHelpers.AttachFile();

                if (wrapper.Success)
                {
                    Attachments.Add(wrapper.Attachment);
                    ShowAttachments = true;
                }
                else
                {
                    // A failed pick that carries no message shows no alert.
                    if (wrapper.ErrorMessage != null)
                    {
                        ErrorMessage = wrapper.ErrorMessage;
                        ShowNoRetryErrorMessage = true;
                    }
                }
                CanSubmit(true);
            });
        }

        void DeleteAttachment(Attachment attachment)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Attachments.Remove(attachment);
                // Hides the attachment list once the last item is removed.
                ShowAttachments = Attachments.Any();
            });
        }

        async Task InitializeFileAttachment()
        {
            // On success it enables AttachFileCommand by setting the flag and re-querying
            // can-execute. On failure it shows a no-retry alert and attaching stays disabled.
            if (await AttachmentHelpers.InitializeFileAttachment())
            {
                _canAttachFile = true;
                ((Command)AttachFileCommand).ChangeCanExecute();
            }
            else
            {
                ErrorMessage = Global.CannotAttachFiles;
                ShowNoRetryErrorMessage = true;
            }
        }

        /// <summary>
        /// Sets the flag, the bound SubmitDisabled and the command's can-execute state together, so
        /// the three cannot drift apart.
        /// </summary>
        void CanSubmit(bool allowSubmit)
        {
            _canSubmit = allowSubmit;
            SubmitDisabled = !allowSubmit;
            ((Command) SubmitCommand).ChangeCanExecute();
        }

        async Task CloseAlert()
        {
            // _shouldProceed is true only after an attachment failure. A case failure therefore
            // leads back to the support home page.
            if (_shouldProceed)
            {
                await CloseAlertAndProceed();
            }
            else
            {
                CloseAlertAndRedirect();
            }
        }

        async Task CloseAlertAndProceed()
        {
            ShowErrorMessage = false;

            await Application.Current.MainPage.Navigation.PushAsync(new Views.RequestSupportConfirmation(_caseNumber));
        }

        void CloseAlertAndRedirect()
        {
            ShowErrorMessage = false;

            // Replaces the whole main page, which discards the current navigation stack.
            Application.Current.MainPage = new NavigationPage(new Views.GetSupportHome());
        }

        /// <summary>
        /// English uses the fixed default link. Other languages build the link from the host name
        /// and language component returned by LanguageToUrlComponents.
        /// </summary>
        void GetLocalizedPrivacyLink()
        {
            HelperMethods.LanguageToUrlComponents(out string hostName, out string langComm);

            var defaultPrivacyLink = "https://www.chipvendor.example/privacy";
            var localPrivacyLink = $"{hostName}/content/www/{langComm}/privacy/vendor-privacy-notice.html";

            if (SettingsController.GetSupportedLanguageCode() == "en")
            {
                PrivacyLink = defaultPrivacyLink;
            }
            else
            {
                PrivacyLink = localPrivacyLink;
            }
        }

        void GoToPrivacy()
        {
            // Opens whichever link GetLocalizedPrivacyLink chose in the constructor.
            Device.OpenUri(new Uri(PrivacyLink));
        }
    }
}

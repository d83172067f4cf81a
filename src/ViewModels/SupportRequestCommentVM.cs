/*
 * Drives a screen that adds a comment, optionally with file attachments, to the support case whose
 * number is passed in. The constructor queues attachment setup on the main thread and wires
 * commands whose enabled state comes from the _canPost, _canCancel and _canAttachFile flags,
 * refreshed through ChangeCanExecute. Posting sends text alone in one AddCaseComment call, or
 * makes one call per attachment with the text only on the first. A failure partway through records
 * its index in _startIndex so RetryPostCommand resumes there. On success it broadcasts
 * CommentAddedMessage through MessagingCenter and pops the page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Helpers;
using PrideRia.Core.Resources;
using PrideRia.Core.Controllers;
using PrideRia.Core.Models;
using Xamarin.Forms;
// ReSharper disable All

namespace PrideRia.Core.ViewModels
{
    public class SupportRequestCommentVM : ViewModelBase
    {
        private string _comment;
        private bool _showAttachments;
        private System.Collections.ObjectModel.ObservableCollection<Attachment> _attachments;
        private bool _spinnerVisible;
        private bool _showErrorMessage;
        private string _errorMessage;
        private bool _showNoNetworkErrorMessage;
        private bool _showRetryErrorMessage;

        /// <summary>
        /// Set once in the constructor and used in every AddCaseComment call and error report.
        /// </summary>
        private readonly string _caseNumber;
        private bool _canCancel = true;
        private bool _canPost;
        private bool _canAttachFile;
        /// <summary>
        /// Index of the first attachment not yet uploaded; Post starts its loop here, so a retry
        /// skips files already sent. Example: with three attachments, if the call for index 1
        /// throws, _startIndex becomes 1 and the retry uploads only indexes 1 and 2.
        /// </summary>
        private int _startIndex;
        /// <summary>
        /// Key sent through MessagingCenter with this view model as sender, after a successful post
        /// and when an alert is cancelled.
        /// </summary>
        public static string CommentAddedMessage = "CommentAdded";

        public string Comment
        {
            get { return _comment; }
            set
            {
                // Post enablement is recomputed only when SetField reports a change, and on the
                // main thread because ChangeCanExecute raises events the UI handles.
                if (SetField(ref _comment, value, "Comment"))
                {
                    Device.BeginInvokeOnMainThread(() => { CanPost(); });
                }
            }
        }

        public bool ShowAttachments
        {
            get { return _showAttachments; }
            set { SetField(ref _showAttachments, value, "ShowAttachments"); }
        }

        public System.Collections.ObjectModel.ObservableCollection<Attachment> Attachments
        {
            get { return _attachments; }
            set { SetField(ref _attachments, value, "Attachments"); }
        }

        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value, "SpinnerVisible"); }
        }

        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value, "ShowErrorMessage"); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetField(ref _errorMessage, value, "ErrorMessage"); }
        }

        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value, "ShowNoNetworkErrorMessage"); }
        }

        public bool ShowRetryErrorMessage
        {
            get { return _showRetryErrorMessage; }
            set { SetField(ref _showRetryErrorMessage, value, "ShowRetryErrorMessage"); }
        }

        public ICommand PostCommand { get; protected set; }
        public ICommand CancelCommand { get; protected set; }
        public ICommand RetryPostCommand { get; protected set; }
        public ICommand ErrorCancelCommand { get; protected set; }
        public ICommand AttachFileCommand { get; protected set; }
        public ICommand DeleteAttachmentCommand { get; protected set; }
        public ICommand CloseAlertCommand { get; protected set; }
        public ICommand CancelAlertCommand { get; protected set; }

        public SupportRequestCommentVM(string caseNumber)
        {
            _caseNumber = caseNumber;

            // Setup is queued, not awaited, so the constructor doesn't wait for it;
            // AttachFileCommand stays disabled until InitializeFileAttachment succeeds.
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () => { await InitializeFileAttachment(); });
            });

            // Starts disabled, because _canPost is false until a comment or attachment exists.
            PostCommand = new Command(async () => await Post(), () => { return _canPost; });
            CancelCommand = new Command(async () => await Application.Current.MainPage.Navigation.PopAsync(), () => { return _canCancel; });
            ErrorCancelCommand = new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());
            // No can-execute check, so a retry still works while PostCommand stays disabled after
            // a partial upload.
            RetryPostCommand = new Command(async () => await Post());
            AttachFileCommand = new Command(AttachFile, () => { return _canAttachFile; });
            DeleteAttachmentCommand = new Command<Attachment>(DeleteAttachment);
            CloseAlertCommand = new Command(CloseAlert);
            CancelAlertCommand = new Command(async () => await CancelAlert());

            Attachments = new System.Collections.ObjectModel.ObservableCollection<Attachment>();

            _startIndex = 0;
        }

        private async Task Post()
        {
            // Returns before any flag changes, so Post and Cancel stay enabled and the user can
            // try again.
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                SpinnerVisible = false;
                return;
            }

            ShowRetryErrorMessage = false;
            // Both are disabled during the upload, so the comment can't be posted twice and the
            // page can't be popped mid-upload.
            CanPost(false);
            CanCancel(false);

            SpinnerVisible = true;

            var sfApi = new SalesforceApiController();
            if (Attachments.Any())
            {
                for (int i = _startIndex; i < Attachments.Count; i++)
                {
                    try
                    {
                        // Only index 0 carries the comment text, so the text isn't repeated with
                        // every file. A retry starting after index 0 sends no text.
                        await sfApi.AddCaseComment(_caseNumber, i == 0 ? _comment : null,
                            Attachments[i].Buffer, Attachments[i].FileType, Attachments[i].FileTitle);
                    }
                    catch (Exception ex)
                    {
						HelperMethods.ReportUserError(String.Format("Comment:AddCaseComment({0}) {1} failed", _caseNumber, i), ex);
                        SpinnerVisible = false;
                        _startIndex = i;
                        // If index 0 failed, nothing reached the case, so the generic error is
                        // shown and Post and Cancel are re-enabled. Otherwise some files are
                        // already uploaded, so only the retry alert appears and both stay
                        // disabled, leaving RetryPostCommand and ErrorCancelCommand.
                        if (_startIndex > 0)
                        {
                            ShowRetryErrorMessage = true;
                        }
                        else
                        {
                            ErrorMessage = Global.FailedToAddComment;
                            ShowErrorMessage = true;
                            CanPost(true);
                            CanCancel(true);
                        }
                        return;
                    }
                }
            }
            else
            {
                try
                {
                    // With no attachments, a single call carries only the text.
                    await sfApi.AddCaseComment(_caseNumber, _comment, null, null, null);
                }
                catch (Exception ex)
                {
					HelperMethods.ReportUserError(String.Format("Comment:AddCaseComment({0}) failed", _caseNumber), ex);
                    SpinnerVisible = false;
                    ErrorMessage = Global.FailedToAddComment;
                    ShowErrorMessage = true;
                    CanPost(true);
                    CanCancel(true);
                    return;
                }
            }

            // Listeners are notified before the page is popped.
            MessagingCenter.Send(this, CommentAddedMessage);
            SpinnerVisible = false;
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async Task InitializeFileAttachment()
        {
            var success = await AttachmentHelpers.InitializeFileAttachment();
            
            if (success)
            {
                // Attaching is enabled only once the helper reports success; on failure the
                // command stays disabled and an error is shown.
                _canAttachFile = true;
                ((Command)AttachFileCommand).ChangeCanExecute();
            }
            else
            {
                ErrorMessage = Global.CannotAttachFiles;
                ShowErrorMessage = true;
            }
        }

        private void AttachFile()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Post is disabled while the picker runs and recomputed afterwards, whatever the
                // outcome. A result with neither success nor an error message changes only the
                // post state.
                CanPost(false);
                var wrapper = await AttachmentHelpers.AttachFile();
                if (wrapper.Success)
                {
                    Attachments.Add(wrapper.Attachment);
                    ShowAttachments = true;
                }
                else if (wrapper.ErrorMessage != null)
                {
                    ErrorMessage = wrapper.ErrorMessage;
                    ShowErrorMessage = true;
                }

                CanPost();
            });
        }

        private void DeleteAttachment(Attachment attachment)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Attachments.Remove(attachment);
                CanPost();
                // Hides the attachment list once the last file is removed.
                ShowAttachments = Attachments.Any();
            });
        }

        /// <summary>
        /// An explicit value overrides the flag. Null recomputes it: enabled when the comment is
        /// non-empty or any attachment exists, e.g. an empty comment with one attachment gives
        /// true.
        /// </summary>
        private void CanPost(bool? allowPost = null)
        {
            if (allowPost.HasValue)
            {
                _canPost = allowPost.Value;
            }
            else
            {
                // Whitespace-only text counts as non-empty here.
                _canPost = !string.IsNullOrEmpty(_comment) || Attachments.Any();
            }

            ((Command) PostCommand).ChangeCanExecute();
        }

        private void CanCancel(bool allowCancel)
        {
            _canCancel = allowCancel;
            ((Command) CancelCommand).ChangeCanExecute();
        }

        /// <summary>
        /// Hides the generic and no-network alerts; the retry alert is left as it is.
        /// </summary>
        private void CloseAlert()
        {
            ShowErrorMessage = false;
            ShowNoNetworkErrorMessage = false;
         
        }

        /// <summary>
        /// Sends the same message as a successful post before leaving, so listeners hear of it even
        /// when the user abandons the alert.
        /// </summary>
        private async Task CancelAlert()
        {
            MessagingCenter.Send(this, CommentAddedMessage);
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}

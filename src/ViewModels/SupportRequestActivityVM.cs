/*
 * Shows a support case's activity as a timeline of comments and their attachments. The timeline
 * loads once on construction and again whenever the comment page sends CommentAddedMessage.
 * Through MessagingCenter it waits for MainTabsControlVM to report the "SUPPORTREQUESTACTIVITY"
 * screen, then sends the case once under CaseLoadedMessage. Attachments are downloaded on first
 * use and stored by FileHelper, then opened with the platform's IOpenFile service. The download
 * result is recorded on the attachment and shown by replacing its row.
 */
using System;
using System.Collections.ObjectModel;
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
    public class SupportRequestActivityVM : ViewModelBase
    {
        #region classProperties

        /// <summary>
        /// Receivers listen with this view model as sender and the Case as argument.
        /// </summary>
        public static string CaseLoadedMessage = "CaseLoaded";

        public Case SupportRequest { get; }

        public string UserSubmittedThisRequest { get; }

        private ObservableCollection<CaseTimelineItem> _timeline;
        public ObservableCollection<CaseTimelineItem> Timeline
        {
            get { return _timeline; }
            set { SetField(ref _timeline, value); }
        }

        private bool _spinnerVisible;
        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        private bool _showErrorMessage;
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

        private bool _showNoNetworkErrorMessage;
        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }

        private bool _showDownloadErrorMessage;
        public bool ShowDownloadErrorMessage
        {
            get { return _showDownloadErrorMessage; }
            set { SetField(ref _showDownloadErrorMessage, value); }
        }

        private string _downloadErrorMessage;
        public string DownloadErrorMessage
        {
            get { return _downloadErrorMessage; }
            set { SetField(ref _downloadErrorMessage, value); }
        }

        public ICommand DownloadAndViewAttachmentCommand { get; protected set; }
        public ICommand AddCommentsAttachmentsCommand { get; protected set; }
        public ICommand RetryLoadCommand { get; protected set; }
        public ICommand ErrorCancelCommand { get; protected set; }
        public ICommand CloseAlertCommand { get; protected set; }
        #endregion

        #region classConstructor

        public SupportRequestActivityVM(Case supportRequest)
        {
            SupportRequest = supportRequest;
            // Fills the "{user}" placeholder with the creator, or the contact name when CreatedBy
            // is null. If both are null, Replace removes the placeholder.
            UserSubmittedThisRequest = Global.UserSubmittedThisRequest.Replace("{user}", supportRequest.CreatedBy ?? supportRequest.ContactName);
            Timeline = new ObservableCollection<CaseTimelineItem>();

            DownloadAndViewAttachmentCommand = new Command<CaseTimelineItem>(async (x) => await DownloadAndViewAttachment(x));
            // The comment page receives only the case number and reports back through
            // CommentAddedMessage.
            AddCommentsAttachmentsCommand = new Command(async () =>
                await Application.Current.MainPage.Navigation.PushAsync(new SupportRequestComment(SupportRequest.CaseNumber)));
            RetryLoadCommand = new Command(async () => await LoadTimeline());
            // Leaving the page is the alternative to retrying a failed load.
            ErrorCancelCommand = new Command(async () =>
            {
                ShowErrorMessage = false;
                await Application.Current.MainPage.Navigation.PopAsync();
            });
            // Closes the network and download alerts only. The load alert has its own retry and
            // cancel buttons.
            CloseAlertCommand = new Command(() =>
            {
                ShowNoNetworkErrorMessage = false;
                ShowDownloadErrorMessage = false;
            });

            // The handler runs on the main thread. Messages for other screens are ignored and keep
            // the subscription. The matching screen unsubscribes before sending, so
            // CaseLoadedMessage goes out once for this instance.
            MessagingCenter.Subscribe<MainTabsControlVM, string>(this, MainTabsControlVM.ViewModelLoaded, (sender, screen) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (screen == "SUPPORTREQUESTACTIVITY")
                    {
                        MessagingCenter.Unsubscribe<MainTabsControlVM, string>(this, MainTabsControlVM.ViewModelLoaded);
                        MessagingCenter.Send(this, CaseLoadedMessage, supportRequest);
                    }
                });
            });

            // The comment page sends this before it goes back here
            MessagingCenter.Subscribe<SupportRequestCommentVM>(this, SupportRequestCommentVM.CommentAddedMessage, async (sender) => await LoadTimeline());

            // Posted so the first load starts after the constructor has returned.
            Device.BeginInvokeOnMainThread(async () => await LoadTimeline());
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clears the load alert and checks the network before showing the spinner, so the
        /// no-network path never shows it. On success the rows are rebuilt from
        /// SupportRequest.TimeLine after GetCaseTimeline completes.
        /// </summary>
        private async Task LoadTimeline()
        {
            ShowErrorMessage = false;

            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ErrorMessage = Global.NoNetworkConnection;
                ShowErrorMessage = true;
                return;
            }

            SpinnerVisible = true;
            try
            {
                await new SalesforceApiController().GetCaseTimeline(SupportRequest);

                // A row for each comment, then one for each of its files
                var timeline = new ObservableCollection<CaseTimelineItem>();
                // For example, a comment with two files gives three rows: the comment, then each
                // file, in that order.
                foreach (var comment in SupportRequest.TimeLine)
                {
                    timeline.Add(new CaseTimelineItem { Comment = comment, IsComment = true });
                    foreach (var attachment in comment.Attachments)
                    {
                        timeline.Add(new CaseTimelineItem { Comment = comment, Attachment = attachment, IsAttachment = true });
                    }
                }
                // The whole collection is replaced, so the list is notified once through the
                // property change.
                Timeline = timeline;
            }
            catch (Exception ex)
            {
                // The earlier timeline stays on failure. The report is silent, and the alert's
                // retry runs this method again.
                HelperMethods.ReportSilentError($"SupportRequestActivity:GetCaseTimeline failed for {SupportRequest.CaseNumber}", ex);
                ErrorMessage = Global.FailedToLoadData;
                ShowErrorMessage = true;
            }
            SpinnerVisible = false;
        }

        private async Task DownloadAndViewAttachment(CaseTimelineItem item)
        {
            // Comment rows have no attachment, so tapping one does nothing.
            if (item?.Attachment == null)
                return;

            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                return;
            }

            var attachment = item.Attachment;
            string path;
            SpinnerVisible = true;
            try
            {
                // Files already downloaded open from the phone's storage
                var fileHelper = new FileHelper();
                // Looked up by case number, attachment ID and file name; null means no stored
                // copy, so the file is fetched and saved.
                path = await fileHelper.CaseAttachmentExists(SupportRequest.CaseNumber, attachment.AttachmentId, attachment.FullFileName);
                if (path == null)
                {
                    byte[] content = await new SalesforceApiController().DownloadFile(attachment.DownloadLink.AbsoluteUri);
                    path = await fileHelper.SaveCaseAttachment(SupportRequest.CaseNumber, attachment.AttachmentId, attachment.FullFileName, content);
                }
            }
            catch (Exception ex)
            {
                HelperMethods.ReportUserError($"SupportRequestActivity:Download of {attachment.FullFileName} failed for {SupportRequest.CaseNumber}", ex);
                // The spinner is hidden here because this path returns before the shared lines
                // below.
                SetDownloadFailed(item, true);
                SpinnerVisible = false;
                return;
            }

            // A success clears a failed mark left from an earlier attempt.
            SetDownloadFailed(item, false);
            SpinnerVisible = false;

            // The spinner is already off before the file opens. If the system can't open it, the
            // download alert shows instead.
            if (!DependencyService.Get<IOpenFile>().SystemOpen(path, attachment.FullFileName))
            {
                DownloadErrorMessage = Global.FailedToLoadData;
                ShowDownloadErrorMessage = true;
            }
        }

        /// <summary>
        /// The attachment is a plain model, so its row is replaced for the list to show the change.
        /// </summary>
        private void SetDownloadFailed(CaseTimelineItem item, bool failed)
        {
            // Nothing happens when the flag already has this value or the row is not in Timeline.
            // Otherwise, assigning by index swaps in a new row with the same comment and
            // attachment, which makes the list redraw it.
            int index = Timeline.IndexOf(item);
            if (item.Attachment.DownloadFailed == failed || index < 0)
                return;

            item.Attachment.DownloadFailed = failed;
            Timeline[index] = new CaseTimelineItem { Comment = item.Comment, Attachment = item.Attachment, IsAttachment = true };
        }
        #endregion
    }
}

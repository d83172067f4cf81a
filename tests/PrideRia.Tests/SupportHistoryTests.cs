using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Resources;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Views;
using StandIn;
using Xunit;

namespace PrideRia.Tests
{
    /// <summary>Support history and the case pages (J17, J18), opened as the support-history tab does.</summary>
    public class SupportHistoryTests : PhoneTest
    {
        [Fact]
        public void HistoryGroupsTheServersCasesByStatus()
        {
            OpenHistory(("10001", "New"), ("10002", "Open"), ("10003", "Draft"), ("10004", "Closed"));

            var groups = ((SupportHistoryVM)Phone.CurrentPage.BindingContext).Requests;
            Assert.Equal(new[] { CaseStatus.Open, CaseStatus.Draft, CaseStatus.Closed }, groups.Select(g => g.Status));
            Assert.Equal(new[] { Global.OpenRequests.Replace("{count}", "2"), Global.OneDraftRequest, Global.OneClosedRequest }, groups.Select(g => g.HeaderText));
            Assert.Equal(new[] { "10001", "10002" }, groups[0].Select(c => c.CaseNumber));

            // Drafts start collapsed; their header opens them
            Phone.Tap(Number(Global.OneDraftRequest));
            Assert.Equal("10003", groups[1].Single().CaseNumber);
        }

        [Fact]
        public void DraftResumesInTheWizard()
        {
            OpenHistory(("10003", "Draft"));

            Phone.Tap(Number(Global.OneDraftRequest));
            Phone.Tap(Number("10003"));

            Assert.StartsWith("RequestSupport", Phone.CurrentPage.GetType().Name);
        }

        [Fact]
        public void SummaryDetailsAndStatusShowTheCase()
        {
            OpenHistory(("10002", "Open"));
            ServerStore.Change(s => s.Cases[0].TSDetails = new List<DetailRecord>
            {
                new DetailRecord { QuestionNumber = "Q1", Question = "Does it start?", DetailNumber = "D1", AnswerNumber = "A2", Answer = "No" }
            });

            Phone.Tap(Number("10002"));
            var screen = Phone.Screen();
            Assert.Contains("About 10002", screen);
            Assert.Contains("Auklet A3-310 Processor", screen);

            Phone.Tap(Number(Global.Details));
            Assert.IsType<Xamarin.Forms.NavigationPage>(Phone.Invoke(() => Phone.App.MainPage));
            Assert.IsType<SupportRequestDetails>(Phone.CurrentPage);
            Assert.Contains("Does it start? / No", Phone.Screen());

            Phone.Tap(Number(Global.Summary));
            Phone.Tap(Number("row: " + Global.SupportRequestStatus));
            Assert.IsType<SupportRequestStatus>(Phone.CurrentPage);
        }

        [Fact]
        public void ActivityShowsTheTimelineANewCommentWithAFileAndDownloadsAnAttachment()
        {
            OpenHistory(("10002", "Open"));
            ServerStore.Change(s => s.Cases[0].Comments = new List<CommentRecord>
            {
                new CommentRecord
                {
                    ByAgent = true, FirstName = "Ann", Name = "Ann Lee", Email = "ann@support.example", Body = "Please send a log",
                    Created = DateTime.UtcNow.AddHours(-1),
                    Attachments = { new AttachmentRecord { Id = "068000000000901", FileType = "txt", FileName = "steps.txt", Data = Convert.ToBase64String(Encoding.UTF8.GetBytes("step 1")) } }
                }
            });

            Phone.Tap(Number("10002"));
            Assert.IsType<SupportRequestSummary>(Phone.CurrentPage);
            Phone.Tap(Number(Global.Activity));
            Assert.IsType<SupportRequestActivity>(Phone.CurrentPage);
            Assert.Contains("Please send a log", Phone.Screen());

            Phone.Tap(Number("steps.txt"));
            string opened = Phone.OpenedFiles.Single();
            Assert.StartsWith(DataDir, opened);
            Assert.Equal("step 1", File.ReadAllText(opened));

            Phone.Tap(Number(Global.AddCommentsOrAttachments));
            Assert.IsType<SupportRequestComment>(Phone.CurrentPage);
            var comment = (SupportRequestCommentVM)Phone.CurrentPage.BindingContext;
            WaitFor(() => Phone.Invoke(() => comment.AttachFileCommand.CanExecute(null)));
            Phone.Type(Number("Editor"), "Here is the log");
            string log = Path.Combine(DataDir, "log.txt");
            File.WriteAllText(log, "log line");
            Phone.Answers.Enqueue(log);
            Phone.Tap(Number(Global.AttachPhotoFile));
            Phone.Tap(Number(Global.Post));

            Assert.IsType<SupportRequestActivity>(Phone.CurrentPage);
            var screen = Phone.Screen();
            Assert.Contains("Here is the log", screen);
            Assert.Contains("log.txt", screen);
        }

        [Fact]
        public void ClosingACaseMovesItToTheClosedGroup()
        {
            OpenHistory(("10002", "Open"));

            Phone.Tap(Number("10002"));
            Phone.Tap(Number(Global.CancelCloseRequest));
            Assert.Contains(Global.SupportRequestClosed, Phone.Screen());
            Phone.Tap(Number(Global.Close));

            Assert.Equal("Closed", ServerStore.Read(s => s.Cases[0].Status));
            var groups = ((SupportHistoryVM)Phone.CurrentPage.BindingContext).Requests;
            Assert.Equal(new[] { Global.NoOpenRequests, Global.NoDrafts, Global.OneClosedRequest }, groups.Select(g => g.HeaderText));
        }

        /// <summary>
        /// Signs the server's user in with fresh tokens, gives them these cases, and opens the history
        /// the way the support-history tab does.
        /// </summary>
        private void OpenHistory(params (string Number, string Status)[] cases)
        {
            StartPhone(withServer: true);
            ServerStore.Change(s =>
            {
                foreach (var (number, status) in cases)
                {
                    s.Cases.Add(new CaseRecord
                    {
                        CaseNumber = number, Subject = "Subject " + number, Status = status, CaseType = "Technical",
                        ContactName = ServerStore.UserName, ContactEmail = ServerStore.UserEmail, ProductName = "Auklet A3-310 Processor",
                        Description = "About " + number, Created = DateTime.UtcNow.AddDays(-2), Modified = DateTime.UtcNow.AddMinutes(-int.Parse(number))
                    });
                }
                return 0;
            });
            var tokens = ServerStore.SignIn(ServerStore.UserEmail);
            SalesforceApiController.AccessCode = tokens.Access;
            SalesforceApiController.RefreshCode = tokens.Refresh;
            SalesforceApiController.AccessCodeExpiration = DateTime.UtcNow.AddHours(1);
            Phone.Launch();
            Phone.Invoke(() => new SalesforceApiController().GetUser()).GetAwaiter().GetResult();

            Phone.Invoke(() => new LoginRouter().GotoSupportHistory(null));
            Phone.WaitIdle();
            Assert.IsType<SupportHistory>(Phone.CurrentPage);
        }

        /// <summary>The number of the first element on the screen that shows the text; a list row only when the text starts with "row: ".</summary>
        private int Number(string text)
        {
            string line = Phone.Screen().Split('\n').Select(l => l.Trim())
                .FirstOrDefault(l => l.StartsWith("[") && l.Contains(text) && (text.StartsWith("row: ") || !l.Contains("] row: ")));
            Assert.True(line != null, $"'{text}' is not on the screen:\n{Phone.Screen()}");
            return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
        }
    }
}

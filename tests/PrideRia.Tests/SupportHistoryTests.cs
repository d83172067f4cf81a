/*
 * Drives the support-history pages end to end on a simulated phone backed by a test server
 * (ServerStore). OpenHistory seeds cases on the server, signs the user in by setting tokens
 * directly, and opens the history the way its tab does. The tests then find elements by their
 * screen number through Number and tap them. ServerStore.Change edits server data between taps,
 * for example to make a post fail. Each test checks the page, the screen text and the server
 * state, and ends with no recorded errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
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
            // A status the app does not know is listed with the open ones
            OpenHistory(("10001", "New"), ("10002", "Open"), ("10003", "Draft"), ("10004", "Closed"), ("10005", "Escalated"));

            var groups = ((SupportHistoryVM)Phone.CurrentPage.BindingContext).Requests;
            // Escalated joins New and Open in the open group, which is why the open header reads a
            // count of 3.
            Assert.Equal(new[] { CaseStatus.Open, CaseStatus.Draft, CaseStatus.Closed }, groups.Select(g => g.Status));
            Assert.Equal(new[] { Global.OpenRequests.Replace("{count}", "3"), Global.OneDraftRequest, Global.OneClosedRequest }, groups.Select(g => g.HeaderText));
            // OpenHistory sets Modified to now minus the case number in minutes, so this order is
            // also newest-first.
            Assert.Equal(new[] { "10001", "10002", "10005" }, groups[0].Select(c => c.CaseNumber));

            // Drafts start collapsed and their header opens them; the open group's header closes it
            Phone.Tap(Number(Global.OneDraftRequest));
            // The draft group held nothing while collapsed; after its header tap it holds its one
            // case.
            Assert.Equal("10003", groups[1].Single().CaseNumber);
            Phone.Tap(Number(Global.OpenRequests.Replace("{count}", "3")));
            // The group object stays in the list, but collapsing it empties its items.
            Assert.Empty(groups[0]);
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void DraftResumesInTheWizard()
        {
            // A key mapped to null makes OpenHistory give this case no product name.
            _products["10004"] = null;
            _products["10005"] = "Unlisted Board";
            OpenHistory(("10003", "Draft"), ("10004", "Draft"), ("10005", "Draft"));
            // Drafts start collapsed, so their group is opened before any draft can be tapped.
            Phone.Tap(Number(Global.DraftRequests.Replace("{count}", "3")));

            // A draft whose product the product search no longer finds stays in the history with a message
            Phone.Tap(Number("10005"));
            Assert.Contains(Global.CantFindProduct, Phone.Screen());
            Phone.Tap(Number(Global.Close));

            // A draft saved before a product was chosen opens its summary
            Phone.Tap(Number("10004"));
            Assert.IsType<SupportRequestSummary>(Phone.CurrentPage);
            Phone.Back();

            Phone.Tap(Number("10003"));
            // Only the name prefix is checked, so whichever wizard page the draft resumes on
            // passes.
            Assert.StartsWith("RequestSupport", Phone.CurrentPage.GetType().Name);
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void SummaryDetailsAndStatusShowTheCase()
        {
            OpenHistory(("10002", "Open"));
            // Gives the case one troubleshooting question and answer, which the details page shows
            // as "question / answer".
            ServerStore.Change(s => s.Cases[0].TSDetails = new List<DetailRecord>
            {
                new DetailRecord { QuestionNumber = "Q1", Question = "Does it start?", DetailNumber = "D1", AnswerNumber = "A2", Answer = "No" }
            });

            Phone.Tap(Number("10002"));
            var screen = Phone.Screen();
            // The description and product name come from the values OpenHistory gives every case.
            Assert.Contains("About 10002", screen);
            Assert.Contains("Auklet A3-310 Processor", screen);

            Phone.Tap(Number(Global.Details));
            Assert.IsType<Xamarin.Forms.NavigationPage>(Phone.Invoke(() => Phone.App.MainPage));
            Assert.IsType<SupportRequestDetails>(Phone.CurrentPage);
            Assert.Contains("Does it start? / No", Phone.Screen());

            Phone.Tap(Number(Global.Summary));
            // The "row: " prefix makes Number pick the list row rather than another element
            // showing the same text.
            Phone.Tap(Number("row: " + Global.SupportRequestStatus));
            Assert.IsType<SupportRequestStatus>(Phone.CurrentPage);
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void ReloadingASummaryKeepsTheProductsIds()
        {
            OpenHistory(("10002", "Open"));
            var request = new Case { CaseNumber = "10002" };
            request.Products.Add(new SalesforceProduct { Name = "Auklet", NodeId = "N-1", EpmId = "70001" });

            // The call runs on the phone's UI thread, and the test blocks until it finishes. The
            // local case starts with only a short product name and two ids, so the test checks
            // that the server's name replaces the name while both ids survive.
            Phone.Invoke(() => new SalesforceApiController().GetCaseSummary("10002", request)).GetAwaiter().GetResult();
            var product = request.Products.Single();
            Assert.Equal(("Auklet A3-310 Processor", "N-1", "70001"), (product.Name, product.NodeId, product.EpmId));
        }

        [Fact]
        public void ActivityShowsTheTimelineAndAnAttachmentDownloadsOnceToTheDataFolder()
        {
            OpenActivity();
            Assert.Contains("Please send a log", Phone.Screen());

            // A failed download marks the row; its Retry downloads and opens the file
            string data = ServerStore.Change(s => { var a = s.Cases[0].Comments[0].Attachments[0]; var d = a.Data; a.Data = null; return d; });
            Phone.Tap(Number("steps.txt"));
            Assert.Contains(Global.YourFileDidNotDownloadProperly, Phone.Screen());
            Assert.Empty(Phone.OpenedFiles);
            ServerStore.Change(s => s.Cases[0].Comments[0].Attachments[0].Data = data);
            Phone.Tap(Number(Global.Retry));
            Assert.DoesNotContain(Global.YourFileDidNotDownloadProperly, Phone.Screen());
            string opened = Phone.OpenedFiles.Single();
            // The retried download is saved under the test's data folder before it is opened.
            Assert.StartsWith(DataDir, opened);
            Assert.Equal("step 1", File.ReadAllText(opened));

            // Once saved, the file opens from the phone without another download
            ServerStore.Change(s => s.Cases[0].Comments[0].Attachments[0].Data = null);
            Phone.Tap(Number("steps.txt"));
            Assert.Equal(new[] { opened, opened }, Phone.OpenedFiles);
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void ANewCommentWithAFileAppearsInTheActivity()
        {
            OpenActivity();
            Phone.Tap(Number(Global.AddCommentsOrAttachments));
            Assert.IsType<SupportRequestComment>(Phone.CurrentPage);
            var comment = (SupportRequestCommentVM)Phone.CurrentPage.BindingContext;
            // Attaching is tried only once the page enables its attach command.
            WaitFor(() => Phone.Invoke(() => comment.AttachFileCommand.CanExecute(null)));
            Phone.Type(Number("Editor"), "Here is the log");
            string log = Path.Combine(DataDir, "log.txt");
            File.WriteAllText(log, "log line");
            // Queues the file's path as the answer to the file choice that the next tap asks for.
            Phone.Answers.Enqueue(log);
            Phone.Tap(Number(Global.AttachPhotoFile));

            // A refused post keeps the page and its comment, and may be posted again
            string owner = ServerStore.Change(s => { var o = s.Cases[0].ContactEmail; s.Cases[0].ContactEmail = "someone@else.example"; return o; });
            Phone.Tap(Number(Global.Post));
            Assert.IsType<SupportRequestComment>(Phone.CurrentPage);
            Assert.Contains(Global.FailedToAddComment, Phone.Screen());
            Phone.Tap(Number(Global.Close));
            ServerStore.Change(s => s.Cases[0].ContactEmail = owner);
            Phone.Tap(Number(Global.Post));

            Assert.IsType<SupportRequestActivity>(Phone.CurrentPage);
            var screen = Phone.Screen();
            Assert.Contains("Here is the log", screen);
            Assert.Contains("log.txt", screen);
            // The server stores the attachment as base64, so decoding it must give back the file's
            // text.
            Assert.Equal("log line", ServerStore.Read(s => Encoding.UTF8.GetString(Convert.FromBase64String(s.Cases[0].Comments.Single(c => c.Body.Contains("Here is the log")).Attachments.Single().Data))));
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void ClosingACaseMovesItToTheClosedGroup()
        {
            OpenHistory(("10002", "Open"));

            Phone.Tap(Number("10002"));

            // A refused close says so and leaves the case open
            string owner = ServerStore.Change(s => { var o = s.Cases[0].ContactEmail; s.Cases[0].ContactEmail = "someone@else.example"; return o; });
            Phone.Tap(Number(Global.CancelCloseRequest));
            Assert.Contains(Global.FailedToCloseRequest, Phone.Screen());
            Phone.Tap(Number(Global.Close));
            ServerStore.Change(s => s.Cases[0].ContactEmail = owner);

            Phone.Tap(Number(Global.CancelCloseRequest));
            Assert.Contains(Global.SupportRequestClosed, Phone.Screen());
            Phone.Tap(Number(Global.Close));

            Assert.Equal("Closed", ServerStore.Read(s => s.Cases[0].Status));
            var groups = ((SupportHistoryVM)Phone.CurrentPage.BindingContext).Requests;
            // With the only case closed, the open and draft groups still show, with their
            // empty-group headers.
            Assert.Equal(new[] { Global.NoOpenRequests, Global.NoDrafts, Global.OneClosedRequest }, groups.Select(g => g.HeaderText));
            Assert.Empty(Phone.Errors);
        }

        /// <summary>Product names of the cases OpenHistory adds, by case number, where not the usual one.</summary>
        private readonly Dictionary<string, string> _products = new Dictionary<string, string>();

        /// <summary>
        /// Signs the server's user in with fresh tokens, gives them these cases, and opens the history
        /// the way the support-history tab does.
        /// </summary>
        private void OpenHistory(params (string Number, string Status)[] cases)
        {
            // Change needs a value-returning lambda, so the seeding step returns a dummy 0.
            StartPhone(withServer: true);
            ServerStore.Change(s =>
            {
                foreach (var (number, status) in cases)
                {
                    s.Cases.Add(new CaseRecord
                    {
                        CaseNumber = number, Subject = "Subject " + number, Status = status, CaseType = "Technical",
                        ContactName = ServerStore.UserName, ContactEmail = ServerStore.UserEmail,
                        ProductName = _products.TryGetValue(number, out var product) ? product : "Auklet A3-310 Processor",
                        Description = "About " + number, Created = DateTime.UtcNow.AddDays(-2), Modified = DateTime.UtcNow.AddMinutes(-int.Parse(number))
                    });
                }
                return 0;
            });
            // The tokens are stored directly, with an expiry an hour out, so the app treats the
            // user as signed in.
            var tokens = ServerStore.SignIn(ServerStore.UserEmail);
            SalesforceApiController.AccessCode = tokens.Access;
            SalesforceApiController.RefreshCode = tokens.Refresh;
            SalesforceApiController.AccessCodeExpiration = DateTime.UtcNow.AddHours(1);
            Phone.Launch();
            // The user is loaded before the history opens, waiting on the UI-thread call.
            Phone.Invoke(() => new SalesforceApiController().GetUser()).GetAwaiter().GetResult();

            // WaitIdle lets the history finish loading before its page type is checked.
            Phone.Invoke(() => new LoginRouter().GotoSupportHistory(null));
            Phone.WaitIdle();
            Assert.IsType<SupportHistory>(Phone.CurrentPage);
        }

        /// <summary>An open case with an agent's comment and its file, opened at its activity tab from its summary.</summary>
        private void OpenActivity()
        {
            // The comment is added after the history loads and before the case is tapped.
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
        }

        /// <summary>The number of the first element on the screen that shows the text; a list row only when the text starts with "row: ".</summary>
        private int Number(string text)
        {
            // Screen lines look like "[n] text". Rows carry "] row: " after the number and are
            // skipped unless the search text itself starts with "row: ".
            string line = Phone.Screen().Split('\n').Select(l => l.Trim())
                .FirstOrDefault(l => l.StartsWith("[") && l.Contains(text) && (text.StartsWith("row: ") || !l.Contains("] row: ")));
            Assert.True(line != null, $"'{text}' is not on the screen:\n{Phone.Screen()}");
            // The number between the brackets is parsed, so "[12] Post" gives 12.
            return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
        }
    }
}

/*
 * Walks the support pages on a simulated phone against the test servers: the contact page with its
 * file cache, and the request-support wizard from product choice through troubleshooting
 * questions, description, additional details and attachments to the case stored on the server.
 * Helpers find elements by their screen text, tap them, and wait for a text or a page type, since
 * pages filled from the server or from API translations appear later. Assertions read the server's
 * store to check what arrived. Each test ends by checking that Phone.Errors is empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Resources;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Views;
using StandIn;
using Xamarin.Forms;
using Xunit;
using Tr = PrideRia.Core.Controllers.LocalizationController.ApiTranslations;

namespace PrideRia.Tests
{
    /// <summary>Get support: the contact page (J19) and the request-support wizard (J15, J16) against the stand-in servers.</summary>
    public class GetSupportTests : PhoneTest
    {
        #region Helpers

        /// <summary>Shows the support home as the app's own code does (Login.GotoInitialView): the root of a new NavigationPage.</summary>
        private void OpenGetSupportHome()
        {
            // Replacing MainPage makes the home the root of a fresh stack and drops every earlier
            // page.
            Phone.Invoke(() => Phone.App.MainPage = new NavigationPage(new GetSupportHome()));
            Phone.WaitIdle();
        }

        /// <summary>Signs the configured server user in, as the web login leaves it: tokens in the settings and the user read.</summary>
        private void SignInUser()
        {
            SignIn();
            // GetUser runs on the test thread after the tokens are saved, so the user is known
            // before any page needs it.
            new SalesforceApiController().GetUser().GetAwaiter().GetResult();
        }

        /// <summary>The number of the first element whose screen line contains the text; a list row only when the text starts with "row: ".</summary>
        private int Find(string text)
        {
            foreach (string line in Phone.Screen().Split(Environment.NewLine))
            {
                // Lines look like "[7] button: Request support": group 1 is the number and group 2
                // the rest. Rows are skipped unless the text itself starts with "row: ", so
                // Find("row: Auklet Processors") matches only that row.
                var m = Regex.Match(line, @"^\[(\d+)\] (.*)$");
                if (m.Success && (text.StartsWith("row: ") || !m.Groups[2].Value.StartsWith("row: ")) && m.Groups[2].Value.Contains(text))
                {
                    return int.Parse(m.Groups[1].Value);
                }
            }
            // The failure message includes the whole screen to show what was there instead.
            throw new Xunit.Sdk.XunitException($"No element with '{text}' on:{Environment.NewLine}{Phone.Screen()}");
        }

        private void Tap(string text) => Phone.Tap(Find(text));

        private void WaitForScreen(string text) => WaitFor(() => Phone.Screen().Contains(text));

        private void WaitForPage<T>() => WaitFor(() => Phone.CurrentPage is T);

        /// <summary>Signs in, opens the support home and starts a request: the first step of the wizard.</summary>
        private void StartRequest()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            SignInUser();
            OpenGetSupportHome();
            Tap(Global.RequestSupport);
            // The choice texts are API translations, which load after launch, so the test waits
            // for them.
            WaitForScreen(Tr.ICS_CX_A_product_or_service_I_already_own_or_use);
            Tap(Tr.ICS_CX_A_product_or_service_I_already_own_or_use);
        }

        #endregion

        [Fact]
        public void ContactPageIsFetchedCachedAndReadFromTheCacheWhenTheServerIsDown()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            OpenGetSupportHome();

            // The first visit fetches the contact data and writes it to a cache file for the
            // language.
            Tap(Global.OtherWaysContactIntel);
            Assert.IsType<ContactSupport>(Phone.CurrentPage);
            Assert.Contains("Solid state drives", Phone.Screen());
            Assert.True(File.Exists(Path.Combine(DataDir, "JSON", "Contact-Support-en.json")));

            Tap("Processors");
            Assert.IsType<ContactSupportDetails>(Phone.CurrentPage);

            // With the server stopped, the second visit can only show the contact data from the
            // cache file.
            Server.StopAsync().GetAwaiter().GetResult();
            OpenGetSupportHome();
            Tap(Global.OtherWaysContactIntel);
            Assert.IsType<ContactSupport>(Phone.CurrentPage);
            Assert.Contains("Solid state drives", Phone.Screen());
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void ContactDetailsOpenPhoneLinksAndTheTicketLinkOpensTheWizard()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            SignInUser();
            OpenGetSupportHome();
            Tap(Global.OtherWaysContactIntel);

            Tap("Boards and kits");
            // Links appear as "link: <uri>". OpenedUris records what the app asked the system to
            // open.
            Tap("link: tel:8005550143");
            Assert.Equal(new[] { "tel:8005550143" }, Phone.OpenedUris);

            Phone.Back();
            Tap("Solid state drives");
            // The request-support link opens the wizard inside the app instead of handing a URI to
            // the system.
            Tap("link: request-support");
            WaitForPage<RequestSupportProdSelection>();
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void WithNoCacheAndTheServerDownTheContactPageShowsItsMessage()
        {
            StartPhone(withServer: true);
            // The server is stopped before launch, so no cache exists. The tap keeps the home page
            // and shows the failure message.
            Server.StopAsync().GetAwaiter().GetResult();
            Phone.Launch();
            OpenGetSupportHome();

            Tap(Global.OtherWaysContactIntel);
            Assert.IsType<GetSupportHome>(Phone.CurrentPage);
            Assert.Contains(Global.FailedToLoadData, Phone.Screen());
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void RequestFromProductSearchReachesTheConfirmationAndTheServerHoldsTheCase()
        {
            StartRequest();
            string file = Path.Combine(DataDir, "fan-noise.txt");
            File.WriteAllText(file, "whirr");
            WaitForScreen(Tr.ICS_CX_Search_for_a_product_or_service_by_name);
            Tap(Tr.ICS_CX_Search_for_a_product_or_service_by_name);
            Assert.IsType<RequestSupportProdSelectionTextSearch>(Phone.CurrentPage);

            // The search button is the element right after the entry, hence entry + 1.
            int entry = Find("CustomEntry");
            Phone.Type(entry, "Z9-999");
            Phone.Tap(entry + 1);
            // A part number with no match shows the no-results text.
            Assert.Contains(Global.NoResults, Phone.Screen());
            Phone.Type(entry, "A3-310");
            Phone.Tap(entry + 1);
            Tap("Auklet A3-310 Processor");
            Assert.IsType<RequestSupportTroubleshootingDetails>(Phone.CurrentPage);
            Assert.Contains("What happens with the processor?", Phone.Screen());

            // An answer leads to the question it names; back there, another answer forgets the later ones
            Tap("The computer does not start");
            Assert.Contains("Did it ever start?", Phone.Screen());
            Phone.Back();
            // With no follow-up question, this answer leads straight to the description.
            Tap("It runs too hot");
            Assert.IsType<RequestSupportDescription>(Phone.CurrentPage);
            Tap(Global.DescribeYourIssue);
            // The quotes and the newline are checked later to reach the server unchanged.
            Phone.Type(Find("Editor"), "The \"fan\" is loud\nwhen busy");
            Tap(Global.NextStep);

            Assert.IsType<RequestSupportAdditionalDetails>(Phone.CurrentPage);
            // Additional details span two pages: a choice, then a free-text entry.
            Tap("Linux");
            Tap(Global.NextStep);
            Assert.IsType<RequestSupportAdditionalDetails>(Phone.CurrentPage);
            Phone.Type(Find("CustomEntry"), "DB-200");
            Tap(Global.NextStep);

            Assert.IsType<RequestSupportAttachments>(Phone.CurrentPage);
            // The queued path is the answer the phone gives to the file prompt the attach tap
            // opens.
            Phone.Answers.Enqueue(file);
            // The attach command may be disabled at first, so the test waits until it can run,
            // reading it on the UI thread.
            WaitFor(() => Phone.Invoke(() => ((RequestSupportAttachmentsVM)Phone.CurrentPage.BindingContext).AttachFileCommand.CanExecute(null)));
            Tap(Global.AttachPhotoFile);
            Assert.Contains("fan-noise.txt", Phone.Screen());

            // A file refused after the case is made: Submit sends the file again and makes no second case
            Phone.Invoke(() =>
            {
                ((RequestSupportAttachmentsVM)Phone.CurrentPage.BindingContext).SubmitCommand.Execute(null);
                WaitFor(() => ServerStore.Read(s => s.Cases.Count) == 1);
                ServerStore.Change(s => s.Cases[0].ContactEmail = "someone@else.example");
            });
            Phone.WaitIdle();
            Assert.Contains(Global.FailedToAddAttachment, Phone.Screen());
            // The email is restored so the retried upload is accepted. Cases.Single below shows
            // that the retry made no second case.
            ServerStore.Change(s => s.Cases[0].ContactEmail = ServerStore.UserEmail);
            Tap(Global.Submit);

            Assert.IsType<RequestSupportConfirmation>(Phone.CurrentPage);
            var saved = ServerStore.Read(s => s.Cases.Single());
            Assert.Contains(saved.CaseNumber, Phone.Screen());
            Assert.Equal("70001", saved.ProductEPMId);
            Assert.Equal("The \"fan\" is loud\nwhen busy", saved.Description);
            // Only the last troubleshooting answer is sent. Here "It runs too hot" is TA-P2,
            // "Linux" is EA-P2, and the typed answer has no number (null) but carries its text.
            Assert.Equal("TA-P2", saved.TSDetails.Single().AnswerNumber);
            Assert.Equal(new[] { "EA-P2", null }, saved.EVDetails.Select(d => d.AnswerNumber));
            Assert.Equal("DB-200", saved.EVDetails[1].Answer);
            var attachment = saved.Comments.Single().Attachments.Single();
            Assert.Equal("fan-noise.txt", attachment.FileName);
            // The attachment holds the file's bytes as base64.
            Assert.Equal("whirr", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(attachment.Data)));
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void DiscontinuedProductFromTheListReachesItsPage()
        {
            StartRequest();
            WaitForScreen(Tr.ICS_CX_Choose_from_a_list);
            Tap(Tr.ICS_CX_Choose_from_a_list);
            WaitForScreen("Processors");
            Tap("Processors");
            Tap("Auklet Processors");
            // The button of a chosen row goes back up to the list it was chosen from
            Phone.Tap(Find("row: Auklet Processors") + 1);
            // After going back up to the list, a different family is chosen down to a discontinued
            // product.
            Tap("Petrel Server Processors");
            Tap("Petrel P9 Family");
            Tap("Petrel P9-3200 Processor");

            Assert.IsType<RequestSupportProdSelectionDiscontinued>(Phone.CurrentPage);
            Tap(Global.DownloadsDrivers);
            // The downloads link ends with the product's id, and choosing a discontinued product
            // creates no case.
            Assert.EndsWith("/product/70012", Phone.OpenedUris.Single());
            Assert.Empty(ServerStore.Read(s => s.Cases.ToList()));
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void ProductFoundByTypeAndPartNumberGoesOnToItsQuestions()
        {
            StartRequest();
            WaitForScreen(Tr.ICS_CX_Identify_by_part_number_stocking_ID_or_serial_number);
            Tap(Tr.ICS_CX_Identify_by_part_number_stocking_ID_or_serial_number);
            Assert.IsType<RequestSupportProdSelectionTypeSearch>(Phone.CurrentPage);

            // Choosing the board type shows the stocking-ID hint. "DB200", typed without its dash,
            // still finds the DB-200 board.
            Phone.Pick(Find("picker"), Tr.ICS_CX_Board_or_Kit);
            Assert.Contains(Tr.ICS_CX_Check_Warranty_Stocking_ID_Part, Phone.Screen());
            Phone.Type(Find("CustomEntry"), "DB200");
            Tap(Tr.ICS_CX_Check_product);
            Tap("Plover Desktop Board DB-200");

            Assert.IsType<RequestSupportTroubleshootingDetails>(Phone.CurrentPage);
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void UnknownProductGoesStraightToTheDescriptionWhereNextWaitsForOne()
        {
            StartRequest();
            WaitForScreen(Tr.ICS_CX_I_don_t_know_what_product_or_service_I_have_or_I_can_t_find_it);
            Tap(Tr.ICS_CX_I_don_t_know_what_product_or_service_I_have_or_I_can_t_find_it);
            WaitForScreen(Tr.ICS_CX_Step_1_I_Don_t_Know_Sub_Text);
            Tap(Global.NextStep);

            // The unknown product has no troubleshooting questions
            Assert.IsType<RequestSupportDescription>(Phone.CurrentPage);
            // Disabled elements appear with a "(disabled) " prefix, so Next waits for a
            // description.
            Assert.Contains("(disabled) " + Global.NextStep, Phone.Screen());
            Tap(Global.DescribeYourIssue);
            Phone.Type(Find("Editor"), "It stopped");
            Assert.DoesNotContain("(disabled) " + Global.NextStep, Phone.Screen());
            // The typed text replaces the old text, so a single space leaves a blank description
            // and Next is disabled again.
            Phone.Type(Find("Editor"), " ");
            Assert.Contains("(disabled) " + Global.NextStep, Phone.Screen());
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void DraftFromTheHistoryIsCompletedAsAnUpdateOfItsCase()
        {
            StartPhone(withServer: true);
            // A draft case from a day earlier, owned by the signed-in user, makes the history
            // offer one draft.
            ServerStore.Change(s =>
            {
                s.Cases.Add(new CaseRecord
                {
                    CaseNumber = "10003", Subject = "Half done", Status = "Draft", CaseType = "Technical", ContactName = ServerStore.UserName,
                    ContactEmail = ServerStore.UserEmail, ProductName = "Auklet A3-310 Processor", Description = "Half done",
                    Created = DateTime.UtcNow.AddDays(-1), Modified = DateTime.UtcNow.AddDays(-1)
                });
                return 0;
            });
            Phone.Launch();
            SignInUser();
            // The history is opened without a current page.
            Phone.Invoke(() => new LoginRouter().GotoSupportHistory(null));
            Phone.WaitIdle();
            Tap(Global.OneDraftRequest);
            Tap("10003");

            // The draft reopens at the questions, and its description is already filled into the
            // editor.
            Tap("It runs too hot");
            Assert.Contains("Editor: Half done", Phone.Screen());
            Tap(Global.NextStep);
            Tap("Linux");
            Tap(Global.NextStep);
            // The optional question left empty is not sent
            Tap(Global.NextStep);
            Tap(Global.Submit);

            Assert.IsType<RequestSupportConfirmation>(Phone.CurrentPage);
            var saved = ServerStore.Read(s => s.Cases.Single());
            // Case 10003 itself is updated to status "New": Single shows that no new case was
            // made.
            Assert.Equal(("10003", "New", "Half done"), (saved.CaseNumber, saved.Status, saved.Description));
            Assert.Equal(new[] { "EA-P2" }, saved.EVDetails.Select(d => d.AnswerNumber));
            Assert.Empty(Phone.Errors);
        }
    }
}

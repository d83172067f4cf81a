/*
 * Drives the app's account flows on a simulated phone against the test servers: the account wall
 * opened for request support, sign-in through the web login, registration over three sign-up
 * pages, the form validation rules, and the profile page across a restart. Helpers read the
 * phone's text screen to find element numbers, then tap, type or pick through them, and compare
 * the navigation stack by page type names. Each test starts its own phone through the PhoneTest
 * base. LeaveWithoutSigningIn changes Phone.MapUrl for a single visit and puts the plain server
 * mapping back afterwards, so later taps sign in normally.
 */
using System;
using System.IO;
using System.Linq;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using PrideRia.Core.Validations;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Views;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace PrideRia.Tests
{
    /// <summary>Sign in, register and profile (jobs J8-J10) against the stand-in servers.</summary>
    public class AccountTests : PhoneTest
    {
        /// <summary>A product of the stand-in catalogue, as ProdSpecsDetailsHomeVM hands it to the router.</summary>
        private static readonly SeriesProduct Product = new SeriesProduct { ArkId = 70001, Name = "Auklet A3-310 Processor" };

        /// <summary>The number of the first element on the screen whose line holds the text.</summary>
        private int Number(string text)
        {
            // Element lines begin with "[n]". First throws when no line matches, so a missing text
            // fails the test. For example, "[12] button: Sign in" gives Substring(1, 3 - 1), which
            // is "12".
            var line = Phone.Screen().Split('\n').First(l => l.StartsWith("[") && l.Contains(text));
            return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
        }

        /// <summary>The phone with the servers, on the account wall as LoginRouter opens it for request support without a session.</summary>
        private void OpenAccountWall()
        {
            // Launch comes before the router call, because the router needs a current page to
            // navigate from.
            StartPhone(withServer: true);
            Phone.Launch();
            Phone.Invoke(() => new LoginRouter().GotoRequestSupport(Phone.CurrentPage));
            // WaitIdle lets the router's navigation finish before the page type is checked.
            Phone.WaitIdle();
            Assert.IsType<AccountRequired>(Phone.CurrentPage);
        }

        /// <summary>Opens sign-in or sign-up with the element of that text and backs out before signing in; the sign-in page waits for the user meanwhile.</summary>
        private void LeaveWithoutSigningIn(string text)
        {
            var page = Phone.CurrentPage;
            // While the sign-in or sign-up page is open, any URL the app asks for has its
            // authorize path rewritten to a success path before the usual server mapping is
            // applied.
            Phone.MapUrl = url => SettingsController.ApplyServerUrl(url.Replace("/oauth2/authorize", "/oauth2/success"));
            Phone.Tap(Number(text));
            // The tap must push a new page. Back must then return to this same wall instance, not
            // to a new one.
            Assert.NotSame(page, Phone.CurrentPage);
            Phone.Back();
            Assert.Same(page, Phone.CurrentPage);
            // Restores the plain mapping, so the next sign-in tap reaches the authorize path
            // unchanged.
            Phone.MapUrl = SettingsController.ApplyServerUrl;
        }

        /// <summary>
        /// Read on the UI thread through Invoke. Names come root first, for example { "GetStarted",
        /// "AccountRequired" }.
        /// </summary>
        private string[] Stack() => Phone.Invoke(() => Phone.App.MainPage.Navigation.NavigationStack.Select(p => p.GetType().Name).ToArray());

        /// <summary>Fills the first two sign-up pages and goes on to the legal page.</summary>
        private void FillTheForm(string userName)
        {
            // Entry fields are found by their placeholder in parentheses and pickers by "picker
            // <title>:". The first page takes names, email, phone and region; the second takes the
            // username and the password twice.
            Phone.Type(Number("(" + Global.FirstName + ")"), "Ada");
            Phone.Type(Number("(" + Global.LastName + ")"), "Lovelace");
            Phone.Type(Number("(" + Global.Email + ")"), "ada@example.com");
            Phone.Pick(Number("picker " + Global.CountryRegionCode + ":"), "United States (+1)");
            Phone.Type(Number("(" + Global.Phone + ")"), "555 0100");
            Phone.Pick(Number("picker " + Global.CountryRegion + ":"), "United States");
            Phone.Pick(Number("picker " + Global.Language + ":"), "English");
            Phone.Tap(Number(Global.NextStep));
            Phone.Type(Number("(" + Global.UserName + ")"), userName);
            // This password passes PasswordRule (see TheFormRulesPassOnlyWhatTheSignUpPagesAsk),
            // and the confirmation matches it, so the second Next reaches the legal page.
            Phone.Type(Number("(" + Global.Password + ")"), "Engine#1843");
            Phone.Type(Number("(" + Global.ConfirmPassword + ")"), "Engine#1843");
            Phone.Tap(Number(Global.NextStep));
            Assert.IsType<SignUpLegalInfo>(Phone.CurrentPage);
        }

        [Fact]
        public void SignInStoresTheTokensReadsTheUserAndOpensTheTarget()
        {
            // Opening and leaving both pages first shows that the wall survives such visits before
            // the real sign-in.
            OpenAccountWall();
            LeaveWithoutSigningIn(Global.SignUp);
            LeaveWithoutSigningIn(Global.SignIn);
            var pushed = 0;
            // Counts pushes of the target page on the root NavigationPage, so a double push after
            // sign-in would give 2. The handler is attached on the UI thread.
            Phone.Invoke(() => ((NavigationPage)Phone.App.MainPage).Pushed += (s, e) => pushed += e.Page is RequestSupportProdSelection ? 1 : 0);

            // MapUrl is plain again here, so this login completes.
            Phone.Tap(Number(Global.SignIn));

            WaitFor(() => Phone.CurrentPage is RequestSupportProdSelection);
            Phone.WaitIdle();
            Assert.Equal(1, pushed);
            // Neither the wall nor the login page stays behind: only the root and the target
            // remain.
            Assert.Equal(new[] { nameof(GetStarted), nameof(RequestSupportProdSelection) }, Stack());
            Assert.True(SalesforceApiController.LoggedIn());
            Assert.False(string.IsNullOrEmpty(SettingsController.RefreshToken));
            // The user may be read after the page opens, so the test waits for it.
            WaitFor(() => SalesforceApiController.User != null);
            Assert.Equal(ServerStore.UserEmail, SalesforceApiController.User.Email);
            Assert.Equal(ServerStore.UserName, SalesforceApiController.User.Name);
        }

        [Fact]
        public void SignInOnTheTroubleshootingWallAfterALeftOneOpensTheQuestionsOnce()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            // This route takes a ContentPage and the product, which has ArkId 70001.
            Phone.Invoke(() => new LoginRouter().GotoRequestSupportTroubleshooting((ContentPage)Phone.CurrentPage, Product));
            Phone.WaitIdle();
            LeaveWithoutSigningIn(Global.SignIn);

            Phone.Tap(Number(Global.SignIn));
            WaitFor(() => Phone.CurrentPage is RequestSupportTroubleshootingDetails);
            Phone.WaitIdle();
            // Exactly two pages means the questions page was pushed once, even after the earlier
            // visit to the login page.
            Assert.Equal(new[] { nameof(GetStarted), nameof(RequestSupportTroubleshootingDetails) }, Stack());
        }

        [Fact]
        public void AnExpiredSessionSignsInOnTheWayAndNoSignInPageStaysBehind()
        {
            StartPhone(withServer: true);
            // Only the access token of the pair is kept. Setting the expiration a minute in the
            // past leaves the saved session expired before launch.
            var (access, _) = SignIn();
            SettingsController.AccessTokenExpiration = DateTime.UtcNow.AddMinutes(-1);
            Phone.Launch();

            // The session is renewed on the way: the target opens with no login page in the stack,
            // and the access token changes.
            Phone.Invoke(() => new LoginRouter().GotoRequestSupport(Phone.CurrentPage));
            WaitFor(() => Phone.CurrentPage is RequestSupportProdSelection);
            Assert.Equal(new[] { nameof(GetStarted), nameof(RequestSupportProdSelection) }, Stack());
            Assert.NotEqual(access, SettingsController.AccessToken);

            SettingsController.AccessTokenExpiration = DateTime.UtcNow.AddMinutes(-1);
            // Expired again while on the product selection, the questions page is pushed on top of
            // it, keeping that page in the stack.
            Phone.Invoke(() => new LoginRouter().GotoRequestSupportTroubleshooting((ContentPage)Phone.CurrentPage, Product));
            WaitFor(() => Phone.CurrentPage is RequestSupportTroubleshootingDetails);
            Assert.Equal(new[] { nameof(GetStarted), nameof(RequestSupportProdSelection), nameof(RequestSupportTroubleshootingDetails) }, Stack());
            Assert.True(SalesforceApiController.LoggedIn());
        }

        [Fact]
        public void RegisterChecksTheFormStoresItOnTheServerResendsTheEmailAndSignsIn()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            Phone.Invoke(() => new LoginRouter().GotoRequestSupportTroubleshooting((ContentPage)Phone.CurrentPage, Product));
            Phone.WaitIdle();
            Phone.Tap(Number(Global.SignUp));
            Assert.IsType<SignUp>(Phone.CurrentPage);
            // The view model is kept so each field's validation state can be read directly.
            var form = (SignUpVM)Phone.CurrentPage.BindingContext;

            // Next on an empty form stays on SignUp and shows the required-field message.
            Phone.Tap(Number(Global.NextStep));
            Assert.IsType<SignUp>(Phone.CurrentPage);
            Assert.False(form.FirstName.IsValid);
            Assert.Contains(Global.FirstNameRequired, Phone.Screen());

            // "ada@" fails the email rule and shows the invalid-email message.
            Phone.Type(Number("(" + Global.Email + ")"), "ada@");
            Assert.False(form.Email.IsValid);
            Assert.Contains(Global.EmailInvalid, Phone.Screen());

            // A backslash in a typed field reaches the server as typed
            FillTheForm(@"ada\new");
            // Submit on the legal page creates the user on the server and opens the confirmation.
            Phone.Tap(Number(Global.Submit));
            Assert.IsType<SignUpConfirmation>(Phone.CurrentPage);
            var user = ServerStore.Read(s => s.Users.Single());
            // Picked values arrive as codes: "+1" for the phone region, "US" for the country and
            // "ENG" for the language.
            Assert.Equal(new[] { "Ada", "Lovelace", "ada@example.com", "+1", "555 0100", "US", "ENG", @"ada\new" },
                new[] { user.FirstName, user.LastName, user.Email, user.CountryPhone, user.Phone, user.Country, user.Language, user.UserName });

            // Resend shows its success text on the same page.
            Phone.Tap(Number(Global.ResendEmail));
            Assert.Contains(Global.ResendEmailSuccess, Phone.Screen());

            // Sign-in from the confirmation goes to the product's questions; the wall and the sign-up pages go
            Phone.Tap(Number(Global.SignIn));
            WaitFor(() => Phone.CurrentPage is RequestSupportTroubleshootingDetails);
            Assert.Equal(new[] { nameof(GetStarted), nameof(RequestSupportTroubleshootingDetails) }, Stack());
        }

        [Fact]
        public void ARefusedRegistrationShowsTheErrorAndCancelGoesBackToTheWall()
        {
            OpenAccountWall();
            // A user already holding the username "ada.l" under another email makes the server
            // refuse the registration. The lambda returns 0 only so that it has a value.
            ServerStore.Change(s =>
            {
                s.Users.Add(new UserRecord { UserName = "ada.l", Email = "someone@example.com" });
                return 0;
            });
            Phone.Tap(Number(Global.SignUp));
            FillTheForm("ada.l");

            // A refused registration stays on the legal page and lists the error causes.
            Phone.Tap(Number(Global.Submit));
            Assert.IsType<SignUpLegalInfo>(Phone.CurrentPage);
            Assert.Contains(Global.SignUpErrorCauses, Phone.Screen());

            // Cancel removes the sign-up pages and leaves the root and the wall.
            Phone.Tap(Number(Global.Cancel));
            Assert.Equal(new[] { nameof(GetStarted), nameof(AccountRequired) }, Stack());
        }

        [Fact]
        public void TheFormRulesPassOnlyWhatTheSignUpPagesAsk()
        {
            // Lengths of 11 and 15 pass, while 7 and 16 fail. A digit and a special character are
            // required; a space or one character three times in a row fails.
            var password = new PasswordRule<string>();
            Assert.True(password.Check("Engine#1843"));
            Assert.True(password.Check("Ab1!Ab1!Ab1!Ab1"));
            Assert.False(password.Check("Ab1!Ab1"), "7 characters");
            Assert.False(password.Check("Ab1!Ab1!Ab1!Ab1!"), "16 characters");
            Assert.False(password.Check("Engine18431"), "no special character");
            Assert.False(password.Check("Engine#!#!"), "no number");
            Assert.False(password.Check("Engine #1843"), "a space");
            Assert.False(password.Check("Engiiine#1843"), "a character three times in a row");

            var phone = new PhoneRule<string>();
            // Parentheses, spaces, dashes and dots may surround the digits: "(555) 010-0.1" holds
            // 8 digits and passes, while 3 or 16 digits fail.
            Assert.True(phone.Check("(555) 010-0.1"));
            Assert.False(phone.Check("555"), "3 digits");
            Assert.False(phone.Check("1234567890123456"), "16 digits");
            Assert.False(phone.Check("555 CALL"), "letters");

            var email = new EmailRule<string>();
            Assert.True(email.Check("ada@example.com"));
            // A domain without a dot fails, and so does a space in the local part.
            Assert.False(email.Check("ada@example"));
            Assert.False(email.Check("ada lovelace@example.com"));

            // A space in a username fails, and whitespace alone counts as empty.
            Assert.False(new UsernameRule<string>().Check("ada l"));
            Assert.False(new IsNotEmptyOrNullRule<string>().Check("  "));
            // The picker's title text is not a key of the country dictionary, so a picker left on
            // its title fails.
            Assert.False(new IsStringKeyInDictionary<string> { Dictionary = Countries.GetCountryDictionary() }.Check(Global.CountryRegion),
                "the picker's title row");
            // The match rule compares exactly, so a single different last character fails.
            Assert.False(new DoesStringMatchValueRule<string> { ComparisonString = "Engine#1843" }.Check("Engine#1844"));
        }

        [Fact]
        public void ProfileSignsInShowsTheUserAfterARestartAndSignsOut()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            // Profile is pushed directly. Without a session it offers sign-in and sign-up.
            Phone.Invoke(() => Phone.App.MainPage.Navigation.PushAsync(new Profile()));
            Phone.WaitIdle();
            LeaveWithoutSigningIn(Global.SignUp);
            LeaveWithoutSigningIn(Global.SignIn);
            Phone.Tap(Number(Global.SignIn));
            // The login page leaves once the sign-in completes.
            WaitFor(() => !(Phone.CurrentPage is Login));
            Phone.WaitIdle();
            Assert.Equal(new[] { nameof(GetStarted), nameof(Profile) }, Stack());
            Assert.Contains(ServerStore.UserName, Phone.Screen());

            // A copy of the data folder is the saved session a restart finds
            var saved = DataDir + "-saved";
            // The copy is made while signed in, before sign-out clears the tokens, so it holds a
            // saved session.
            Directory.CreateDirectory(saved);
            foreach (var file in Directory.GetFiles(DataDir))
            {
                File.Copy(file, Path.Combine(saved, Path.GetFileName(file)));
            }

            var token = SettingsController.AccessToken;
            // Sign-out clears the local session and the user, and also removes the access token
            // from the server.
            Phone.Tap(Number(Global.SignOut));
            Assert.False(SalesforceApiController.LoggedIn());
            Assert.Null(SalesforceApiController.User);
            Assert.False(ServerStore.Read(s => s.AccessTokens.ContainsKey(token)));
            Assert.Contains(Global.SignIn, Phone.Screen());

            // The phone is replaced by a new one on the saved copy, using the same server, which
            // is still running. Its output is discarded.
            Phone.Dispose();
            Phone = Phone.Start(saved, Server.Urls.First());
            Phone.Output = TextWriter.Null;
            Phone.Launch();
            Phone.Invoke(() => Phone.App.MainPage.Navigation.PushAsync(new Profile()));
            Phone.WaitIdle();
            // The restarted app shows the user from the saved session without signing in.
            Assert.Contains(ServerStore.UserName, Phone.Screen());
            Directory.Delete(saved, true);
        }
    }
}

using System.IO;
using System.Linq;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Resources;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Views;
using StandIn;
using Xunit;

namespace PrideRia.Tests
{
    /// <summary>Sign in, register and profile (jobs J8-J10) against the stand-in servers.</summary>
    public class AccountTests : PhoneTest
    {
        /// <summary>The number of the first element on the screen whose line holds the text.</summary>
        private int Number(string text)
        {
            var line = Phone.Screen().Split('\n').First(l => l.StartsWith("[") && l.Contains(text));
            return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
        }

        /// <summary>The account wall as LoginRouter opens it for request support without a session.</summary>
        private void OpenAccountWall()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            Phone.Invoke(() => new LoginRouter().GotoRequestSupport(Phone.CurrentPage));
            Phone.WaitIdle();
            Assert.IsType<AccountRequired>(Phone.CurrentPage);
        }

        private string[] Stack() => Phone.Invoke(() => Phone.App.MainPage.Navigation.NavigationStack.Select(p => p.GetType().Name).ToArray());

        [Fact]
        public void SignInStoresTheTokensReadsTheUserAndOpensTheTarget()
        {
            OpenAccountWall();

            Phone.Tap(Number(Global.SignIn));

            WaitFor(() => Phone.CurrentPage is RequestSupportProdSelection);
            Assert.Equal(new[] { nameof(GetStarted), nameof(RequestSupportProdSelection) }, Stack());
            Assert.True(SalesforceApiController.LoggedIn());
            Assert.False(string.IsNullOrEmpty(SettingsController.RefreshToken));
            WaitFor(() => SalesforceApiController.User != null);
            Assert.Equal(ServerStore.UserEmail, SalesforceApiController.User.Email);
            Assert.Equal(ServerStore.UserName, SalesforceApiController.User.Name);
        }

        [Fact]
        public void RegisterChecksTheFormStoresItOnTheServerAndResendsTheEmail()
        {
            OpenAccountWall();
            Phone.Tap(Number(Global.SignUp));
            Assert.IsType<SignUp>(Phone.CurrentPage);
            var form = (SignUpVM)Phone.CurrentPage.BindingContext;

            Phone.Tap(Number(Global.NextStep));
            Assert.IsType<SignUp>(Phone.CurrentPage);
            Assert.False(form.FirstName.IsValid);
            Assert.Contains(Global.FirstNameRequired, Phone.Screen());

            Phone.Type(Number("(" + Global.FirstName + ")"), "Ada");
            Phone.Type(Number("(" + Global.LastName + ")"), "Lovelace");
            Phone.Type(Number("(" + Global.Email + ")"), "ada@");
            Phone.Pick(Number("picker " + Global.CountryRegionCode + ":"), "United States (+1)");
            Phone.Type(Number("(" + Global.Phone + ")"), "555 0100");
            Phone.Pick(Number("picker " + Global.CountryRegion + ":"), "United States");
            Phone.Pick(Number("picker " + Global.Language + ":"), "English");
            Phone.Tap(Number(Global.NextStep));
            Assert.IsType<SignUp>(Phone.CurrentPage);
            Assert.True(form.FirstName.IsValid);
            Assert.False(form.Email.IsValid);

            Phone.Type(Number("(" + Global.Email + ")"), "ada@example.com");
            Phone.Tap(Number(Global.NextStep));
            Assert.IsType<SignUpAccountInfo>(Phone.CurrentPage);

            Phone.Type(Number("(" + Global.UserName + ")"), "ada.l");
            Phone.Type(Number("(" + Global.ThatWhichCannotBeNamed + ")"), "Engine#1843");
            Phone.Type(Number("(" + Global.ConfirmThatWhichCannotBeNamed + ")"), "Engine#1843");
            Phone.Tap(Number(Global.NextStep));
            Assert.IsType<SignUpLegalInfo>(Phone.CurrentPage);

            Phone.Tap(Number(Global.Submit));
            Assert.IsType<SignUpConfirmation>(Phone.CurrentPage);
            var user = ServerStore.Read(s => s.Users.Single());
            Assert.Equal(new[] { "Ada", "Lovelace", "ada@example.com", "+1", "555 0100", "US", "ENG", "ada.l" },
                new[] { user.FirstName, user.LastName, user.Email, user.CountryPhone, user.Phone, user.Country, user.Language, user.UserName });

            Phone.Tap(Number(Global.ResendEmail));
            Assert.Contains(Global.ResendEmailSuccess, Phone.Screen());

            Phone.Tap(Number(Global.SignIn));
            WaitFor(() => Phone.CurrentPage is RequestSupportProdSelection);
            Assert.Equal(new[] { nameof(GetStarted), nameof(RequestSupportProdSelection) }, Stack());
        }

        [Fact]
        public void ProfileSignsInShowsTheUserAfterARestartAndSignsOut()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            Phone.Invoke(() => Phone.App.MainPage.Navigation.PushAsync(new Profile()));
            Phone.WaitIdle();
            Phone.Tap(Number(Global.SignIn));
            WaitFor(() => Phone.CurrentPage is Profile);
            Phone.WaitIdle();
            Assert.Contains(ServerStore.UserName, Phone.Screen());

            // A copy of the data folder is the saved session a restart finds
            var saved = DataDir + "-saved";
            Directory.CreateDirectory(saved);
            foreach (var file in Directory.GetFiles(DataDir))
            {
                File.Copy(file, Path.Combine(saved, Path.GetFileName(file)));
            }

            var token = SettingsController.AccessToken;
            Phone.Tap(Number(Global.SignOut));
            Assert.False(SalesforceApiController.LoggedIn());
            Assert.Null(SalesforceApiController.User);
            Assert.False(ServerStore.Read(s => s.AccessTokens.ContainsKey(token)));
            Assert.Contains(Global.SignIn, Phone.Screen());

            Phone.Dispose();
            Phone = Phone.Start(saved, Server.Urls.First());
            Phone.Output = TextWriter.Null;
            Phone.Launch();
            Phone.Invoke(() => Phone.App.MainPage.Navigation.PushAsync(new Profile()));
            Phone.WaitIdle();
            Assert.Contains(ServerStore.UserName, Phone.Screen());
            Directory.Delete(saved, true);
        }
    }
}

using System;
using System.Linq;
using System.Threading;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace PrideRia.Tests
{
    public class SettingsTests : PhoneTest
    {
        /// <summary>Nothing in the app creates the settings page: it is pushed the way its rows push theirs.</summary>
        private void OpenSettings()
        {
            // Launch comes first because Push uses the navigation of App.MainPage.
            Phone.Launch();
            Push(new SettingsPage());
        }

        private void Push(Page page)
        {
            Phone.Invoke(() => Phone.App.MainPage.Navigation.PushAsync(page));
            // WaitIdle reports whether the phone settled, so a page whose work never ends fails
            // here.
            Assert.True(Phone.WaitIdle());
        }

        /// <summary>Taps the last numbered element whose line holds the text (in a list, the row's own tap).</summary>
        private void TapText(string text)
        {
            // A line matches when it is "[n] text" exactly or "[n] text / value". "[3] Language /
            // English" matches "Language", but a longer label beginning with the same words does
            // not.
            var line = Phone.Screen().Split('\n').Select(l => l.TrimEnd('\r'))
                .Last(l => l.StartsWith("[") && (l.EndsWith("] " + text) || l.Contains("] " + text + " / ")));
            // The element number is read between the leading '[' and the first ']'.
            Phone.Tap(int.Parse(line.Substring(1, line.IndexOf(']') - 1)));
        }

        [Fact]
        public void ALanguageChangeRedrawsTheOpenPagesAndLoadsThatLanguagesTranslations()
        {
            StartPhone(withServer: true);
            // Translations come from the signed-in API: the user signed in earlier.
            var (access, refresh) = ServerStore.SignIn(ServerStore.UserEmail);
            // The API's saved codes are set directly, valid for an hour, so the translation
            // download is signed in.
            SalesforceApiController.AccessCode = access;
            SalesforceApiController.RefreshCode = refresh;
            SalesforceApiController.AccessCodeExpiration = DateTime.UtcNow.AddHours(1);
            OpenSettings();
            // The start's own translation load runs first (a second load at once does nothing).
            WaitFor(() => SettingsController.DownloadedApiTranslationTimestamp > DateTime.MinValue);
            // The page and its content are kept so the test can check that the language change
            // rebuilds the content of that same page.
            var settings = Phone.CurrentPage;
            var before = Phone.Invoke(() => ((ContentPage)settings).Content);
            const string key = "ICS_CX_1_I_need_help_with";
            // The test expects GetTranslation of this key to equal the en-US value in the served
            // labels file.
            string served = ServerStore.DataFile("labels.json")["en-US"][key].ToString();

            TapText(Global.Language);
            Assert.IsType<LanguagePage>(Phone.CurrentPage);
            // showpopup is off only for the tap and restored right after, so the resume check at
            // the end still finds it on.
            PrideRia.Core.App.showpopup = false;
            TapText("한국어");
            PrideRia.Core.App.showpopup = true;

            Assert.Same(settings, Phone.CurrentPage);
            Assert.Equal("ko", SettingsController.CurrentLanguageCode);
            Assert.NotSame(before, Phone.Invoke(() => ((ContentPage)settings).Content));
            Assert.Contains("한국어", Phone.Screen());
            Assert.Equal(served, LocalizationController.GetTranslation(key));

            // The notice below was redrawn too, and its links still open their sites.
            Phone.Back();
            Assert.IsType<GetStarted>(Phone.CurrentPage);
            // The notice's first element is a link, and the URI it opens carries the new language
            // code "ko".
            Phone.Tap(1);
            Assert.Equal("https://supporttickets.intel.com/s/?language=ko", Phone.OpenedUris.Single());
            // Its new view model is the one that shows the notice again on resume.
            Phone.Sleep();
            Phone.Resume();
            Assert.True(Phone.Invoke(() => ((GetStartedVM)Phone.CurrentPage.BindingContext).ShowPopup));
        }

        [Fact]
        public void TheSameLanguageOnlyGoesBackAndAFailedTranslationDownloadStillRedraws()
        {
            // No server: the new language's translations cannot be downloaded.
            StartPhone();
            // The settings page is opened with no server running, so no translations can be
            // downloaded.
            OpenSettings();
            var settings = Phone.CurrentPage;
            var before = Phone.Invoke(() => ((ContentPage)settings).Content);

            TapText(Global.Language);
            // Picking the current language by its display name returns to settings with the same
            // content object, with no redraw.
            TapText(SettingsController.Languages[SettingsController.Language]);
            Assert.Same(settings, Phone.CurrentPage);
            Assert.Same(before, Phone.Invoke(() => ((ContentPage)settings).Content));

            TapText(Global.Language);
            // Deutsch is chosen while the download fails. The code still becomes "de" and the
            // content is still replaced.
            TapText("Deutsch");
            Assert.Same(settings, Phone.CurrentPage);
            Assert.Equal("de", SettingsController.CurrentLanguageCode);
            Assert.NotSame(before, Phone.Invoke(() => ((ContentPage)settings).Content));
        }

        [Fact]
        public void TheInitialViewChosenIsStoredAndIsThePageLoginGoesTo()
        {
            StartPhone();
            Phone.Launch();
            // Choosing product specifications stores it and closes the chooser back to GetStarted.
            Push(new InitialView());
            TapText(Global.ProductSpecifications);
            Assert.Equal(SettingInitialViewType.ProductSpecifications, SettingsController.InitialView);
            Assert.IsType<GetStarted>(Phone.CurrentPage);

            // Sign-in's "account not ready" alert leaves for the initial view.
            var login = new Login(LoginTarget.Profile);
            Push(login);
            // The alert's second button is run directly, and the app must land on ProdSpecsHome,
            // the initial view stored above.
            Phone.Invoke(() => login.FindByName<AlertDialogControl>("accountNotReadyAlertContainer").Button2Command.Execute(null));
            Assert.True(Phone.WaitIdle());
            Assert.IsType<ProdSpecsHome>(Phone.CurrentPage);
        }

        [Fact]
        public void TheRefreshDataChoiceDecidesWhetherToCheckForNewData()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            // The start's own check of the product data comes first.
            WaitFor(() => SettingsController.LastDataRefresh > DateTime.MinValue);
            Push(new RefreshData());

            TapText(Global.Never);
            Assert.Equal(SettingsRefreshDataType.Never, SettingsController.RefreshData);
            // Never means no check is needed, whatever the last refresh time.
            Assert.False(SettingsController.NeedToCheckForNewData());

            // The refresh time is reset so choosing Automatically starts a check, which sets the
            // time again.
            SettingsController.LastDataRefresh = DateTime.MinValue;
            Push(new RefreshData());
            TapText(Global.Automatically);
            Assert.Equal(SettingsRefreshDataType.Automatically, SettingsController.RefreshData);
            WaitFor(() => SettingsController.LastDataRefresh > DateTime.MinValue);

            Push(new RefreshData());
            TapText(Global.Weekly);
            // With a refresh just done, Weekly needs no check yet.
            Assert.False(SettingsController.NeedToCheckForNewData());
        }

        [Fact]
        public void TheTermsOfUseRowOpensTheTerms()
        {
            StartPhone();
            OpenSettings();
            TapText(Global.TermsUse);
            Assert.IsType<TermsOfUse>(Phone.CurrentPage);
            Assert.Contains(Global.PleaseReadTerms, Phone.Screen());
        }

        [Fact]
        public void FeedbackOpensTheSurveyOfTheLanguage()
        {
            StartPhone();
            SettingsController.Language = "fr";
            OpenSettings();
            TapText(Global.GiveFeedback);
            Assert.IsType<GiveFeedbackPage>(Phone.CurrentPage);
            TapText(Global.GiveFeedback);

            // The opened survey link ends with the analytics client id, and the test expects the
            // French survey once Language is "fr".
            string id = DependencyService.Get<IAnalytics>().GetClientId();
            Assert.Equal("https://onsite2.survey-host.example/xsurvey/17JT055/17JT055L1/Survey.aspx?sid=" + id, Phone.OpenedUris.Single());
        }

        [Fact]
        public void TheOtherScreensAndControlsOpen()
        {
            StartPhone();
            Phone.Launch();
            // Each with a text it shows.
            (Func<Page> Create, string Shows)[] pages =
            {
                (() => new Privacy(), Global.PrivacyYourInfo), (() => new Trademarks(), Global.PleaseReadTermsTrademarks),
                (() => new NewUpdate(), Global.RequestSupportTitle), (() => new Loading(), Global.Loading),
                (() => new PlaceholderPage("Billing"), "Billing"), (() => new Form(), "Country"), (() => new ProductList(), "Desktop"),
                (() => new ProductListCompare(), "Mobile"), (() => new Select(), "English"), (() => new SampleAlerts(), ""), (() => new Questions(), ""),
                (() => new ContentPage
                {
                    Content = new StackLayout
                    {
                        Children =
                        {
                            new DowntimeMessageControl(), new GetStartedTabsControl("GetStarted"), new PrimaryNavigation { SelectedTab = "GetSupport" },
                            new NavbarControl(), new CardsControl(), new IconHeader(), new PrideRia.Core.Views.Button { Text = "OK" },
                        }
                    }
                }, "OK"),
            };
            // Each page is built on the UI thread, pushed, checked for its text and popped. An
            // empty text always matches, so those pages are only checked to open. Errors collects
            // anything the screens threw.
            foreach (var (create, shows) in pages)
            {
                Push(Phone.Invoke(create));
                Assert.Contains(shows, Phone.Screen());
                Phone.Back();
            }
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void TheBottomBarHighlightsOnlyTheLastTabAndACardTakesABoundIcon()
        {
            StartPhone();
            Phone.Launch();
            var nav = Phone.Invoke(() => new PrimaryNavigation { SelectedTab = "Products" });
            // After Products, MyIntel is set, and only the last tab set is highlighted.
            Phone.Invoke(() => nav.SelectedTab = "MyIntel");
            Assert.True(nav.ViewModel.MyIntelSelected);
            Assert.False(nav.ViewModel.ProductsSelected);

            // The XAML binds the card's ImgSource to an anonymous object's Icon, and the bound
            // file name must reach the property.
            var host = Phone.Invoke(() => new ContentView { BindingContext = new { Icon = "icon_error.png" } }.LoadFromXaml(
                "<ContentView xmlns='http://xamarin.com/schemas/2014/forms' xmlns:views='clr-namespace:PrideRia.Core.Views;assembly=PrideRia'>"
                + "<views:CardsControl ImgSource='{Binding Icon}' /></ContentView>"));
            Assert.Equal("icon_error.png", ((CardsControl)host.Content).ImgSource);
        }

        [Fact]
        public void ASpinnerStopsOnceItsPageCloses()
        {
            StartPhone();
            Phone.Launch();
            var spinner = Phone.Invoke(() => new SpinnerControl());
            // The current frame is the file name of the spinner layout's second child image.
            Func<string> frame = () => Phone.Invoke(() => ((FileImageSource)((Image)((AbsoluteLayout)spinner.Content).Children[1]).Source).File);
            Push(Phone.Invoke(() => new ContentPage { Content = spinner }));
            var shown = frame();
            // While the page is shown the frame changes.
            WaitFor(() => frame() != shown);

            Phone.Back();
            // After Back, 300 ms let the spinner stop. The frame must then stay the same over
            // another 500 ms.
            Thread.Sleep(300);
            var closed = frame();
            Thread.Sleep(500);
            Assert.Equal(closed, frame());
        }
    }
}

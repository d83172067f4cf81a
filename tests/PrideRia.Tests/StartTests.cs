/*
 * Checks a first launch with the language set to German. The app should land on the GetStarted
 * page inside a NavigationPage and show the notice and the unpublishing message. Tapping the first
 * two screen elements should then open the support site and the product page for that language, in
 * that order.
 */
using PrideRia.Core.Controllers;
using PrideRia.Core.Resources;
using PrideRia.Core.Views;
using Xamarin.Forms;
using Xunit;

namespace PrideRia.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void StartShowsTheNoticeAndItsLinksOpenTheSitesOfTheLanguage()
        {
            StartPhone();
            // The language is set between StartPhone and Launch, so the launch already sees it.
            SettingsController.Language = "de";
            Phone.Launch();

            Assert.IsType<NavigationPage>(Phone.Invoke(() => Phone.App.MainPage));
            Assert.IsType<GetStarted>(Phone.CurrentPage);
            var screen = Phone.Screen();
            Assert.Contains(Global.Notice, screen);
            Assert.Contains(Global.UnpublishingMessage, screen);

            // Elements are tapped by their number on the screen, and OpenedUris records each
            // opened address in tap order.
            Phone.Tap(1);
            Phone.Tap(2);
            Assert.Equal(new[] { "https://supporttickets.intel.com/s/?language=de", SettingsController.ArkPageDictionary["de"] }, Phone.OpenedUris);
        }
    }
}

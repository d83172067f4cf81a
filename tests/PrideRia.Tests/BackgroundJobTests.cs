/*
 * Checks the jobs the app starts at launch against the test servers: the translation download and
 * its cache age, the API version and domain check, token refresh, and the database download chosen
 * by checksum. Tests change settings or server data before Phone.Launch so the start jobs see
 * them. Because these jobs run in the background, the tests poll with WaitFor. Token refresh and
 * the database update are also called directly. The last test serves a damaged download from its
 * own small web server.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Views;
using Xunit;

namespace PrideRia.Tests
{
    /// <summary>The jobs the app runs in the background at start, against the stand-in servers.</summary>
    public class BackgroundJobTests : PhoneTest
    {
        private const string LABEL = "ICS_CX_Processor_Legal_Notice";

        /// <summary>
        /// The expected label is read from the server's en-US labels. The es and fr tests also
        /// compare their caches against this text.
        /// </summary>
        private string ServerLabel => (string)ServerStore.DataFile("labels.json")["en-US"][LABEL];

        private static string CachedTranslations(string language)
        {
            // A missing cache file raises IOException and a missing result is null; both become
            // "", so the wait can poll before the file exists.
            try { return new FileHelper().GetCachedTranslations(language).GetAwaiter().GetResult() ?? ""; }
            catch (IOException) { return ""; }
        }

        [Fact]
        public void TranslationsAreDownloadedAtStartAndCached()
        {
            StartPhone(withServer: true);
            SignIn();
            SettingsController.Language = "es";
            Phone.Launch();

            WaitFor(() => CachedTranslations("es").Contains(ServerLabel));
            Assert.Equal(ServerLabel, LocalizationController.ApiTranslations.ICS_CX_Processor_Legal_Notice);
        }

        [Fact]
        public void ACacheOlderThanFourteenDaysIsRefreshed()
        {
            StartPhone(withServer: true);
            SignIn();
            SettingsController.Language = "fr";
            // A fr cache holding "old" and a timestamp 15 days back, past the 14-day limit, makes
            // launch download the translations again.
            new FileHelper().SaveTranslations("fr", "{\"" + LABEL + "\":\"old\"}").GetAwaiter().GetResult();
            SettingsController.DownloadedApiTranslationTimestamp = DateTime.UtcNow.AddDays(-15);
            Phone.Launch();

            WaitFor(() => CachedTranslations("fr").Contains(ServerLabel));
            // The timestamp is renewed to within the last minute.
            Assert.True(SettingsController.DownloadedApiTranslationTimestamp > DateTime.UtcNow.AddMinutes(-1));
        }

        [Fact]
        public void AServerAboveTheAppsApiVersionShowsApiUnsupported()
        {
            StartPhone(withServer: true);
            // Minimum version 2.0 is higher than the app's API version, so launch ends on the
            // unsupported page.
            ServerStore.ApiMinVersion = "2.0";
            Phone.Launch();

            WaitFor(() => Phone.CurrentPage is ApiUnsupported);
        }

        [Fact]
        public void ASupportedApiKeepsTheNoticeAndUsesTheAnnouncedDomain()
        {
            StartPhone(withServer: true);
            ServerStore.ApiDomain = "api.stand-in.example";
            Phone.Launch();

            // ApiDetail stays null until the check has run, and ?. lets the wait poll until then.
            WaitFor(() => SalesforceApiController.ApiDetail?.Domain == "api.stand-in.example");
            Assert.True(SalesforceApiController.ApiSupported());
            Assert.IsType<GetStarted>(Phone.CurrentPage);
        }

        [Fact]
        public void AnExpiredTokenIsRefreshed()
        {
            StartPhone(withServer: true);
            var (access, _) = SignIn();
            SettingsController.AccessTokenExpiration = DateTime.UtcNow.AddMinutes(-1);

            // Called directly, with no launch, so only the refresh itself is tested.
            ApiHelper.HandleRefreshTokenRequestAsync().GetAwaiter().GetResult();

            Assert.True(SalesforceApiController.LoggedIn());
            Assert.NotEqual(access, SettingsController.AccessToken);
        }

        [Fact]
        public void ARefusedRefreshClearsTheUsersData()
        {
            StartPhone(withServer: true);
            // Tokens the server does not know make the refresh fail. The app then clears the
            // user's data: it reports never logged in and the refresh token becomes "".
            SettingsController.AccessToken = "expired";
            SettingsController.RefreshToken = "unknown";
            SettingsController.AccessTokenExpiration = DateTime.UtcNow.AddMinutes(-1);

            ApiHelper.HandleRefreshTokenRequestAsync().GetAwaiter().GetResult();

            Assert.True(SalesforceApiController.NeverLoggedIn());
            Assert.Equal("", SettingsController.RefreshToken);
        }

        [Fact]
        public void ANewChecksumDownloadsTheDatabaseAndTheSameOneDownloadsNothing()
        {
            StartPhone(withServer: true);
            SettingsController.Language = "en";
            Phone.Launch();

            var database = Path.Combine(DataDir, "ArkDatabase", "en", "ark.sqlite");
            // The language hash is set once the download is stored, and DatabaseUpdating falls
            // once the job ends.
            WaitFor(() => SettingsController.DeviceDataBaseHashEn != "" && !ODataController.DatabaseUpdating);
            Assert.True(File.Exists(database));
            Assert.NotEmpty(SqliteController.Products);
            Assert.NotEmpty(SqliteController.CodeNames);

            // A second update that sees the same checksum changes neither the file's write time
            // nor the last-updated setting.
            var written = File.GetLastWriteTimeUtc(database);
            var updated = SettingsController.DatabaseLastUpdatedEn;
            ODataController.UpdateDatabaseIfOutOfDate().GetAwaiter().GetResult();
            Assert.Equal(written, File.GetLastWriteTimeUtc(database));
            Assert.Equal(updated, SettingsController.DatabaseLastUpdatedEn);
        }

        [Fact]
        public void ADatabaseThatFailsToDecodeFailsTheUpdateAndKeepsTheOldDatabase()
        {
            StartPhone(withServer: true);
            SettingsController.Language = "en";
            // A first update from the regular server leaves a good database to compare with
            // afterwards.
            Assert.True(new ODataController().UpdateDatabase().GetAwaiter().GetResult());
            var database = Path.Combine(DataDir, "ArkDatabase", "en", "ark.sqlite");
            var good = File.ReadAllBytes(database);

            // a download garbled after its first 16k characters
            var garbled = WebApplication.Create();
            garbled.Urls.Add("http://127.0.0.1:0");
            // Every entity answers with checksum "new", so the app sees a change. The "!" inserted
            // at index 20000 makes the base64 text invalid.
            garbled.MapGet("/API/v1_0/Products/{entity}", () => Results.Json(new { d = new { language = "en", checksum = "new", data_bin = Convert.ToBase64String(good).Insert(20000, "!") } }));
            garbled.StartAsync().GetAwaiter().GetResult();
            // Port 0 binds a free port, and after the start Urls holds the address that was
            // actually bound.
            SettingsController.ServerUrl = garbled.Urls.First();
            var update = new ODataController().UpdateDatabase();

            // The wait is bounded at 20 seconds. The update must report failure and leave the old
            // file byte for byte.
            Assert.True(update.Wait(TimeSpan.FromSeconds(20)));
            Assert.False(update.Result);
            Assert.Equal(good, File.ReadAllBytes(database));
            garbled.StopAsync().GetAwaiter().GetResult();
        }
    }
}

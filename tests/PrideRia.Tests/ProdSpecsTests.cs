using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Views;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace PrideRia.Tests
{
    /// <summary>
    /// Product specifications on the stand-in servers' catalogue: browse, compare, favorites and search.
    /// </summary>
    public class ProdSpecsTests : PhoneTest, IDisposable
    {
        /// <summary>Also fails a test whose screens crashed on the phone's UI thread.</summary>
        void IDisposable.Dispose()
        {
            // The errors are copied before base.Dispose disposes the phone. The assertion comes
            // after it, so the server is stopped and the data folder deleted even when errors fail
            // the test.
            var errors = Phone?.Errors.ToList() ?? new System.Collections.Generic.List<Exception>();
            base.Dispose();
            Assert.Empty(errors);
        }

        [Fact]
        public void BrowseFromHomeToTheSpecificationsOfAProduct()
        {
            StartAtProductSpecifications();
            OpenSeries();
            // The product's row in the series list opens its details home, from which each section
            // below is opened; Phone.Back returns there between sections.
            TapOn("Auklet A3-310 Processor");
            Assert.IsType<ProdSpecsDetailsHome>(Phone.CurrentPage);

            TapOn(Global.Specifications);
            Assert.IsType<ProdSpecsDetailsSpecs>(Phone.CurrentPage);
            // Specification rows print label and value joined by " / ", as in "Cores / 4".
            Assert.Contains("Cores / 4", Phone.Screen());
            Assert.Contains("Socket / SK-1800", Phone.Screen());

            Phone.Back();
            TapOn(Global.OrderingCompliance);
            Assert.Contains("BXA3310", Phone.Screen());

            Phone.Back();
            TapOn(Global.CompatibleProducts);
            Assert.Contains("Plover Desktop Board DB-200", Phone.Screen());
        }

        [Fact]
        public void WithoutTheProductDatabaseTheHomeOffersItsDownload()
        {
            // This test skips StartAtProductSpecifications so nothing waits for a database. With
            // refresh set to Never and the connection refreshed, the home must find no database
            // and show the NoDatabase alert.
            StartPhone(withServer: true);
            SettingsController.RefreshData = SettingsRefreshDataType.Never;
            SqliteController.RefreshConnection(); // as a fresh start finds it: no database file yet
            Phone.Launch();
            Phone.Invoke(() => Phone.App.MainPage = new NavigationPage(new ProdSpecsHome()));
            WaitFor(() => Phone.Screen().Contains(Global.NoDatabase));

            // The download App starts finishes on its own: the categories show and the alert goes.
            System.Threading.Tasks.Task.Run(() => ODataController.UpdateDatabaseIfOutOfDate()).Wait();
            // The download is run on a pool thread and awaited by the test. The home must then
            // show the categories and drop the alert on its own, with no tap.
            WaitFor(() => Phone.Screen().Contains("row: Processors"));
            Assert.DoesNotContain(Global.NoDatabase, Phone.Screen());

            // Missing once more: Retry download fetches it.
            Directory.Delete(Path.Combine(DataDir, "ArkDatabase"), true);
            // Refreshing after the folder is deleted makes the controller see the database as
            // missing again.
            SqliteController.RefreshConnection();
            Phone.Invoke(() => Phone.App.MainPage = new NavigationPage(new ProdSpecsHome()));
            WaitFor(() => Phone.Screen().Contains(Global.NoDatabase));
            // The download now points at an address it cannot reach, so the first retry ends in
            // the download error.
            SettingsController.ServerUrl = "http://127.0.0.1:9"; // the download fails once
            TapOn(Global.RetryDownloadingDatabase);
            WaitFor(() => Phone.Screen().Contains(Global.DownloadDatabaseErrorMessage));
            // The real server URL is restored before Retry, so the second attempt succeeds. The
            // closing asserts check that the categories show and that neither alert remains.
            SettingsController.ServerUrl = Server.Urls.First();
            TapOn(Global.Retry);
            WaitFor(() => Phone.Screen().Contains("row: Processors"));
            Assert.DoesNotContain(Global.NoDatabase, Phone.Screen());
            Assert.DoesNotContain(Global.DownloadDatabaseErrorMessage, Phone.Screen());
        }

        [Fact]
        public void ScreensOpenedWhileTheDatabaseIsUnreadableLoadOnRetry()
        {
            StartAtProductSpecifications();
            // One object of each kind is read while the database is readable, so the pages below
            // can be built later, when it is not.
            var processors = SqliteController.SharedInstance.GetTopLevelCategories().First(c => c.Name == "Processors");
            var series = SqliteController.SharedInstance.GetCategoryByArkId("90111").First();
            var codeName = SqliteController.CodeNames.First(c => c.Name == "Bramble Creek");
            var id = SqliteController.Products.First(p => p.Name == "Auklet A3-310 Processor").ProductId.ToString();
            var product = SqliteController.SharedInstance.GetProductsById(id, true).First();
            // Each entry pairs a page factory with a text that appears only once that page's data
            // has loaded.
            var pages = new (Func<Page> Create, string Shown)[]
            {
                (() => new ProdSpecsCategory(processors), "Auklet Processors"),
                (() => new ProdSpecsSeries(series), "Auklet A3-310 Processor"),
                (() => new ProdSpecsSeries(codeName), "Auklet A5-540K Processor"),
                (() => new ProdSpecsDetailsHome(new SeriesProduct(product), product.CategoryName), Global.OrderingCompliance),
            };
            var database = Path.Combine(DataDir, "ArkDatabase");
            foreach (var page in pages)
            {
                // Moving the folder away and refreshing the connection makes the database
                // unreadable while the page is created and loads.
                Directory.Move(database, database + ".away");
                SqliteController.RefreshConnection();
                Phone.Invoke(() => Phone.App.MainPage.Navigation.PushAsync(page.Create()));
                // WaitIdle lets the page's failed load finish before the screen is checked for the
                // missing text.
                Phone.WaitIdle();
                Assert.DoesNotContain(page.Shown, Phone.Screen());

                // The folder is moved back and the connection refreshed, so Retry must load the
                // content and remove the Retry control. Back pops the page, so each entry is
                // pushed onto the same stack.
                Directory.Move(database + ".away", database);
                SqliteController.RefreshConnection();
                TapOn(Global.Retry);
                Assert.Contains(page.Shown, Phone.Screen());
                Assert.DoesNotContain(Global.Retry, Phone.Screen());
                Phone.Back();
            }
        }

        [Fact]
        public void MarketSegmentTabsFilterTheSeries()
        {
            StartAtProductSpecifications();
            OpenSeries();

            // The A3-320U appears under the Mobile tab and the A3-310 under Desktop, and neither
            // appears under the other.
            TapOn(Global.Mobile);
            Assert.Contains("Auklet A3-320U Processor", Phone.Screen());
            Assert.DoesNotContain("Auklet A3-310 Processor", Phone.Screen());

            TapOn(Global.Desktop);
            Assert.DoesNotContain("Auklet A3-320U Processor", Phone.Screen());
            Assert.Contains("Auklet A3-310 Processor", Phone.Screen());

            // Taken out of the compare queue while the filter hides it: shown again, it is chosen anew.
            TapCheckBoxOf("Auklet A3-310 Processor");
            // The A3-310 is checked and then hidden by switching to Mobile. The queue, showing one
            // product, is opened and the product is unchecked there.
            TapOn(Global.Mobile);
            TapOn(Global.Compare + " / 1");
            TapCheckBoxOf("Auklet A3-310 Processor");
            Phone.Back();
            // Back on Desktop the row shows again and its box adds it anew, so the list holds
            // exactly one entry, neither zero nor two.
            TapOn(Global.Desktop);
            TapCheckBoxOf("Auklet A3-310 Processor");
            Assert.Single(SettingsController.ProductCompareList);
        }

        [Fact]
        public void TwoProductsAreComparedSideBySide()
        {
            StartAtProductSpecifications();
            OpenSeries();
            // One product is queued from the series list's check box, the other from its details
            // page through Add to compare.
            TapCheckBoxOf("Auklet A3-310 Processor");
            TapOn("Auklet A3-320U Processor");
            TapOn(Global.AddToCompare);
            Assert.Equal(2, SettingsController.ProductCompareList.Count);

            // The compare button carries the queue count, here "Compare / 2".
            TapOn(Global.Compare + " / 2");
            Assert.IsType<ProdSpecsCompareProductsQueue>(Phone.CurrentPage);
            TapOn(Global.CompareNow);
            Assert.IsType<ProdSpecsCompareProducts>(Phone.CurrentPage);
            Assert.Contains("Cores / 4", Phone.Screen());

            // The base frequencies differ: the row opens into one value per product.
            TapOn("Base Frequency");
            // Opening the row lists one value per product. The catalogue gives the A3-310 a base
            // frequency of 3.2 GHz.
            Assert.Matches(@"Auklet A3-320U Processor / \d", Phone.Screen());
            Assert.Matches(@"Auklet A3-310 Processor / 3\.2 GHz", Phone.Screen());

            // Back on the queue, which lists the products again; one product alone is not compared.
            Phone.Back();
            // Unchecking leaves one product, and Compare Now then stays on the queue page.
            TapCheckBoxOf("Auklet A3-320U Processor");
            TapOn(Global.CompareNow);
            Assert.IsType<ProdSpecsCompareProductsQueue>(Phone.CurrentPage);
            Assert.Single(SettingsController.ProductCompareList);
        }

        [Fact]
        public void TheCompareQueueHoldsAtMostThirtyProducts()
        {
            // No server is needed: the queue lives in the settings controller.
            StartPhone();
            // Ids 1 to 30 fill the queue exactly, and each add returns true.
            for (var id = 1; id <= 30; id++)
            {
                Assert.True(SettingsController.AddProductToCompare(new SeriesProduct { ProductId = id }));
            }

            Assert.True(HelperMethods.IsCompareQueueFull());
            // The 31st add is refused while the queue is full. Removing id 5 frees a place so 31
            // fits, and then adding 31 again returns false with the queue back at 30.
            Assert.False(SettingsController.AddProductToCompare(new SeriesProduct { ProductId = 31 }));
            Assert.True(SettingsController.RemoveProductFromCompare(new SeriesProduct { ProductId = 5 }));
            Assert.True(SettingsController.AddProductToCompare(new SeriesProduct { ProductId = 31 }));
            Assert.False(SettingsController.AddProductToCompare(new SeriesProduct { ProductId = 31 }));
        }

        [Fact]
        public void FavoritesAreListedAndKeptAcrossTheStartThatUpdatesThem()
        {
            StartAtProductSpecifications();
            OpenSeries();
            // The first star marks the series page itself. The second, after the A3-310 is opened,
            // marks that product, giving two favorites.
            TapStar();
            TapOn("Auklet A3-310 Processor");
            TapStar();
            Assert.Equal(2, HelperMethods.GetFavoritesCount());
            AssertFavoritesListed();

            // A start of the version that rebuilds the stored favorites (App.UpdateFavorites).
            SettingsController.HasUpdatedFavorites = false;
            // The phone is restarted on the same data folder with HasUpdatedFavorites cleared, so
            // the start rebuilds the stored favorites. The wait holds until that flag is set
            // again.
            Phone.Dispose();
            Phone = Phone.Start(DataDir);
            Phone.Output = TextWriter.Null;
            Phone.Launch();
            WaitFor(() => SettingsController.HasUpdatedFavorites);

            AssertFavoritesListed();

            // Chosen in the request-support wizard: a series is no end level, a product is.
            SignIn();
            // Favorites(true) is the request-support wizard's chooser, and choosing a product
            // there needs the session signed in just before.
            Phone.Invoke(() => Phone.App.MainPage = new NavigationPage(new Favorites(true)));
            WaitFor(() => Phone.Screen().Contains("row: Auklet A3-310 Processor"));
            // Tapping the series row leaves Favorites as the current page.
            TapOn("row: Auklet 3 Series");
            Assert.IsType<Favorites>(Phone.CurrentPage);

            // The product cannot be looked up while the session is gone; it can be chosen again after.
            ServerStore.Change(s => { s.AccessTokens.Clear(); s.RefreshTokens.Clear(); return 0; });
            // With every server token cleared, the lookup fails and a no-network alert appears.
            // Close dismisses it, SignIn saves a new session, and the same row then opens the
            // troubleshooting details.
            TapOn("row: Auklet A3-310 Processor");
            Assert.Contains(Global.NoNetworkConnection, Phone.Screen());
            TapOn(Global.Close);
            SignIn();
            TapOn("row: Auklet A3-310 Processor");
            Assert.IsType<RequestSupportTroubleshootingDetails>(Phone.CurrentPage);
        }

        [Fact]
        public void FavoriteIdentifiersNameTheIdAndTheKind()
        {
            StartPhone();
            // Identifiers read ";" + id + ":" + kind. A category uses its ArkId, a code name its
            // CodeNameId, and a series product its ProductId, so ArkId 70001 plays no part.
            Assert.Equal(";42:Category", HelperMethods.GetFavoriteIdentifier(new Category { ArkId = 42 }));
            Assert.Equal(";7:CodeName", HelperMethods.GetFavoriteIdentifier(new SearchDataResultCodeName { CodeNameId = 7 }));
            Assert.Equal(";3:SeriesProduct", HelperMethods.GetFavoriteIdentifier(new SeriesProduct { ProductId = 3, ArkId = 70001 }));

            // IsFavorite needs the whole identifier to match: the id 4 against 42 fails, and so
            // does the kind CodeName against Category.
            SettingsController.FavoritesList = ";42:Category";
            Assert.True(HelperMethods.IsFavorite(";42:Category"));
            Assert.False(HelperMethods.IsFavorite(";4:Category"));
            Assert.False(HelperMethods.IsFavorite(";42:CodeName"));
        }

        [Fact]
        public void SearchFindsProductsByNameAndCodeNames()
        {
            StartAtProductSpecifications();
            Phone.Invoke(() => Phone.App.MainPage.Navigation.PushAsync(new Search()));

            // The checked result raises the compare count to one, and tapping its name opens the
            // product's details home.
            Search("A5-510", "Auklet A5-510");
            TapCheckBoxOf("Auklet A5-510 Processor");
            Assert.Contains(Global.Compare + " / 1", Phone.Screen());
            TapOn("Auklet A5-510 Processor");
            Assert.IsType<ProdSpecsDetailsHome>(Phone.CurrentPage);
            Assert.Contains("Auklet A5-510 Processor", Phone.Screen());

            Phone.Back();
            // Lower-case "bramble" finds the Bramble Creek code name. Its page lists the series
            // products of that code name.
            Search("bramble", "Bramble Creek");
            TapOn("Bramble Creek");
            Assert.IsType<ProdSpecsSeries>(Phone.CurrentPage);
            Assert.Contains("Auklet A3-310 Processor", Phone.Screen());
            Assert.Contains("Auklet A5-540K Processor", Phone.Screen());

            // Text shortened at once, then cleared: no results of the longer text come back.
            Phone.Back();
            // The view model is taken from the page so both texts can be set in one UI-thread
            // call, faster than typing.
            var search = (SearchVM)Phone.CurrentPage.BindingContext;
            Phone.Invoke(() => { search.SearchText = "A5-510"; search.SearchText = "A5"; });
            // Half a second gives a search for "A5-510" time to finish. Its results must not
            // appear while the text is "A5".
            System.Threading.Thread.Sleep(500);
            Assert.DoesNotContain("Auklet A5-510", Phone.Screen());
            // Typing null clears the entry, and still no result of the longer text returns.
            Phone.Type(Number(Lines().Last(l => l.Contains("Entry:"))), null);
            Assert.DoesNotContain("Auklet A5-510", Phone.Screen());
        }

        [Fact]
        public void SearchFindsSupportRequestsAndReportsAFailedSearch()
        {
            StartAtProductSpecifications();
            // A case of the server's user is added before sign-in so the support-history search
            // can find it. The lambda returns 0 because Change takes a result.
            ServerStore.Change(s =>
            {
                s.Cases.Add(new CaseRecord
                {
                    CaseNumber = "10001", Subject = "Boot fails", Status = "Open", CaseType = "Technical", ContactName = ServerStore.UserName,
                    ContactEmail = ServerStore.UserEmail, ProductName = "Auklet A3-310 Processor", Created = DateTime.UtcNow, Modified = DateTime.UtcNow
                });
                return 0;
            });
            SignIn();
            Phone.Invoke(() => Phone.App.MainPage.Navigation.PushAsync(new Search()));
            // The search page's tabs switch the scope from product specifications to support
            // history.
            TapOn(Global.ProductSpecifications);
            TapOn(Global.SupportHistory);

            // "boot" matches the subject "Boot fails", and the case number appears as a result
            // that opens its summary.
            Search("boot", "10001");
            TapOn("10001");
            Assert.IsType<SupportRequestSummary>(Phone.CurrentPage);

            // The session ended on the server: the search says it failed.
            Phone.Back();
            // Clearing the tokens on the server leaves the phone's saved session invalid.
            // Switching to support history searches again and shows the search error.
            ServerStore.Change(s => { s.AccessTokens.Clear(); s.RefreshTokens.Clear(); return 0; });
            TapOn(Global.SupportHistory);
            Assert.Contains(Global.SearchErrorMessage, Phone.Screen());
        }

        #region Helpers

        /// <summary>
        /// Starts the app on the stand-in servers, waits for the product database it downloads at start and
        /// opens the product specifications the way Login.GotoInitialView does.
        /// </summary>
        private void StartAtProductSpecifications()
        {
            StartPhone(withServer: true);
            Phone.Launch();
            // A set LastDataRefresh with no update running means the download at start has
            // finished.
            WaitFor(() => SettingsController.LastDataRefresh > DateTime.MinValue && !ODataController.DatabaseUpdating);
            Phone.Invoke(() => Phone.App.MainPage = new NavigationPage(new ProdSpecsHome()));
            WaitFor(() => Phone.Screen().Contains("row: Processors")); // the categories load in the background
        }

        /// <summary>Home → category → family → series of the catalogue's "Auklet 3 Series".</summary>
        private void OpenSeries()
        {
            TapOn("Processors");
            TapOn("Auklet Processors");
            TapOn("Auklet 3 Series");
            Assert.IsType<ProdSpecsSeries>(Phone.CurrentPage);
        }

        private void AssertFavoritesListed()
        {
            // Favorites(false) is the plain list, as opposed to the wizard's chooser opened with
            // true.
            Phone.Invoke(() => Phone.App.MainPage = new NavigationPage(new Favorites(false)));
            Phone.WaitIdle();
            var screen = Phone.Screen();
            Assert.Contains("row: Auklet 3 Series", screen);
            Assert.Contains("row: Auklet A3-310 Processor", screen);
        }

        private void Search(string text, string found)
        {
            // Text is typed into the last Entry on screen, then the wait holds until the expected
            // text shows.
            Phone.Type(Number(Lines().Last(l => l.Contains("Entry:"))), text);
            WaitFor(() => Phone.Screen().Contains(found));
        }

        /// <summary>Taps the last element whose line shows the text.</summary>
        private void TapOn(string text)
        {
            // The last match is taken because a text can also appear earlier, for instance in a
            // page title.
            Phone.Tap(Number(Lines().Last(l => l.Contains(text))));
        }

        /// <summary>A product row's compare check box: the element after the product's name.</summary>
        private void TapCheckBoxOf(string product)
        {
            // Ending in "] " + product picks the row's name line over lines that contain the name
            // among other text. The check box carries the next element number.
            Phone.Tap(Number(Lines().Last(l => l.EndsWith("] " + product))) + 1);
        }

        /// <summary>The navbar's favorite star, through the page's own navbar.</summary>
        private void TapStar()
        {
            // The navbar's command runs on the UI thread instead of a tap, and WaitIdle lets its
            // work finish.
            Phone.Invoke(() => Phone.CurrentPage.FindByName<NavbarControl>("Navbar").ViewModel.SelectFavoriteCommand.Execute(null));
            Phone.WaitIdle();
        }

        /// <summary>
        /// The screen is split on '\n' with any '\r' trimmed. Only lines starting with "[n]" are
        /// numbered, tappable elements.
        /// </summary>
        private string[] Lines() => Phone.Screen().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => Regex.IsMatch(l, @"^\[\d+\]")).ToArray();

        /// <summary>
        /// For "[12] Processors" this returns 12.
        /// </summary>
        private static int Number(string line) => int.Parse(Regex.Match(line, @"^\[(\d+)\]").Groups[1].Value);

        #endregion
    }
}

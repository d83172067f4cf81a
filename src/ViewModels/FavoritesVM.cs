/*
 * Drives a favorites screen in one of two modes fixed at construction: browsing, where tapping a
 * favorite opens a product, category or code-name page, and choosing, where only end-level
 * products can be picked and are passed on to troubleshooting questions. Stored favorites come
 * from HelperMethods; when there are none, a sample list built from local SQLite categories is
 * shown instead. In choosing mode each product favorite's end-level flag is refreshed through
 * ConvertProduct, behind a network check, before the list is published. Taps reach ProductPage
 * through SelectedFavorite or ProductPageCommand, and _canSelect blocks further taps until that
 * path finishes.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using PrideRia.Core.Controllers;

namespace PrideRia.Core.ViewModels
{
    public class FavoritesVM : ViewModelBase
    {
        /// <summary>
        /// The collection the view binds to; it is replaced as a whole rather than edited, so each
        /// load raises one change notification.
        /// </summary>
        private ObservableCollection<Favorite> _favoritesList;
        /// <summary>
        /// The raw stored favorites from the last PopulateFavorites call; GetIsEndLevel updates
        /// these objects in place before copying them into FavoritesList.
        /// </summary>
        private List<Favorite> _favorites;
        private bool _noFavorites;
        private bool _spinnerVisible;
        private bool _showErrorMessage;
        private bool _showQuestionsErrorMessage;
        /// <summary>
        /// ChooseFavorite and NotChooseFavorite are always set as opposites in the constructor,
        /// giving the view a positive flag for each mode.
        /// </summary>
        private bool _chooseFavorite;
        private bool _notChooseFavorite;
        private bool _showNoNetworkErrorMessage;
        private bool _showNoNetworkNavigateErrorMessage;
        public ObservableCollection<Favorite> FavoritesList
        {
            get { return _favoritesList; }
            set { SetField(ref _favoritesList, value); }
        }

        public bool NoFavorites
        {
            get { return _noFavorites; }
            set { SetField(ref _noFavorites, value); }
        }

        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value); }
        }

        public bool ShowQuestionsErrorMessage
        {
            get { return _showQuestionsErrorMessage; }
            set { SetField(ref _showQuestionsErrorMessage, value); }
        }

        public bool ChooseFavorite
        {
            get { return _chooseFavorite; }
            set { SetField(ref _chooseFavorite, value); }
        }

        public bool NotChooseFavorite
        {
            get { return _notChooseFavorite; }
            set { SetField(ref _notChooseFavorite, value); }
        }
        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }

        public bool ShowNoNetworkNavigateErrorMessage
        {
            get { return _showNoNetworkNavigateErrorMessage; }
            set { SetField(ref _showNoNetworkNavigateErrorMessage, value); }
        }
        /// <summary>
        /// Holds the product whose troubleshooting navigation failed; set together with
        /// ShowQuestionsErrorMessage in SelectFavorite.
        /// </summary>
        private SalesforceProduct _getCommandParameter;
        public SalesforceProduct GetCommandParameter
        {
            get { return _getCommandParameter; }
            set { SetField(ref _getCommandParameter, value); }
        }
        /// <summary>
        /// Holds the favorite whose navigation failed for lack of network or a failed conversion;
        /// set together with ShowNoNetworkNavigateErrorMessage.
        /// </summary>
        private Favorite _getProductPageCommandParameter;
        public Favorite GetProductPageCommandParameter
        {
            get { return _getProductPageCommandParameter; }
            set { SetField(ref _getProductPageCommandParameter, value); }
        }



        /// <summary>
        /// The getter always returns null, so the binding never keeps a selection and the setter
        /// acts only as a trigger. It ignores null and any tap while _canSelect is false, and
        /// clears _canSelect before calling ProductPage, which is async void and returns at its
        /// first await.
        /// </summary>
        public Favorite SelectedFavorite { get { return null; } set { if (_canSelect && value != null) { _canSelect = false; ProductPage(value); } } }

        public ICommand RetryCommand { get; protected set; }
        public ICommand CloseAlertAndRedirectCommand { get; protected set; }
        public ICommand CloseAlertCommand { get; protected set; }
        public ICommand SelectCommand { get; protected set; }
        public ICommand ProductPageCommand { get; protected set; }
        /// <summary>
        /// True when a new selection may start; each finishing branch of ProductPage and
        /// SelectFavorite sets it back to true.
        /// </summary>
        private bool _canSelect = true;
        /// <summary>
        /// Commands are wired before PopulateFavorites runs, so the list starts loading during
        /// construction; RetryCommand reruns the whole load.
        /// </summary>
        public FavoritesVM(bool chooseFavorite)
        {
	        ChooseFavorite = chooseFavorite;
	        NotChooseFavorite = !chooseFavorite;
            CloseAlertAndRedirectCommand = new Command(CloseAlertAndRedirect);
            CloseAlertCommand = new Command(CloseAlert);
            RetryCommand = new Command(PopulateFavorites);
            SelectCommand = new Command<SalesforceProduct>(SelectFavorite);
            ProductPageCommand = new Command<Favorite>(ProductPage);
            PopulateFavorites();

        }

        /// <summary>
        /// Has three outcomes. With no stored favorites it shows the sample list and sets
        /// NoFavorites. In choosing mode it needs a network connection and starts GetIsEndLevel
        /// without awaiting it, so it returns before FavoritesList is set. In browsing mode it
        /// shows the stored list at once. The no-network return leaves NoFavorites and
        /// FavoritesList as they were.
        /// </summary>
        public void PopulateFavorites()
        {
            _favorites = HelperMethods.GetFavorites();
            if (_favorites.Count == 0)
            {
                FavoritesList = new ObservableCollection<Favorite>(GetExampleFavoritesList());
                NoFavorites = true;
            }
            else
            {
                if (ChooseFavorite)
                {
                    if (!NetworkController.SharedInstance.NetworkConnected)
                    {
                        ShowNoNetworkErrorMessage = true;
                        return;
                    }
                    Task.Run(async () =>
                    {
                        await GetIsEndLevel();
                    });
                }
                else
                {
	                FavoritesList = new ObservableCollection<Favorite>(_favorites);
                }
                NoFavorites = false;
            }
        }


        /// <summary>
        /// Runs off the calling thread through Task.Run in PopulateFavorites.
        /// </summary>
        public async Task GetIsEndLevel()
        {
            try
            {
                // Clears earlier error flags before showing the spinner, so a retry starts from a
                // clean alert state.
                ShowErrorMessage = false;
                ShowNoNetworkErrorMessage = false;
                SpinnerVisible = true;
                // Only Product favorites are converted; other types keep whatever IsEndLevel they
                // already had.
                foreach(var favorite in _favorites.Where(favorite => favorite.Type == typeof(Product))) { 
                    // A failure on one favorite is reported silently and marks only that favorite
                    // as not end-level, so the loop continues with the rest. A null result from
                    // ConvertProduct also gives false.
                    try
                    {
                        var product = await HelperMethods.ConvertProduct(new SeriesProduct(favorite));
                        favorite.IsEndLevel = product != null && product.IsEndLevel;
                    }
                    catch (Exception e)
                    {
                        HelperMethods.ReportSilentError("GetIsEndLevel:ConvertProduct failed", e);
                        favorite.IsEndLevel = false;
                    }
                }

	            FavoritesList = new ObservableCollection<Favorite>(_favorites);
                SpinnerVisible = false;
            }
            catch (Exception e)
            {
                // A failure outside the per-item handling shows the general error alert instead of
                // the list.
                HelperMethods.ReportUserError("GetIsEndLevel:Failed", e);
                ShowErrorMessage = true;
            }
        }
        /// <summary>
        /// In choosing mode, an end-level favorite is converted to a SalesforceProduct and handed
        /// to SelectFavorite, which re-enables selection itself. A non-end-level favorite only
        /// re-enables selection. In browsing mode it pushes a page chosen by favorite.Type.
        /// </summary>
        public async void ProductPage(Favorite favorite)
        {
	        if(favorite == null) { return; }
            if (ChooseFavorite)
            {
                if (favorite.IsEndLevel) { 
                    // Without a network connection it stores the favorite for the alert and resets
                    // the spinner and selection guard on the main thread.
                    if (!NetworkController.SharedInstance.NetworkConnected)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GetProductPageCommandParameter = favorite;
                            ShowNoNetworkNavigateErrorMessage = true;
                            SpinnerVisible = false;
                            _canSelect = true;
                        });
                        return;
                    }
                    SalesforceProduct product;
                    try
                    {
                        product = await HelperMethods.ConvertProduct(new SeriesProduct(favorite));
                    }
                    catch (Exception e)
                    {
                        HelperMethods.ReportUserError("ProductPage:ConvertProduct failed", e);
                        GetProductPageCommandParameter = favorite;
                        ShowNoNetworkNavigateErrorMessage = true;
                        _canSelect = true;
                        return;
                    }
                    SelectFavorite(product);
                }
                else
                {
                    _canSelect = true;
                }
            }
            else
            {
                SpinnerVisible = true;
                // Each known type is rebuilt from the favorite into its model object: a product
                // opens its details page under its top-level category, while a category or a
                // code-name search row opens the series page.
                if (favorite.Type == typeof(Product))
                {
                    var product = new SeriesProduct(favorite);
                    await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsDetailsHome(product, product.TopLevelCategory));
                    SpinnerVisible = false;
                }
                else if (favorite.Type == typeof(Category))
                {
                    var category = new Category(favorite);
                    await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsSeries(category));
                    SpinnerVisible = false;
                }
                else if (favorite.Type == typeof(SearchDataResultCodeName))
                {
                    var rowData = new SearchDataResultCodeName(favorite);
                    await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsSeries(rowData));
                    SpinnerVisible = false;
                }
                else
                {
                    // An unknown type pushes no page but is reported, so the spinner still has to
                    // be cleared here.
                    SpinnerVisible = false;
                    HelperMethods.ReportUserError($"ProductPage:Unexepected favorite type {favorite.Type}", null);
                }
                _canSelect = true;
            }
        }

        /// <summary>
        /// Runs on the main thread. The finally block clears the spinner and re-enables selection
        /// whether navigation succeeded or failed. A failure keeps the product in
        /// GetCommandParameter and shows the questions error alert.
        /// </summary>
        private void SelectFavorite(SalesforceProduct product)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    ShowQuestionsErrorMessage = false;
                    SpinnerVisible = true;
                    await new RequestSupportRouter().GotoTroubleshootingQuestions(product);
                }
                catch (Exception e)
                {
                    HelperMethods.ReportUserError("SelectFavorite:Failed", e);
                    GetCommandParameter = product;
                    ShowQuestionsErrorMessage = true;
                }
                finally
                {
                    SpinnerVisible = false;
                    _canSelect = true;
                }
            });
        }

        /// <summary>
        /// Looks up five fixed category IDs in the SQLite store, one at a time. A lookup that
        /// throws is reported silently and treated as empty. The first match of each lookup is
        /// added in the order shown, so the result holds between zero and five favorites. For
        /// example, if only the second and fifth lookups find something, the list has two entries
        /// in that order.
        /// </summary>
        private static List<Favorite> GetExampleFavoritesList()
        {
            List<Favorite> favorites = new List<Favorite>();
            IEnumerable<Category> mobileCategories;
            try
            {
                mobileCategories = SqliteController.SharedInstance.GetCategoryByArkId("123588");
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("GetCategoryByArkId(123588) failed", e);
                mobileCategories = new List<Category>();
            }
            IEnumerable<Category> desktopCategories;
            try
            {
                desktopCategories = SqliteController.SharedInstance.GetCategoryByArkId("122593");
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("GetCategoryByArkId(122593) failed", e);
                desktopCategories = new List<Category>();
            }
            IEnumerable<Category> thirdCategories;
            try
            {
                thirdCategories = SqliteController.SharedInstance.GetCategoryByArkId("125191");
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("GetCategoryByArkId(125191) failed", e);
                thirdCategories = new List<Category>();
            }
            IEnumerable<Category> fourthCategories;
            try
            {
                fourthCategories = SqliteController.SharedInstance.GetCategoryByArkId("129706");
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("GetCategoryByArkId(129706) failed", e);
                fourthCategories = new List<Category>();
            }
            IEnumerable<Category> IOTKitsCategories;
            try
            {
                IOTKitsCategories = SqliteController.SharedInstance.GetCategoryByArkId("99743");
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("GetCategoryByArkId(99743) failed", e);
                IOTKitsCategories = new List<Category>();
            }

            var MobileCategory = mobileCategories.FirstOrDefault();
            if (MobileCategory != null)
            {
                favorites.Add(new Favorite(MobileCategory));
            }

            var DesktopCategory = desktopCategories.FirstOrDefault();
            if (DesktopCategory != null)
            {
                favorites.Add(new Favorite(DesktopCategory));
            }

            var thirdCategory = thirdCategories.FirstOrDefault();
            if (thirdCategory != null)
            {
                favorites.Add(new Favorite(thirdCategory));
            }

            var fourthCategory = fourthCategories.FirstOrDefault();
            if (fourthCategory != null)
            {
                favorites.Add(new Favorite(fourthCategory));
            }
            var kitsCategory = IOTKitsCategories.FirstOrDefault();
            if (kitsCategory != null)
            {
                favorites.Add(new Favorite(kitsCategory));
            }

            return favorites;
        }

        /// <summary>
        /// Hides the general error and replaces the whole main page with a new navigation page
        /// rooted at GetSupportHome, discarding the current navigation stack.
        /// </summary>
        private void CloseAlertAndRedirect()
        {
            ShowErrorMessage = false;
            Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new GetSupportHome());
        }

        /// <summary>
        /// Hides only the questions and navigate alerts; ShowErrorMessage and
        /// ShowNoNetworkErrorMessage are left as they are.
        /// </summary>
        private void CloseAlert()
        {
            ShowQuestionsErrorMessage = false;
            ShowNoNetworkNavigateErrorMessage = false;
        }
    }
}

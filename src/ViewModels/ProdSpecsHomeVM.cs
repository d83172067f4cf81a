/*
 * Drives the product-specifications home screen. It lists top-level categories read through
 * SqliteController, shows how many products are queued for comparison, and offers a database
 * update when newer data exists. The constructor wires the commands and the MessagingCenter
 * subscriptions. If a database update is already running, it shows the spinner and waits for the
 * done-updating message before calling LoadScreenAsync; otherwise it loads at once on a background
 * task. UpdateData, load failures and the update-failed message set the error flags that the close
 * and retry commands clear or act on.
 */
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Views;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class ProdSpecsHomeVM : ViewModelBase
    {
        public ObservableCollection<TopLevelCategory> TopLevelCategories
        {
            get
            {
                return _topLevelCategories;
            }

            set
            {
                SetField(ref _topLevelCategories, value);
            }
        }

        /// <summary>
        /// True when ODataController reports the local database is not up to date; set false after
        /// a successful update or when offline.
        /// </summary>
        public bool DataAvailable
        {
            get
            {
                return _dataAvailable;
            }

            set
            {
                SetField(ref _dataAvailable, value);
            }
        }

        public bool SpinnerVisible
        {
            get
            {
                return _spinnerVisible;
            }

            set
            {
                SetField(ref _spinnerVisible, value);
            }
        }

        public bool ShowNoNetworkErrorMessage
        {
            get
            {
                return _showNoNetworkErrorMessage;
            }

            set
            {
                SetField(ref _showNoNetworkErrorMessage, value);
            }
        }

        public string LastUpdated
        {
            get
            {
                return _lastUpdated;
            }

            set
            {
                SetField(ref _lastUpdated, value);
            }
        }

        /// <summary>
        /// Selecting a category in the view sets this property, which only navigates; the getter
        /// returns null, so the view model keeps no selection.
        /// </summary>
        public TopLevelCategory SelectedProductSpecification
        {
            get
            {
                return null;
            }

            set
            {
                ProductSpecificationsCategoryPage(value);
            }
        }

        public int CompareProductCount
        {
            get
            {
                return _compareProductCount;
            }

            set
            {
                SetField(ref _compareProductCount, value);
            }
        }

        public bool CompareVisible
        {
            get
            {
                return _compareVisible;
            }

            set
            {
                SetField(ref _compareVisible, value);
            }
        }

        public bool ShowErrorMessage
        {
            get
            {
                return _showErrorMessage;
            }

            set
            {
                SetField(ref _showErrorMessage, value);
            }
        }

        public bool ShowDatabaseErrorMessage
        {
            get
            {
                return _showDatabaseErrorMessage;
            }

            set
            {
                SetField(ref _showDatabaseErrorMessage, value);
            }
        }

        public string DatabaseErrorDescription
        {
            get
            {
                return _databaseErrorDescription;
            }

            set
            {
                SetField(ref _databaseErrorDescription, value);
            }
        }

        public ICommand CompareQueueCommand { get; protected set; }

        public ICommand UpdateDatabaseCommand { get; protected set; }

        public ICommand CloseAlertCommand { get; protected set; }

        public ICommand RetryUpdateCommand { get; protected set; }

        public ICommand CloseNoNetworkErrorCommand { get; protected set; }

        public ICommand RetryDownloadCommand { get; protected set; }

        public ICommand CloseDatabaseErrorCommand { get; protected set; }

        ObservableCollection<TopLevelCategory> _topLevelCategories;
        bool _dataAvailable;
        bool _spinnerVisible;
        bool _showNoNetworkErrorMessage;
        string _lastUpdated;
        int _compareProductCount;
        bool _compareVisible;
        bool _showErrorMessage;
        bool _showDatabaseErrorMessage;
        string _databaseErrorDescription;

        public ProdSpecsHomeVM()
        {
            // An update already in progress keeps the spinner on; this value also decides below
            // whether to load now or wait for the done-updating message.
            SpinnerVisible = ODataController.DatabaseUpdating;

            // Update, retry-update and retry-download all run the same UpdateData, so each one
            // resets every error flag before trying again.
            UpdateDatabaseCommand = new Command(async () => await UpdateData());

            CompareQueueCommand = new Command(async () => await CompareQueue());

            CloseAlertCommand = new Command(CloseAlert);

            RetryUpdateCommand = new Command(async () => await UpdateData());

            CloseNoNetworkErrorCommand = new Command(() =>
            {
                ShowNoNetworkErrorMessage = false;
            });

            RetryDownloadCommand = new Command(async () => await UpdateData());

            CloseDatabaseErrorCommand = new Command(() =>
            {
                // Closing the database error leaves this screen through LoginRouter instead of
                // only hiding the flag.
                new LoginRouter().GotoMyIntelHome();
            });

            //Subscribe to messagingcenter to close spinner when database updating
            MessagingCenter.Subscribe
            <MessagingHelper>(this, MessagingHelper.MessagesDictionary[MessageKeys.RefreshCompare], (sender) =>
            {
                // Handlers post their work with BeginInvokeOnMainThread, so bound properties
                // change on the UI thread whichever thread sent the message.
                Device.BeginInvokeOnMainThread(RefreshCompare);
            });

            MessagingCenter.Subscribe
            <ODataController>(this, ODataController.MessagesDictionary[MessageKeys.DatabaseDoneUpdating], (sender) =>
            {
                Device.BeginInvokeOnMainThread( async () => 
                {
                    // LoadScreenAsync hides the spinner itself, then reloads the categories from
                    // the freshly updated database.
                    await LoadScreenAsync();
                });
            });

            MessagingCenter.Subscribe
            <ODataController>(this, ODataController.MessagesDictionary[MessageKeys.DatabaseUpdateFailed], (sender) =>
            {
                // A failed background update shows the update error and hides the spinner.
                Device.BeginInvokeOnMainThread(ShowUpdateAlert);
            });

            if (!SpinnerVisible)
            {
                // Loads off the UI thread so construction returns immediately; the new-data check
                // inside is posted back to the main thread.
                Task.Run(async () =>
                {
                    await LoadScreenAsync();
                });
            }

        }

        public async Task LoadScreenAsync()
        {
            // Cleared first because this also runs right after a background update has finished.
            SpinnerVisible = false;

            //First setup the page with browsing categories
            try
            {
                //Refresh table of contents
                var tCategories = SqliteController.SharedInstance.GetTopLevelCategories();
                TopLevelCategories = new ObservableCollection<TopLevelCategory>(tCategories);
                // Cleared only after the query succeeds, so an earlier database error stays
                // visible until a load works.
                ShowDatabaseErrorMessage = false;
                
                //Product compare visibilities
                CompareProductCount = SettingsController.ProductCompareList.Count;
                CompareVisible = CompareProductCount > 0;
            }
            catch (Exception ex)
            {
                HelperMethods.DebugLog($"GetTopLevelCategories failed: {ex}");
                // Picks one of four messages. A database file present with the network up gives
                // BadDatabase, and no file with the network up gives NoDatabase. The NoNetwork
                // variants cover the same two cases offline. Returning here skips the new-data
                // check.
                var tFileExists = await new FileHelper().DoesDatabaseFileExist();
                if (NetworkController.SharedInstance.NetworkConnected)
                {
                    DatabaseErrorDescription = tFileExists ? Resources.Global.BadDatabase : Resources.Global.NoDatabase;
                }
                else
                {
                    DatabaseErrorDescription = tFileExists ? Resources.Global.BadDatabaseNoNetwork : Resources.Global.NoDatabaseNoNetwork;
                }
                ShowDatabaseErrorMessage = true;
                return;
            }
            //Secondly check for new data if the refresh setting is never or WiFi only
            //This should run last so that it does not hold up loading the page
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Under any other refresh setting this returns, and DataAvailable keeps its
                // previous value.
                if (!(SettingsController.RefreshData == SettingsRefreshDataType.Never ||
                    SettingsController.RefreshData == SettingsRefreshDataType.AutomaticallyWiFiOnly))
                {
                    return;
                }

                if (NetworkController.SharedInstance.NetworkConnected)
                {
                    DataAvailable = await CheckForNewData();
                }
                else
                {
                    // Offline, no update can be offered, so the prompt is hidden.
                    DataAvailable = false;
                }
                return;
            });
        }

        /// <summary>
        /// Refreshes LastUpdated as a side effect before asking ODataController whether the
        /// database is out of date; the returned bool becomes DataAvailable.
        /// </summary>
        public async Task<bool> CheckForNewData()
        {
            //Refresh datalastupdated in case it changed while out of the app
            LastUpdated = GetLastUpdated();

            //Determine if the database has a new data available
            return await ODataController.DatabaseNotUpToDate();
        }

        /// <summary>
        /// Builds the last-updated text from whole days since the update, since TimeSpan.Days
        /// truncates. Example: 10 days gives LastUpdatedTime with the short date and a 12-hour
        /// time. 1 day 20 hours counts as 1 and gives LastUpdatedDay. 0 days and 2 to 7 days give
        /// LastUpdatedDays with the count, so exactly 7 days still uses the count form and 8
        /// switches to the date.
        /// </summary>
        public string GetLastUpdated()
        {
            var tDateLastUpdated = SettingsController.DatabaseLastUpdated();
            TimeSpan timeSinceUpdate = DateTime.Now - tDateLastUpdated;

            if (timeSinceUpdate.Days > 7)
            {
                return Resources.Global.LastUpdatedTime.Replace("{date}", tDateLastUpdated.Date.ToString("d")).Replace("{time}", tDateLastUpdated.ToString("hh:mm tt"));
            }
            else if (timeSinceUpdate.Days == 1)
            {
                return Resources.Global.LastUpdatedDay.Replace("{day}", timeSinceUpdate.Days.ToString()).Replace("{time}", tDateLastUpdated.ToString("hh:mm tt"));
            }
            else
            {
                return Resources.Global.LastUpdatedDays.Replace("{days}", timeSinceUpdate.Days.ToString()).Replace("{time}", tDateLastUpdated.ToString("hh:mm tt"));
            }
        }

        public void ProductSpecificationsCategoryPage(TopLevelCategory topLevelCategory)
        {
            if (topLevelCategory == null)
            {
                return;
            }

            // PushAsync is not awaited, so this returns before the category page is shown.
            Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsCategory(topLevelCategory));
        }

        public async Task UpdateData()
        {
            // Every error banner is hidden and the spinner shown before the attempt, so only the
            // outcome of this run is visible.
            ShowNoNetworkErrorMessage = false;
            ShowDatabaseErrorMessage = false;
            ShowErrorMessage = false;
            SpinnerVisible = true;

            var tOData = new ODataController();

            if (NetworkController.SharedInstance.NetworkConnected)
            {
                // UpdateDatabase returning false shows the generic update error; true means the
                // data is current, so the new-data prompt is cleared.
                if (!await tOData.UpdateDatabase())
                {
                    ShowErrorMessage = true;
                }
                else //Update worked
                {
                    DataAvailable = false;
                }
            }
            else
            {
                // No attempt is made offline; the no-network banner is shown instead.
                ShowNoNetworkErrorMessage = true;
            }

            SpinnerVisible = false;
        }

        //Load the compare queue page
        public async Task CompareQueue()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsCompareProductsQueue());
        }

        /// <summary>
        /// Runs on every RefreshCompare broadcast and re-reads the stored compare list, so the
        /// count and the compare button match it.
        /// </summary>
        void RefreshCompare()
        {
            //Set compare visibilities
            CompareProductCount = SettingsController.ProductCompareList.Count;

            CompareVisible = CompareProductCount > 0;
        }

        void ShowUpdateAlert()
        {
            ShowErrorMessage = true;

            SpinnerVisible = false;
        }

        //Handles closing the update error alert
        void CloseAlert()
        {
            ShowErrorMessage = false;
        }
    }
}

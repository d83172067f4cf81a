/*
 * Drives the detail page of one series product: favorite state, membership in the compare queue,
 * and which detail sections have data. The constructor reads favorite and compare state and builds
 * every command. It calls LoadData to query order specs and the three compatible-product lists
 * through SqliteController. It then subscribes to favorite, compare-refresh and request-support
 * error messages. Compare toggling changes SettingsController and broadcasts RefreshCompare. This
 * instance also receives that broadcast, and its RefreshCompare recomputes queue fullness and
 * re-enables or disables the toggle command. Two error flags back two alerts: one for failed data
 * loads, one for failed navigation to request support.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

using PrideRia.Core.Models;
using PrideRia.Core.Controllers;
using PrideRia.Core.Views;
using PrideRia.Core.Helpers;
using System.Linq;

namespace PrideRia.Core.ViewModels
{
    public class ProdSpecsDetailsHomeVM : ViewModelBase
    {
        private bool _compareQueueFull;
        private bool _isFavorite;
        private int _compareProductCount;
        private bool _compareVisible;
        private bool _orderSpecsVisible;
        private bool _compatibleProductsVisible;
        private bool _spinnerVisible;
        private bool _showRequestSupportErrorMessage;
        private bool _showLoadDataMessage;
        /// <summary>
        /// The CanExecute source for ToggleCompareCommand. The command reads it on each query, so
        /// after changing it ChangeCanExecute has to be raised.
        /// </summary>
        private bool _toggleCompareAllowed;

        // INotifyPropertyChanged
        public string ImageSource { set; get; }
        public string ImageDisplayText { set; get; }
        public string ImageSubText { set; get; }
        public bool IsSubHeadVisible { set; get; }

        public bool CompareQueueFull
        {
            set { SetField(ref _compareQueueFull, value); }
            get { return _compareQueueFull; }
        }

        public bool IsFavorite
        {
            set
            {
                SetField(ref _isFavorite, value);
            }
            get { return _isFavorite; }
        }

        public SeriesProduct SeriesProduct { get; set; }

        public bool CanExecuteProperty { get; set; }

        public int CompareProductCount
        {
            set { SetField(ref _compareProductCount, value); }
            get { return _compareProductCount; }
        }

        public bool CompareVisible
        {
            set { SetField(ref _compareVisible, value); }
            get { return _compareVisible; }
        }

        public bool OrderSpecsVisible
        {
            set { SetField(ref _orderSpecsVisible, value); }
            get { return _orderSpecsVisible; }
        }

        public bool CompatibleProductsVisible
        {
            set { SetField(ref _compatibleProductsVisible, value); }
            get { return _compatibleProductsVisible; }
        }

        public bool SpinnerVisible
        {
            set
            {
                SetField(ref _spinnerVisible, value);
            }
            get { return _spinnerVisible; }
        }

        public bool ShowRequestSupportErrorMessage
        {
            set { SetField(ref _showRequestSupportErrorMessage, value); }
            get { return _showRequestSupportErrorMessage; }
        }

        public bool ShowLoadDataMessage
        {
            set { SetField(ref _showLoadDataMessage, value); }
            get { return _showLoadDataMessage; }
        }

        public ICommand GetProductDetailsSpecificationsPage { protected set; get; }

        public ICommand ToggleCompareCommand { protected set; get; }

        public ICommand GoToRequestSupportPage { protected set; get; }

        public ICommand RetryLoadDataCommand { protected set; get; }

        public ICommand CompareQueueCommand { protected set; get; }

        public ICommand CloseLoadDataAlertCommand { protected set; get; }

        public ICommand CloseRequestSupportAlertCommand { protected set; get; }

        // INotifyPropertyChanged
        public ProdSpecsDetailsHomeVM(ContentPage hostPage, SeriesProduct product, string topLevelCategory)
        {
            SeriesProduct = product;
            // Starts from the stored favorite state. Later changes arrive through the SaveFavorite
            // and RemoveFavorite messages subscribed below.
            IsFavorite = HelperMethods.IsFavorite(HelperMethods.GetFavoriteIdentifier(SeriesProduct));
            ImageSource = topLevelCategory ?? "";
            // The returned array must hold at least two entries: the first is the headline and the
            // second is the subheading. The subheading row is shown only when the second entry is
            // non-empty.
            string[] displayText = HelperMethods.GetDisplayText(SeriesProduct.Name);
            ImageDisplayText = displayText[0];
            ImageSubText = displayText[1];
            IsSubHeadVisible = !string.IsNullOrEmpty(ImageSubText);

            // Syncs the product's compare flag with the stored queue, so a product queued on
            // another page shows as selected here.
            SeriesProduct.IsSelectedForCompare = SettingsController.IsInCompareList(SeriesProduct);
            CompareQueueFull = HelperMethods.IsCompareQueueFull();
            CompareProductCount = SettingsController.ProductCompareList.Count;
            CompareVisible = CompareProductCount > 0;
            // Toggling stays allowed when the product is already queued (so it can be removed) or
            // when there is room to add it. Example: full queue and product not queued gives false
            // || false, so the toggle is disabled.
            _toggleCompareAllowed = SeriesProduct.IsSelectedForCompare || !CompareQueueFull;

            GetProductDetailsSpecificationsPage = new Command<string>(async page =>
            {
                 await ProductDetailsSpecificationsPage(page);
            });

            // The second lambda is the CanExecute check. It returns the cached flag and doesn't
            // recompute it.
            ToggleCompareCommand = new Command(() =>
            {
                ToggleCompare();
            }, () => { return _toggleCompareAllowed; });

            GoToRequestSupportPage = new Command(() =>
            {
                RequestSupportPage(hostPage);
            });

            RetryLoadDataCommand = new Command(() =>
            {
                LoadData();
            });

            CompareQueueCommand = new Command(() =>
            {
                CompareQueue();
            });

            CloseLoadDataAlertCommand = new Command(async () =>
            {
                await CloseLoadDataErrorAlert();
            });

            CloseRequestSupportAlertCommand = new Command(() =>
            {
                CloseRequestSupportErrorAlert();
            });

            // Loads after the commands exist, so the retry and close commands of the load-error
            // alert can be used as soon as it shows.
            LoadData();

            // Both favorite handlers compare the message argument with this product's identifier,
            // so favorite changes for other products are ignored.
            MessagingCenter.Subscribe<NavbarControlVM, string>(this, NavbarControlVM.MessagesDictionary[MessageKeys.SaveFavorite], (sender, arg) =>
            {
                if (arg == HelperMethods.GetFavoriteIdentifier(product))
                {
                    IsFavorite = true;
                }
            });

            MessagingCenter.Subscribe<NavbarControlVM, string>(this, NavbarControlVM.MessagesDictionary[MessageKeys.RemoveFavorite], (sender, arg) =>
            {
                if (arg == HelperMethods.GetFavoriteIdentifier(product))
                {
                    IsFavorite = false;
                }
            });

            // The handler is posted to the main thread because it sets bound properties and
            // re-evaluates the toggle command.
            MessagingCenter.Subscribe<MessagingHelper>(this, MessagingHelper.MessagesDictionary[MessageKeys.RefreshCompare], (sender) =>
            {
                Device.BeginInvokeOnMainThread(RefreshCompare);
            });

            // Both the account-required flow and the login router report request-support failures
            // by message. Each one shows the same alert and hides the spinner.
            MessagingCenter.Subscribe<AccountRequiredVM>(this, AccountRequiredVM.ErrorLoadingRequestSupportMessage, (sender) =>
            {
                ShowLoadRequestSupportError();
            });

            MessagingCenter.Subscribe<LoginRouter>(this, LoginRouter.ErrorLoadingRequestSupportMessage, (sender) =>
            {
                ShowLoadRequestSupportError();
            });

        }

        /// <summary>
        /// Runs four queries in sequence, one for order specs and three for compatible products.
        /// The first query that throws reports the error, shows the load alert, and stops the
        /// remaining queries. The alert flag is cleared only after all four succeed.
        /// </summary>
        private void LoadData()
        {
            IEnumerable<OrderSpec> orderSpecs;

            try
            {
                orderSpecs = SqliteController.SharedInstance.GetOrderSpecs(SeriesProduct.ProductId.ToString());
            }
            catch(Exception ex)
            {
                HelperMethods.ReportUserError(string.Format("LoadData:GetOrderSpecs({0}) failed", SeriesProduct.ProductId), ex);
                ShowLoadDataError();
                return;
            }

            // Only ever turns the section on. An empty result leaves the flag unchanged, so a
            // retry doesn't hide a section that was already shown.
            if (orderSpecs.Any())
            {
                OrderSpecsVisible = true;
            }  


            IEnumerable<CompatibleProduct> socketList;            
            IEnumerable<CompatibleProduct> memoryList;            
            IEnumerable<CompatibleProduct> intelList;

            try
            {
                // The three compatible-product lists differ only in the code passed as the second
                // argument: "1", "2" and "3".
                socketList = SqliteController.SharedInstance.GetCompatibleProducts(SeriesProduct.ProductId.ToString(), "1");
            }
            catch(Exception ex)
            {
                HelperMethods.ReportUserError(string.Format("LoadData:GetCompatibleProducts({0}, 1) failed", SeriesProduct.ProductId), ex);
                ShowLoadDataError();
                return;
            }

            try
            {
                memoryList = SqliteController.SharedInstance.GetCompatibleProducts(SeriesProduct.ProductId.ToString(), "2");
            }
            catch(Exception ex)
            {
                HelperMethods.ReportUserError(string.Format("LoadData:GetCompatibleProducts({0}, 2) failed", SeriesProduct.ProductId), ex);
                ShowLoadDataError();
                return;
            }

            try
            {
                intelList = SqliteController.SharedInstance.GetCompatibleProducts(SeriesProduct.ProductId.ToString(), "3");
            }
            catch(Exception ex)
            {
                HelperMethods.ReportUserError(string.Format("LoadData:GetCompatibleProducts({0}, 3) failed", SeriesProduct.ProductId), ex);
                ShowLoadDataError();
                return;
            }

            // The section appears if any of the three lists has entries. For example, 0 + 2 + 0 =
            // 2 > 0, so it is shown.
            if ((socketList.Count() + memoryList.Count() + intelList.Count()) > 0)
            {
                CompatibleProductsVisible = true;
            }
            ShowLoadDataMessage = false;
        }

        /// <summary>
        /// Flips the product's flag first and then asks SettingsController to add or remove the
        /// product to match.
        /// </summary>
        private void ToggleCompare()
        {
            SeriesProduct.IsSelectedForCompare = !SeriesProduct.IsSelectedForCompare;
            if (SeriesProduct.IsSelectedForCompare)
            {
                // The broadcast is sent only when the controller reports success. Every subscribed
                // view model, this one included, then re-reads the queue.
                if (SettingsController.AddProductToCompare(SeriesProduct) == true)
                {
                    new MessagingHelper().RefreshCompare();
                }
            }
            else
            {
                if (SettingsController.RemoveProductFromCompare(SeriesProduct) == true)
                {
                    new MessagingHelper().RefreshCompare();
                }
            }
        }

        /// <summary>
        /// Maps the command parameter to a detail section. Null opens nothing, and any unrecognised
        /// name opens the Specifications section.
        /// </summary>
        private async Task ProductDetailsSpecificationsPage(string pageName)
        {
            if(pageName == null)
            {
                return;                
            }

            switch (pageName)
            {
                case "Specifications":
                    await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsDetailsSpecs(SeriesProduct, ImageSource, ProdDetailsPage.Specs));
                    break;

                case "OrderingCompliance":
                    await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsDetailsSpecs(SeriesProduct, ImageSource, ProdDetailsPage.OrderingCompliance));
                    break;

                case "CompatibleProducts":
                    await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsDetailsSpecs(SeriesProduct, ImageSource, ProdDetailsPage.CompatibleProducts));
                    break;

                default:
                    await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsDetailsSpecs(SeriesProduct, ImageSource, ProdDetailsPage.Specs));
                    break;
            }
        }
        
        private void RefreshCompare()
        {
            CompareQueueFull = HelperMethods.IsCompareQueueFull();
            SeriesProduct.IsSelectedForCompare = SettingsController.IsInCompareList(SeriesProduct);
            // Recomputed with the same rule as in the constructor, then ChangeCanExecute makes
            // bound controls query the command again.
            _toggleCompareAllowed = SeriesProduct.IsSelectedForCompare || !CompareQueueFull;
            ((Command)ToggleCompareCommand)?.ChangeCanExecute();
            CompareProductCount = SettingsController.ProductCompareList.Count;
            CompareVisible = CompareProductCount > 0;
        }

        /// <summary>
        /// Runs on the main thread. It shows the spinner and clears any earlier error before
        /// awaiting the router, so only a failure in this attempt shows the alert.
        /// </summary>
        public void RequestSupportPage(ContentPage hostPage)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    SpinnerVisible = true;
                    ShowRequestSupportErrorMessage = false;

                    await new LoginRouter().GotoRequestSupportTroubleshooting(hostPage, SeriesProduct);
                }
                catch (Exception ex)
                {
                    // An exception from the router is logged, and the alert is shown with the
                    // spinner hidden.
                    HelperMethods.ReportUserError("RequestSupportPage:Failed", ex);
                    ShowLoadRequestSupportError();
                }
            });
        }

        /// <summary>
        /// Hides the spinner when this page appears again, for example after returning from the
        /// request-support flow.
        /// </summary>
        public void OnAppearing()
        {
            SpinnerVisible = false;
        }

        public void CompareQueue()
        {
            Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsCompareProductsQueue());
        }

        private void CloseRequestSupportErrorAlert()
        {
            ShowRequestSupportErrorMessage = false;
        }

        /// <summary>
        /// Dismissing the load-error alert also pops this page, because the page has no data to
        /// show.
        /// </summary>
        private async Task CloseLoadDataErrorAlert()
        {
            ShowLoadDataMessage = false;
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Hides the spinner too, so a failed load doesn't leave a busy indicator over the alert.
        /// </summary>
        private void ShowLoadDataError()
        {
            ShowLoadDataMessage = true;
            SpinnerVisible = false;
        }

        private void ShowLoadRequestSupportError()
        {
            ShowRequestSupportErrorMessage = true;
            SpinnerVisible = false;
        }
    }    
}

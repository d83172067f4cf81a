/*
 * Backs a product list for one category or one code name. Each constructor loads matching products
 * through SqliteController into ProductList, wraps them as SeriesProduct items with display text
 * and compare state, and publishes a filtered copy as FilteredProductList. The two constructors
 * differ only in the query and the image fields. Both subscribe to the market-segment filter,
 * favorite save and remove, and compare-refresh messages. ToggleCompare writes the change to
 * SettingsController and broadcasts RefreshCompare, which each subscribed view model, this one
 * included, answers by recomputing whether the compare queue is full and which products may still
 * be toggled.
 */
using PrideRia.Core.Controllers;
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

namespace PrideRia.Core.ViewModels
{
    public class ProdSpecsSeriesVM : ViewModelBase
    {
        /// <summary>
        /// What the list view shows; it is always replaced by a fresh result of FilterProductList
        /// and never edited in place.
        /// </summary>
        public ObservableCollection<SeriesProduct> FilteredProductList
        {
            get
            {
                return _filteredProductList;
            }

            set
            {
                SetField(ref _filteredProductList, value);
            }
        }

        public bool IsFavorite
        {
            get
            {
                return _isFavorite;
            }

            set
            {
                SetField(ref _isFavorite, value);
            }
        }

        public bool ViewAllSelected
        {
            get
            {
                return _viewAllSelected;
            }

            set
            {
                SetField(ref _viewAllSelected, value);
            }
        }

        public ICommand DetailsPageCommand { get; protected set; }

        /// <summary>
        /// The full, unfiltered set of loaded products; GetProductList appends to it without
        /// clearing it first.
        /// </summary>
        public List<SeriesProduct> ProductList { get; set; }
        /// <summary>
        /// Either the category's TopLevelCategory or the fixed "code_name" key.
        /// </summary>
        public string ImageSource { get; set; }

        public string ImageLabel { get; set; }

        public ICommand CompareQueueCommand { get; protected set; }


        /// <summary>
        /// True when HelperMethods reports that no more products can be queued for comparison; it
        /// is read while building each product's ToggleCompareAllowed.
        /// </summary>
        public bool CompareQueueFull
        {
            get
            {
                return _compareQueueFull;
            }
            set
            {
                SetField(ref _compareQueueFull, value);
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

        public ICommand RetryLoadCommand { get; protected set; }
        public ICommand ErrorCancelCommand { get; protected set; }

        ObservableCollection<SeriesProduct> _filteredProductList;
        bool _isFavorite;
        bool _viewAllSelected;
        bool _compareQueueFull;
        int _compareProductCount;
        bool _compareVisible;
        bool _showErrorMessage;

        public ProdSpecsSeriesVM(Category category)
        {
            IsFavorite = HelperMethods.IsFavorite(HelperMethods.GetFavoriteIdentifier(category));
            FilteredProductList = new ObservableCollection<SeriesProduct>();
            ProductList = new List<SeriesProduct>();
            // Must be set before GetProductList below, because each product's ToggleCompareAllowed
            // is computed from it.
            CompareQueueFull = HelperMethods.IsCompareQueueFull();
            ImageSource = category.TopLevelCategory;
            ImageLabel = category.Name;
            CompareProductCount = SettingsController.ProductCompareList.Count;
            CompareVisible = CompareProductCount > 0;

            GetProductList(category);

            //Execute the details commnad
            DetailsPageCommand = new Command<SeriesProduct>(async (product) =>
            {
                await Commands.ProductDetailsPage(product);
            });

            CompareQueueCommand = new Command(async () => await CompareQueue());

            RetryLoadCommand = new Command(() =>
            {
                // Retry runs the same query again and appends its products to ProductList.
                GetProductList(category);
            });

            ErrorCancelCommand = new Command(async () =>
            {
                // Cancelling the error pops this page off the navigation stack.
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            MessagingCenter.Subscribe
            <MainTabsControlVM, MarketSegments>(this, MainTabsControlVM.MessagesDictionary[MessageKeys.Filter], (sender, arg) =>
            {
                // A filter message from the tabs control rebuilds the visible list from the full
                // ProductList, so earlier filters do not compound.
                FilteredProductList = FilterProductList(ProductList, arg);
            });

            MessagingCenter.Subscribe
            <NavbarControlVM, string>(this, NavbarControlVM.MessagesDictionary[MessageKeys.SaveFavorite], (sender, arg) =>
            {
                // Favorite messages carry an identifier; only the one built from this page's
                // category changes IsFavorite, and the others are ignored.
                if (arg == HelperMethods.GetFavoriteIdentifier(category))
                {
                    IsFavorite = true;
                }
            });

            MessagingCenter.Subscribe
            <NavbarControlVM, string>(this, NavbarControlVM.MessagesDictionary[MessageKeys.RemoveFavorite], (sender, arg) =>
            {
                if (arg == HelperMethods.GetFavoriteIdentifier(category))
                {
                    IsFavorite = false;
                }
            });

            MessagingCenter.Subscribe
            <MessagingHelper>(this, MessagingHelper.MessagesDictionary[MessageKeys.RefreshCompare], (sender) =>
            {
                Device.BeginInvokeOnMainThread(RefreshCompare);
            });
        }

        public ProdSpecsSeriesVM(SearchDataResultCodeName codeName)
        {
            IsFavorite = HelperMethods.IsFavorite(HelperMethods.GetFavoriteIdentifier(codeName));
            FilteredProductList = new ObservableCollection<SeriesProduct>();
            ProductList = new List<SeriesProduct>();
            CompareQueueFull = HelperMethods.IsCompareQueueFull();
            // Code-name pages use the fixed "code_name" key for the image and for each product's
            // TopLevelCategory.
            ImageSource = "code_name";
            ImageLabel = codeName.Name;
            CompareProductCount = SettingsController.ProductCompareList.Count;
            CompareVisible = CompareProductCount > 0;

            GetProductList(codeName);

            //Execute the details commnad
            DetailsPageCommand = new Command<SeriesProduct>(async (product) =>
            {
                await Commands.ProductDetailsPage(product);
            });

            CompareQueueCommand = new Command(async () => await CompareQueue());

            RetryLoadCommand = new Command(() => 
            {
                GetProductList(codeName);
            });

            ErrorCancelCommand = new Command(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            MessagingCenter.Subscribe
            <MainTabsControlVM, MarketSegments>(this, MainTabsControlVM.MessagesDictionary[MessageKeys.Filter], (sender, arg) =>
            {
                // In this constructor the rebuilt list is assigned on the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    FilteredProductList = FilterProductList(ProductList, arg);
                });
            });

            MessagingCenter.Subscribe
            <NavbarControlVM, string>(this, NavbarControlVM.MessagesDictionary[MessageKeys.SaveFavorite], (sender, arg) =>
            {
                if (arg == HelperMethods.GetFavoriteIdentifier(codeName))
                {
                    IsFavorite = true;
                }
            });

            MessagingCenter.Subscribe
            <NavbarControlVM, string>(this, NavbarControlVM.MessagesDictionary[MessageKeys.RemoveFavorite], (sender, arg) =>
            {
                if (arg == HelperMethods.GetFavoriteIdentifier(codeName))
                {
                    IsFavorite = false;
                }
            });

            MessagingCenter.Subscribe
            <MessagingHelper>(this, MessagingHelper.MessagesDictionary[MessageKeys.RefreshCompare], (sender) =>
            {
                Device.BeginInvokeOnMainThread(RefreshCompare);
            });
        }

        void GetProductList(Category category)
        {
            IEnumerable<Product> products;

            try
            {
                // The category id and type are passed as strings, together with the category's
                // ArkId.
                products = SqliteController.SharedInstance.GetProducts(category.CategoryId.ToString(), category.Type.ToString(), category.ArkId);
            }
            catch (Exception ex)
            {
                // A failed query is reported, the error banner shown and ProductList left
                // untouched; RetryLoadCommand calls this method again.
                HelperMethods.ReportUserError($"GetProductList(category):GetProducts({category.CategoryId}, {category.Type}, {category.ArkId}) failed", ex);
                ShowErrorMessage = true;
                return;
            }

            foreach (var product in products)
            {
                var tempProduct = new SeriesProduct()
                {
                    ArkId = product.ArkId,
                    CategoryName = product.CategoryName,
                    FilterName = product.FilterName,
                    Name = product.Name,
                    ProductId = product.ProductId,
                    TopLevelCategory = category.TopLevelCategory,
                    MarketSegment = product.MarketSegment
                };

                //Display name and subtext
                var tText = HelperMethods.GetDisplayText(product.Name);
                // GetDisplayText's result is indexed at 0 and 1, so it must hold at least two
                // entries: the display name and the subtext.
                tempProduct.DisplayName = tText[0];
                tempProduct.SubText = tText[1];


                //IsSelectedForCompare
                tempProduct.IsSelectedForCompare = SettingsController.IsInCompareList(tempProduct);
                // A product may be toggled when it is already queued, so it can be removed, or
                // when the queue has room. Example: a full queue and an unqueued product give
                // false, so its compare control is disabled.
                tempProduct.ToggleCompareAllowed = tempProduct.IsSelectedForCompare || !CompareQueueFull;

                // The can-execute check reads the ToggleCompareAllowed of the item this command
                // belongs to; RefreshCompare changes that flag and calls ChangeCanExecute so the
                // view checks it again.
                tempProduct.ToggleCompareCommand = new Command<SeriesProduct>(ToggleCompare, (p) =>
                {
                    return tempProduct.ToggleCompareAllowed;
                });

                ProductList.Add(tempProduct);

            }

            // Starts unfiltered; the error banner is cleared only after a successful load.
            FilteredProductList = FilterProductList(ProductList, MarketSegments.All);
            ShowErrorMessage = false;

        }

        void GetProductList(SearchDataResultCodeName codeName)
        {
            IEnumerable<Product> products;
            try
            {
                // Code-name queries pass an empty category id and a fixed type string together
                // with the code-name id.
                products = SqliteController.SharedInstance.GetProducts("", "2", codeName.CodeNameId);
            }
            catch (Exception ex)
            {
                // Same failure handling as the category overload: report, show the banner, and
                // leave ProductList as it was.
                HelperMethods.ReportUserError($"GetProductList(codename):GetProducts(\"\", 2, {codeName.CodeNameId}) failed", ex);
                ShowErrorMessage = true;
                return;
            }

            foreach (var product in products)
            {
                var tempProduct = new SeriesProduct()
                {
                    ArkId = product.ArkId,
                    CategoryName = product.CategoryName,
                    FilterName = product.FilterName,
                    Name = product.Name,
                    ProductId = product.ProductId,
                    TopLevelCategory = "code_name",
                    MarketSegment = product.MarketSegment
                };

                //Display name and subtext
                var tText = HelperMethods.GetDisplayText(product.Name);
                tempProduct.DisplayName = tText[0];
                tempProduct.SubText = tText[1];


                //IsSelectedForCompare
                tempProduct.IsSelectedForCompare = SettingsController.IsInCompareList(tempProduct);
                tempProduct.ToggleCompareAllowed = tempProduct.IsSelectedForCompare || !CompareQueueFull;

                tempProduct.ToggleCompareCommand = new Command<SeriesProduct>(ToggleCompare, (p) =>
                {
                    return tempProduct.ToggleCompareAllowed;
                });

                ProductList.Add(tempProduct);

            }

            // As in the category overload, the list starts with all market segments.
            FilteredProductList = FilterProductList(ProductList, MarketSegments.All);
            ShowErrorMessage = false;
        }

        /// <summary>
        /// Returns a new collection on each call. MarketSegments.All copies the whole list. Any
        /// other segment keeps the products whose MarketSegment equals the enum's integer value;
        /// for example, a segment with value 3 keeps only products with MarketSegment 3. It yields
        /// an empty collection when none match.
        /// </summary>
        public ObservableCollection<SeriesProduct> FilterProductList(List<SeriesProduct> productList, MarketSegments marketSegment)
        {
            if (marketSegment == MarketSegments.All)
            {
                return new ObservableCollection<SeriesProduct>(productList);
            }

            if (productList.Where(x => x.MarketSegment == (int)marketSegment).Count() > 0)
            {
                return new ObservableCollection<SeriesProduct>(productList.Where(x => x.MarketSegment == (int)marketSegment));
            }

            return new ObservableCollection<SeriesProduct>();
        }

        /// <summary>
        /// Flips the product's compare flag, then adds or removes every item in FilteredProductList
        /// that shares its ArkId, so duplicates with one ArkId are all updated. The RefreshCompare
        /// broadcast at the end also reaches this view model, which then recomputes the queue-full
        /// state and each product's toggle permission.
        /// </summary>
        void ToggleCompare(SeriesProduct product)
        {
            // A null parameter from the command is ignored.
            if (product == null)
            {
                return;
            }

            //Toggle selection for compare and then update list for changes to show up immediately
            product.IsSelectedForCompare = !product.IsSelectedForCompare;

            foreach (var p in FilteredProductList)
            {
                if (p.ArkId == product.ArkId)
                {
                    if (product.IsSelectedForCompare)
                    {
                        SettingsController.AddProductToCompare(p);
                    }
                    else
                    {
                        SettingsController.RemoveProductFromCompare(p);
                    }
                }
            }

            //Tell everyone else I made a change
            new MessagingHelper().RefreshCompare();
        }

        /// <summary>
        /// Uses no instance state; it only pushes the compare queue page.
        /// </summary>
        static async Task CompareQueue()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsCompareProductsQueue());
        }

        /// <summary>
        /// Walks the full ProductList, not only the filtered view, so products hidden by a filter
        /// are current when the filter changes. CompareQueueFull is recomputed first because each
        /// ToggleCompareAllowed depends on it. ChangeCanExecute then makes each command re-run its
        /// can-execute check; the cast works because Command&lt;SeriesProduct&gt; derives from
        /// Command.
        /// </summary>
        void RefreshCompare()
        {
            CompareQueueFull = HelperMethods.IsCompareQueueFull();

            foreach (var product in ProductList)
            {
                product.IsSelectedForCompare = SettingsController.IsInCompareList(product);

                //If this product isn't selected for compare and the compare queue is already full, set false
                product.ToggleCompareAllowed = product.IsSelectedForCompare || !CompareQueueFull;

                (product.ToggleCompareCommand as Command).ChangeCanExecute();
            }

            //Set compare visibilities
            CompareProductCount = SettingsController.ProductCompareList.Count;

            // The compare button shows only while at least one product is queued.
            CompareVisible = CompareProductCount > 0;
        }
    }


}

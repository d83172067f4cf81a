/*
 * View model of ProdSpecsDetailsSpecs: one section of a product's details from the product
 * database. Specifications are grouped by their section, ordering and compliance rows are listed
 * as they are, and compatible products are grouped by their section name, each with a compare
 * check box and a tap that opens its own details when the database has that product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;

namespace PrideRia.Core.ViewModels
{
    public class ProdSpecsDetailsSpecsVM : ViewModelBase
    {
        /// <summary>
        /// A group of a grouped list; the group header binds Key.
        /// </summary>
        public class SpecsGroup<T> : List<T>
        {
            /// <summary>
            /// The items are copied into the list, and the header text goes into Key.
            /// </summary>
            public SpecsGroup(string key, IEnumerable<T> items) : base(items)
            {
                Key = key;
            }

            public string Key { get; }
        }

        private readonly SeriesProduct _product;
        /// <summary>
        /// Ids of the compatible products that GetProductsById returned. Only these rows can open
        /// their details or take a compare check box. A retry adds the ids again, and the set
        /// ignores duplicates.
        /// </summary>
        private readonly HashSet<int> _knownProductIds = new HashSet<int>();
        private List<SpecsGroup<Spec>> _specs;
        private List<OrderSpec> _orderSpecs;
        private List<SpecsGroup<SeriesProduct>> _compatibleProducts;
        private bool _showErrorMessage;

        public string PageName { get; }
        public string ImageSource { get; }
        public string ImageDisplayText { get; }
        public string ImageSubText { get; }
        public bool IsSubHeadVisible { get; }

        /// <summary>
        /// At most one of the three is true. When none is, PageName and LoadData both fall through
        /// to the compatible-products case.
        /// </summary>
        public bool SpecsVisible { get; }
        public bool OrderSpecsVisible { get; }
        public bool CompatibleProductsVisible { get; }

        public List<SpecsGroup<Spec>> Specs
        {
            set { SetField(ref _specs, value); }
            get { return _specs; }
        }

        public List<OrderSpec> OrderSpecs
        {
            set { SetField(ref _orderSpecs, value); }
            get { return _orderSpecs; }
        }

        public List<SpecsGroup<SeriesProduct>> CompatibleProducts
        {
            set { SetField(ref _compatibleProducts, value); }
            get { return _compatibleProducts; }
        }

        public bool ShowErrorMessage
        {
            set { SetField(ref _showErrorMessage, value); }
            get { return _showErrorMessage; }
        }

        public ICommand ProductPageSelected { protected set; get; }

        public ICommand RetryLoadCommand { protected set; get; }

        public ICommand ErrorCancelCommand { protected set; get; }

        public ProdSpecsDetailsSpecsVM(SeriesProduct product, string imageSource, ProdDetailsPage section)
        {
            _product = product;
            // A null image source becomes "".
            ImageSource = imageSource ?? "";
            // The first entry is the product name and the second the subhead. The subhead shows
            // only when the second entry is not empty.
            string[] displayText = HelperMethods.GetDisplayText(product.Name);
            ImageDisplayText = displayText[0];
            ImageSubText = displayText[1];
            IsSubHeadVisible = !string.IsNullOrEmpty(ImageSubText);

            SpecsVisible = section == ProdDetailsPage.Specs;
            OrderSpecsVisible = section == ProdDetailsPage.OrderingCompliance;
            CompatibleProductsVisible = section == ProdDetailsPage.CompatibleProducts;
            PageName = (SpecsVisible ? "Specifications" : OrderSpecsVisible ? "OrderingCompliance" : "CompatibleProducts").Translate();

            ProductPageSelected = new Command<SeriesProduct>(async (selected) =>
            {
                // A compatible product that is not in the database gets no details page, so its
                // tap does nothing.
                if (selected != null && _knownProductIds.Contains(selected.ProductId))
                {
                    await Commands.ProductDetailsPage(selected);
                }
            });

            RetryLoadCommand = new Command(LoadData);

            ErrorCancelCommand = new Command(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            // Loads synchronously in the constructor.
            LoadData();

            // Compare-list changes made on any page reach this one through the message. The
            // refresh runs on the main thread because it changes bound properties.
            MessagingCenter.Subscribe<MessagingHelper>(this, MessagingHelper.MessagesDictionary[MessageKeys.RefreshCompare], (sender) =>
            {
                Device.BeginInvokeOnMainThread(RefreshCompare);
            });
        }

        private void LoadData()
        {
            var id = _product.ProductId.ToString();
            try
            {
                if (SpecsVisible)
                {
                    // Sections follow the order of their first appearance in GetSpecs.
                    Specs = SqliteController.SharedInstance.GetSpecs(id)
                        .GroupBy(spec => spec.Section)
                        .Select(group => new SpecsGroup<Spec>(group.Key, group))
                        .ToList();
                }
                else if (OrderSpecsVisible)
                {
                    OrderSpecs = SqliteController.SharedInstance.GetOrderSpecs(id).ToList();
                }
                else
                {
                    // The compatible products of the three types are read in the order "1", "2",
                    // "3" and joined into one list.
                    var compatible = new[] { "1", "2", "3" }
                        .SelectMany(type => SqliteController.SharedInstance.GetCompatibleProducts(id, type))
                        .ToList();
                    // One query covers all the compatible ids joined with commas, so ids 7 and 9
                    // become "7,9".
                    var known = SqliteController.SharedInstance.GetProductsById(string.Join(",", compatible.Select(c => c.CompatibleProductId)), true)
                        .ToList();
                    foreach (var p in known)
                    {
                        _knownProductIds.Add(p.ProductId);
                    }

                    // Rows without a SectionName fall under the translated PageName.
                    CompatibleProducts = compatible
                        .GroupBy(c => c.SectionName ?? PageName)
                        .Select(group => new SpecsGroup<SeriesProduct>(group.Key, group.Select(c => CreateCompatibleProduct(c, known))))
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                // On failure, the previous lists and ids stay, and the error view shows.
                HelperMethods.ReportUserError($"LoadData:Failed to load {PageName} of product {id}", ex);
                ShowErrorMessage = true;
                return;
            }

            ShowErrorMessage = false;
        }

        private SeriesProduct CreateCompatibleProduct(CompatibleProduct compatibleProduct, List<Product> known)
        {
            var product = known.FirstOrDefault(p => p.ProductId == compatibleProduct.CompatibleProductId);
            // An unknown product gets a bare row holding only its id and name. A known one copies
            // the database record and takes its category.
            var seriesProduct = product == null
                ? new SeriesProduct { ProductId = compatibleProduct.CompatibleProductId, Name = compatibleProduct.CompatibleProductName }
                : new SeriesProduct(product) { TopLevelCategory = product.CategoryName };

            // The display text always comes from the compatible product's name, even when a
            // database record was found.
            var text = HelperMethods.GetDisplayText(compatibleProduct.CompatibleProductName);
            seriesProduct.DisplayName = text[0];
            seriesProduct.SubText = text[1];
            // An unknown product is never checked.
            seriesProduct.IsSelectedForCompare = product != null && SettingsController.IsInCompareList(seriesProduct);
            // A known row may toggle when it is checked, so it can be taken out, or when the queue
            // is not full. With a full queue, a checked row can be removed but an unchecked row
            // cannot be added.
            seriesProduct.ToggleCompareAllowed = product != null && (seriesProduct.IsSelectedForCompare || !HelperMethods.IsCompareQueueFull());
            // CanExecute reads this row's flag. RefreshCompare calls ChangeCanExecute after
            // updating the flag, so the check box follows it.
            seriesProduct.ToggleCompareCommand = new Command<SeriesProduct>(ToggleCompare, (p) => seriesProduct.ToggleCompareAllowed);
            return seriesProduct;
        }

        private void ToggleCompare(SeriesProduct product)
        {
            if (product == null)
            {
                return;
            }

            // The row's own flags are not changed here. RefreshCompare reads them again from
            // SettingsController.
            var changed = product.IsSelectedForCompare
                ? SettingsController.RemoveProductFromCompare(product)
                : SettingsController.AddProductToCompare(product);
            if (changed)
            {
                new MessagingHelper().RefreshCompare();
            }
        }

        private void RefreshCompare()
        {
            // Null in the specification and ordering sections, and in the compatible-products
            // section until a load succeeds.
            if (CompatibleProducts == null)
            {
                return;
            }

            // Every row is recomputed from the settings list using the same rules as
            // CreateCompatibleProduct.
            foreach (var product in CompatibleProducts.SelectMany(group => group))
            {
                var known = _knownProductIds.Contains(product.ProductId);
                product.IsSelectedForCompare = known && SettingsController.IsInCompareList(product);
                product.ToggleCompareAllowed = known && (product.IsSelectedForCompare || !HelperMethods.IsCompareQueueFull());
                ((Command)product.ToggleCompareCommand).ChangeCanExecute();
            }
        }
    }
}

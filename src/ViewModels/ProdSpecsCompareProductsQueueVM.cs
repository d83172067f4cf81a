/*
 * View model of the compare queue: the products of SettingsController's compare list, in the order
 * they were added. A product's check box takes it out of the list or puts it back; "compare now"
 * opens the side-by-side comparison of the checked products (at least two), and "clear queue"
 * empties the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Views;

namespace PrideRia.Core.ViewModels
{
    public class ProdSpecsCompareProductsQueueVM : ViewModelBase
    {
        /// <summary>
        /// The Product records that LoadProducts read from the database, one for each row of
        /// Products. Unchecking a row leaves its record here, so "compare now" maps the checked
        /// rows back to these records by ProductId.
        /// </summary>
        private List<Product> _compareProducts = new List<Product>();
        /// <summary>
        /// Stays null when the first load fails, because LoadProducts returns before assigning it.
        /// </summary>
        private ObservableCollection<SeriesProduct> _products;
        private bool _compareEmptyTextVisible;
        /// <summary>
        /// Set by UpdateState. The command does not use a CanExecute predicate, so
        /// CompareNowCommand reads this flag itself.
        /// </summary>
        private bool _compareNowDisabled;
        /// <summary>
        /// True after a failed database read. RetryLoadCommand runs LoadProducts again, and a
        /// successful run clears it.
        /// </summary>
        private bool _showErrorMessage;

        public ObservableCollection<SeriesProduct> Products
        {
            set { SetField(ref _products, value); }
            get { return _products; }
        }

        public bool CompareEmptyTextVisible
        {
            set { SetField(ref _compareEmptyTextVisible, value); }
            get { return _compareEmptyTextVisible; }
        }

        public bool CompareNowDisabled
        {
            set { SetField(ref _compareNowDisabled, value); }
            get { return _compareNowDisabled; }
        }

        public bool ShowErrorMessage
        {
            set { SetField(ref _showErrorMessage, value); }
            get { return _showErrorMessage; }
        }

        public ICommand ProductPageSelected { protected set; get; }

        public ICommand ToggleIncludeInCompareCommand { protected set; get; }

        public ICommand ClearQueueCommand { protected set; get; }

        public ICommand CompareNowCommand { protected set; get; }

        public ICommand RetryLoadCommand { protected set; get; }

        public ICommand ErrorCancelCommand { protected set; get; }

        public ProdSpecsCompareProductsQueueVM()
        {
            ProductPageSelected = new Command<SeriesProduct>(async (product) => await Commands.ProductDetailsPage(product));
            ToggleIncludeInCompareCommand = new Command<SeriesProduct>(ToggleIncludeInCompare);
            ClearQueueCommand = new Command(ClearQueue);
            CompareNowCommand = new Command(async () =>
            {
                // The button can still fire while fewer than two rows are checked, so the command
                // returns here.
                if (CompareNowDisabled)
                {
                    return;
                }

                // For example, rows A, B and C with B unchecked give the ids [A, C]. The
                // comparison then gets the A and C records in the order of _compareProducts.
                var selected = Products.Where(p => p.IsSelectedForCompare).Select(p => p.ProductId).ToList();
                await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsCompareProducts(_compareProducts.Where(p => selected.Contains(p.ProductId)).ToList()));
            });
            RetryLoadCommand = new Command(LoadProducts);
            ErrorCancelCommand = new Command(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            // Loads synchronously in the constructor, so the page opens with its rows, or with the
            // error, already set.
            LoadProducts();
        }

        private void LoadProducts()
        {
            var ids = SettingsController.ProductCompareList;
            try
            {
                // An empty compare list skips the query. Otherwise the ids are joined with commas,
                // so [12, 40] becomes "12,40".
                _compareProducts = ids.Count == 0
                    ? new List<Product>()
                    : SqliteController.SharedInstance.GetProductsById(string.Join(",", ids), true).ToList();
            }
            catch (Exception ex)
            {
                // On failure, the previous lists stay as they were and UpdateState is skipped.
                HelperMethods.ReportUserError("LoadProducts:GetProductsById failed", ex);
                ShowErrorMessage = true;
                return;
            }

            // Every loaded product starts checked. Its name is split by GetDisplayText into the
            // display name (first entry) and the subtext (second entry).
            Products = new ObservableCollection<SeriesProduct>(_compareProducts.Select(product =>
            {
                var text = HelperMethods.GetDisplayText(product.Name);
                return new SeriesProduct(product)
                {
                    TopLevelCategory = product.CategoryName,
                    DisplayName = text[0],
                    SubText = text[1],
                    IsSelectedForCompare = true
                };
            }));
            ShowErrorMessage = false;
            UpdateState();
        }

        private void ToggleIncludeInCompare(SeriesProduct product)
        {
            if (product == null)
            {
                return;
            }

            // A checked row is removed from the settings list and an unchecked one is added. The
            // box flips only when that call returns true, so a refused add leaves the row
            // unchecked.
            if (product.IsSelectedForCompare ? SettingsController.RemoveProductFromCompare(product) : SettingsController.AddProductToCompare(product))
            {
                product.IsSelectedForCompare = !product.IsSelectedForCompare;
                // The change is announced through MessagingHelper so other pages can update.
                new MessagingHelper().RefreshCompare();
            }
            // Runs even when nothing changed, so the flags always match the rows.
            UpdateState();
        }

        private void ClearQueue()
        {
            // Every row is removed from the settings list, checked or not, and the return values
            // are ignored.
            foreach (var product in Products)
            {
                SettingsController.RemoveProductFromCompare(product);
            }

            // The collection is replaced rather than cleared, so the page rebinds through
            // SetField. _compareProducts keeps its records, but no row can select them.
            Products = new ObservableCollection<SeriesProduct>();
            new MessagingHelper().RefreshCompare();
            UpdateState();
        }

        private void UpdateState()
        {
            CompareEmptyTextVisible = Products.Count == 0;
            // For example, 3 rows with 1 checked leave the empty text hidden and compare disabled.
            // 3 rows with 2 checked enable it.
            CompareNowDisabled = Products.Count(p => p.IsSelectedForCompare) < 2;
        }
    }
}

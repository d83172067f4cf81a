using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    /// <summary>
    /// A row of the product list: a product chosen on the way down (shown selected, with a button
    /// that goes back up to it), or a child product of the last one chosen.
    /// </summary>
    public class ProductHierarchyItem
    {
        public SalesforceProduct Product { get; set; }

        public bool IsSelectedItem { get; set; }

        public bool IsProductListItem
        {
            get { return !IsSelectedItem; }
        }
    }

    /// <summary>
    /// Finds the product of a support request from a list: it walks the support server's product
    /// tree down from its root, one level per choice, until an end-level product is chosen.
    /// </summary>
    public class RequestSupportProdSelectionHierarchyVM : RequestSupportProductChoiceVM
    {
        #region Fields
        List<SalesforceProduct> _history = new List<SalesforceProduct>();
        ObservableCollection<ProductHierarchyItem> _products;
        ProductHierarchyItem _getCommandParameter;
        bool _loaded;
        #endregion

        #region Properties
        public ObservableCollection<ProductHierarchyItem> Products
        {
            get { return _products; }
            set { SetField(ref _products, value); }
        }

        /// <summary>
        /// The row chosen last, which the retry buttons of the alerts choose again.
        /// </summary>
        public ProductHierarchyItem GetCommandParameter
        {
            get { return _getCommandParameter; }
            set { SetField(ref _getCommandParameter, value); }
        }

        public ICommand SelectCommand { get; protected set; }
        public ICommand RemoveHistoryUpThroughCommand { get; protected set; }
        #endregion

        #region Constructor

        public RequestSupportProdSelectionHierarchyVM()
        {
            Products = new ObservableCollection<ProductHierarchyItem>();
            SelectCommand = new Command<ProductHierarchyItem>(async (item) => { await Select(item); });
            RemoveHistoryUpThroughCommand = new Command<ProductHierarchyItem>(async (item) => { await RemoveHistoryUpThrough(item); });
        }

        #endregion

        public override void OnAppearing()
        {
            if (!_loaded)
            {
                _loaded = true;
                Device.BeginInvokeOnMainThread(async () => { await LoadChildren(_history); });
            }
        }

        #region Async Task

        /// <summary>
        /// Shows the products chosen (history) and the children of the last one (the root's when
        /// none); the history is kept only once its children have come.
        /// </summary>
        async Task LoadChildren(List<SalesforceProduct> history)
        {
            CloseAlert();
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                return;
            }

            SpinnerVisible = true;
            try
            {
                var parent = history.LastOrDefault();
                var children = await new SalesforceApiController().GetChildProducts(parent?.NodeId ?? "", parent?.EpmId ?? "");
                _history = history;
                var items = history.Select(p => new ProductHierarchyItem { Product = p, IsSelectedItem = true })
                    .Concat(children.Select(p => new ProductHierarchyItem { Product = p }));
                Products = new ObservableCollection<ProductHierarchyItem>(items);
            }
            catch (Exception ex)
            {
                HelperMethods.ReportUserError("Hierarchy:GetChildProducts failed", ex);
                ShowErrorMessage = true;
            }
            finally
            {
                SpinnerVisible = false;
            }
        }

        async Task Select(ProductHierarchyItem item)
        {
            // No row yet (the first list failed to come): the retry loads the list again
            if (item?.Product == null)
            {
                await LoadChildren(_history);
                return;
            }

            GetCommandParameter = item;
            CloseAlert();
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                return;
            }

            if (!item.Product.IsEndLevel && !item.Product.IsNotSupported)
            {
                await LoadChildren(_history.Concat(new[] { item.Product }).ToList());
                return;
            }

            await GotoTroubleshootingQuestions(item.Product, "Hierarchy");
        }

        async Task RemoveHistoryUpThrough(ProductHierarchyItem item)
        {
            var index = _history.IndexOf(item?.Product);
            if (index < 0)
            {
                return;
            }

            await LoadChildren(_history.Take(index).ToList());
        }

        #endregion
    }
}

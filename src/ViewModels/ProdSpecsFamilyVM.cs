/*
 * Backs a page listing the subcategories of one category, and shows how many products are in the
 * compare queue. The constructor loads the subcategories through SqliteController, using the
 * category's id and LongNameId. It sets the header image and label, reads the compare count from
 * SettingsController, and subscribes to RefreshCompare so the count stays current. A load failure
 * raises ShowErrorMessage, from which RetryLoadCommand reloads and ErrorCancelCommand pops the
 * page. Binding a category to SelectedCategory pushes the series page for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

using PrideRia.Core.Controllers;
using PrideRia.Core.Models;
using PrideRia.Core.Helpers;
using PrideRia.Core.Views;

namespace PrideRia.Core.ViewModels
{
    public class ProdSpecsFamilyVM : ViewModelBase
    {
        private ObservableCollection<Category> _categoryList;
        private int _compareProductCount;
        private bool _compareVisible;
        private bool _showErrorMessage;

        // INotifyPropertyChanged
        public ObservableCollection<Category> CategoryList
        {
            set
            {
                SetField(ref _categoryList, value);
            }
            get
            {
                return _categoryList;
            }
        }
        /// <summary>
        /// ImageSource and ImageLabel raise no change notification and are assigned only in the
        /// constructor.
        /// </summary>
        public string ImageSource { set; get; }

        public string ImageLabel { set; get; }

        /// <summary>
        /// Only a navigation trigger. The setter opens the series page and the getter always
        /// returns null, so no selection is kept.
        /// </summary>
        public Category SelectedCategory
        {
            set
            {
                ProductSpecificationsSeriesPage(value);
            }
            get
            {
                return null;
            }
        }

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

        public bool ShowErrorMessage
        {
            set { SetField(ref _showErrorMessage, value); }
            get { return _showErrorMessage; }
        }

        public ICommand CompareQueueCommand { set; get; }

        public ICommand RetryLoadCommand { set; get; }

        public ICommand ErrorCancelCommand { set; get; }
        // INotifyPropertyChanged

        public ProdSpecsFamilyVM(Category category)
        {
            // Retry repeats the constructor's load with the same category, replacing CategoryList
            // on success.
            RetryLoadCommand = new Command(() =>
            {
                GetCategories(category);
            });


            ErrorCancelCommand = new Command(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            GetCategories(category);

            // A null TopLevelCategory becomes an empty string, so the header image source is never
            // null.
            ImageSource = category.TopLevelCategory ?? "";
            ImageLabel = category.Name;

            CompareProductCount = SettingsController.ProductCompareList.Count;
            CompareVisible = CompareProductCount > 0;

            CompareQueueCommand = new Command(async () =>
            {
                await CompareQueue();
            });

            MessagingCenter.Subscribe<MessagingHelper>(this, MessagingHelper.MessagesDictionary[MessageKeys.RefreshCompare], (sender) =>
            {
                Device.BeginInvokeOnMainThread(RefreshCompare);
            });
        }

        /// <summary>
        /// Queries the subcategories of the given category. On failure it reports the error, raises
        /// the alert flag and returns, which leaves the previous CategoryList in place.
        /// </summary>
        private void GetCategories(Category category)
        {
            IEnumerable<Category> categories;

            try
            {
                categories = SqliteController.SharedInstance.GetCategories(category.CategoryId.ToString(), category.LongNameId.ToString());
            }
            catch(Exception ex)
            {
                HelperMethods.ReportUserError(string.Format("GetCategories:GetCategories({0}, {1}) failed", category.CategoryId, category.LongNameId), ex);
                ShowErrorMessage = true;
                return;
            }

            // The new empty collection is assigned first and filled afterwards. Each Add raises
            // its own collection-changed notification on the bound list.
            CategoryList = new ObservableCollection<Category>();
            foreach (var xCategory in categories)
            {
                CategoryList.Add(xCategory);
            }

            ShowErrorMessage = false;
        }

        /// <summary>
        /// Ignores a null selection, so clearing the selection doesn't navigate.
        /// </summary>
        public void ProductSpecificationsSeriesPage(Category param)
        {
            if (param == null)
            {
                return;
            }
            
            Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsSeries(param));
        }

        public async Task CompareQueue()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsCompareProductsQueue());
        }

        /// <summary>
        /// Re-reads the queue size. A count of 0 hides the compare button, and any positive count
        /// shows it.
        /// </summary>
        private void RefreshCompare()
        {
            CompareProductCount = SettingsController.ProductCompareList.Count;
            CompareVisible = CompareProductCount > 0;
        }
    }    
}

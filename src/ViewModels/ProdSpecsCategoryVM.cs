/*
 * Backs a page listing the second-level categories under one top-level category, and tracks how
 * many products sit in the compare queue. The constructor builds the commands, loads the
 * categories, and reads the compare count from SettingsController. It then subscribes to the
 * RefreshCompare message so the count and visibility badge stay current while the page is alive. A
 * load failure raises ShowErrorMessage, which the retry and cancel commands resolve. Binding a
 * category to SelectedCategory pushes the family page for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

using PrideRia.Core.Models;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Views;

namespace PrideRia.Core.ViewModels
{
    public class ProdSpecsCategoryVM : ViewModelBase
    {
        private ObservableCollection<Category> _categoryList;
        private string _imageLabel;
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
        public string ImageSource { set; get; }

        public string ImageLabel
        {
            set
            {
                SetField(ref _imageLabel, value);
            }
            get
            {
                return _imageLabel;
            }
        }

        /// <summary>
        /// Acts only as a navigation trigger. The setter opens the family page for the chosen
        /// category, and the getter always returns null, so no selection is kept in the view model.
        /// </summary>
        public Category SelectedCategory
        {
            set
            {
                ProductSpecificationsFamilyPage(value);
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

        public ICommand CompareQueueCommand { protected set; get; }

        public ICommand RetryLoadCommand { protected set; get; }

        public ICommand ErrorCancelCommand { protected set; get; }
        // INotifyPropertyChanged

        public ProdSpecsCategoryVM(TopLevelCategory topLevelCategory)
        {
            // Retry runs the same load as the constructor. A successful second attempt clears
            // ShowErrorMessage and replaces CategoryList.
            RetryLoadCommand = new Command(() =>
            {
                GetCategories(topLevelCategory);
            });

            ErrorCancelCommand = new Command(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            // Runs after the retry and cancel commands exist, so an error raised during
            // construction already has working commands behind it.
            GetCategories(topLevelCategory);

            ImageSource = topLevelCategory.TopLevelCategoryName;

            CompareProductCount = SettingsController.ProductCompareList.Count;
            // The button is shown only when at least one product is queued: a count of 0 hides it
            // and a count of 2 shows it.
            CompareVisible = CompareProductCount > 0;

            CompareQueueCommand = new Command(async () =>
            {
                await CompareQueue();
            });

            // Marshals the refresh onto the main thread so the bound count and visibility change
            // there, whichever thread sent the message.
            MessagingCenter.Subscribe<MessagingHelper>(this, MessagingHelper.MessagesDictionary[MessageKeys.RefreshCompare], (sender) =>
            {
                Device.BeginInvokeOnMainThread(RefreshCompare);
            });
        }

        /// <summary>
        /// Reads every second-level category and keeps those whose ParentId matches the top-level
        /// category's id. A new collection is built and assigned, so the old list is replaced
        /// rather than edited.
        /// </summary>
        private void GetCategories(TopLevelCategory topLevelCategory)
        {
            IEnumerable<Category> categories;
            try
            {
               categories = SqliteController.SharedInstance.GetSecondLevelCategories();
            }
            catch(Exception ex)
            {
                // On failure the method returns before touching CategoryList or ImageLabel, so
                // whatever was loaded before stays on screen behind the error.
                HelperMethods.ReportUserError("GetCategories:GetSecondLevelCategories failed", ex);
                ShowErrorMessage = true;
                return;
            }

            var categoryList = new ObservableCollection<Category>();

            foreach (var item in categories)
            {
                if (item.ParentId == topLevelCategory.CategoryId)
                {
                    categoryList.Add(item);
                }
            }

            // With matches, the label is the first match's Value; for example, children A, B and C
            // give A's Value. With no matches it falls back to the top-level category name.
            ImageLabel = categoryList.Count > 0 ? categoryList.First()?.Value : topLevelCategory.TopLevelCategoryName;
            CategoryList = categoryList;
            ShowErrorMessage = false;
        }

        /// <summary>
        /// A null selection is ignored, so clearing the selection doesn't navigate.
        /// </summary>
        public void ProductSpecificationsFamilyPage(Category param)
        {
            if (param == null)
            {
                return;
            }

            Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsFamily(param));
        }

        public async Task CompareQueue()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsCompareProductsQueue());
        }

        /// <summary>
        /// Re-reads the queue size so the count and badge match SettingsController after another
        /// page changes the queue.
        /// </summary>
        private void RefreshCompare()
        {
            CompareProductCount = SettingsController.ProductCompareList.Count;
            CompareVisible = CompareProductCount > 0;
        }
    }
}

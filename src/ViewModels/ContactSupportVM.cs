/*
 * Turns a JSON string into support content and a bindable list of product categories, each copied
 * into a DerivedProductCategories that holds its products. Selecting a product by name through
 * ProductSelectedCommand looks it up in the flat product list and pushes its details page.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Views;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class ContactSupportVM : ViewModelBase
    {
        #region Public Properties

        public ContactSupportContent Content
        {
            get
            {
                return _content;
            }
            private set
            {
                SetField(ref _content, value);
            }
        }

        public ObservableCollection<DerivedProductCategories> Categories
        {
            get
            {
                return _categories;
            }

            private set
            {
                SetField(ref _categories, value);
            }
        }

        public Command ProductSelectedCommand { get; set; }

        #endregion Public Properties

        #region Private Properties

        ContactSupportContent _content;
        ObservableCollection<DerivedProductCategories> _categories;

        #endregion Private Properties

        #region Constructors

        public ContactSupportVM(string jsonString)
        {
            ProductSelectedCommand = new Command<string>(ProductSelected);

            try
            {
                Content = JsonConvert.DeserializeObject<ContactSupportContent>(jsonString);
            }
            catch (System.Exception error)
            {
                // On a deserialization failure the error is reported without user-facing notice,
                // and empty category and product lists are used, so the loop below runs zero times
                // and Categories ends up empty.
                HelperMethods.ReportSilentError("ContactSupport:Deserialize failed", error);
                Content = new ContactSupportContent()
                {
                    ProductCategories = new System.Collections.Generic.List<ContactSupportProductCategories>(),
                    ProductList = new System.Collections.Generic.List<ContactSupportProductList>(),
                };
            }

            var derivedCategories = new ObservableCollection<DerivedProductCategories>();

            // Each source category keeps its title fields and its products in their original
            // order.
            foreach (var category in Content.ProductCategories)
            {
                var items = new DerivedProductCategories()
                {
                    OtherProductsTitle = category.OtherProductsTitle,
                    ProductCategory = category.ProductCategory
                };

                foreach (var item in category.ProductsInCategory)
                {
                    items.Add(item);
                }

                derivedCategories.Add(items);
            }

            Categories = derivedCategories;
        }

        #endregion Constructors

        #region Public Methods

        public void ProductSelected(string param)
        {
            // Matches on the exact product name; with duplicate names only the first entry is
            // shown, and an unknown name is reported and ignored.
            var item = Content.ProductList.FirstOrDefault(x => x.ProductName == param);

            if (item == null)
            {
                HelperMethods.ReportSilentError($"ContactSupport:ProductSelected failed for {param}");
                return;
            }

            var nextPage = new ContactSupportDetails(item);
            // The push is not awaited, so the command returns before navigation finishes.
            Application.Current.MainPage.Navigation.PushAsync(nextPage);
        }

        #endregion Public Methods
    }
}

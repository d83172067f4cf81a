using System.Collections.ObjectModel;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A group of the contact support list: the products of one category.
    /// </summary>
    public class DerivedProductCategories : ObservableCollection<ContactSupportProductList>
    {
        public string ProductCategory { get; set; }

        public string OtherProductsTitle { get; set; }
    }
}

/*
 * A contact support category: its name, an other-products title, and its product list.
 */
using System.Collections.Generic;

namespace PrideRia.Core.Models
{
    public class ContactSupportProductCategories
    {
        public string ProductCategory { get; set; }

        public string OtherProductsTitle { get; set; }

        public List<ContactSupportProductList> ProductsInCategory { get; set; }
    }
}

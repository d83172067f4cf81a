using System.Collections.Generic;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// The contact support page data (JSON).
    /// </summary>
    public class ContactSupportContent
    {
        public List<ContactSupportProductCategories> ProductCategories { get; set; }

        public List<ContactSupportProductList> ProductList { get; set; }
    }
}

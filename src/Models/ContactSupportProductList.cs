/*
 * Holds the text, links and icons of one product's entry on the contact support page. There are
 * three channels: support community, Twitter and phone. The two link channels each carry a title,
 * a description, a URL, an icon and its alt text. Phone has only a title and a description.
 * Entries are grouped by category through DerivedProductCategories, which is an
 * ObservableCollection of this type.
 */
namespace PrideRia.Core.Models
{
    /// <summary>
    /// The contact details of one product of the contact support page.
    /// </summary>
    public class ContactSupportProductList
    {
        public string ProductName { get; set; }

        public string Description { get; set; }

        public string SupportCommunityTitle { get; set; }

        public string SupportDescription { get; set; }

        public string SupportLinkUrl { get; set; }

        public string SupportIcon { get; set; }

        public string SupportIconAltText { get; set; }

        public string TwitterTitle { get; set; }

        public string TwitterDescription { get; set; }

        public string TwitterUrl { get; set; }

        public string TwitterIcon { get; set; }

        public string TwitterIconAltText { get; set; }

        public string PhoneTitle { get; set; }

        public string PhoneDescription { get; set; }
    }
}

/*
 * Holds the sign-up form's values as plain settable strings. The phone country code is kept apart
 * from the number, and Password is kept exactly as entered.
 */
namespace PrideRia.Core.Models
{
    /// <summary>
    /// The account being registered by the sign-up pages.
    /// </summary>
    public class User
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string PhoneCountryCode { get; set; }

        public string Phone { get; set; }

        public string CountryCode { get; set; }

        public string LanguageCode { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}

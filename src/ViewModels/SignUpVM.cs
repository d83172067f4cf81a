/*
 * First sign-up step: it gathers name, e-mail, phone, country and language, validates them and
 * records them on a new User. Country, language and phone country code are chosen from lists built
 * from lookup dictionaries, and each list is headed by a prompt entry. Their rules check that the
 * chosen text is a key of the matching dictionary. NextPage validates every field and, only if all
 * pass, stores the entered text on the User along with the codes looked up from the dictionaries.
 * It then pushes the account-information page with that User. The constructor must fill the
 * dictionaries before adding rules, because the rules keep the dictionary references given to
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using PrideRia.Core.Validations;
using PrideRia.Core.Views;

using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class SignUpVM : ViewModelBase
    {
        private ValidatableObject<string> _firstName;
        private ValidatableObject<string> _lastName;
        private ValidatableObject<string> _email;
        private ValidatableObject<string> _phoneCountryCode;
        private ValidatableObject<string> _phone;
        private ValidatableObject<string> _country;
        private ValidatableObject<string> _language;
        private string _countryCode;
        private string _languageCode;
        private List<string> _countryList;
        private List<string> _languageList;
        private List<string> _phoneCountryCodeList;
        private User _newUser;

        #region ICommands
        public ICommand NextPageCommand { get; protected set; }

        /// <summary>
        /// Like the other validate commands, this builds a new Command on every read. Running it
        /// checks one field's rules and ignores the result.
        /// </summary>
        public ICommand ValidateFirstNameCommand =>
            new Command(() => { ValidateFirstName(); });

        public ICommand ValidateLastNameCommand =>
            new Command(() => { ValidateLastName(); });

        public ICommand ValidateEmailCommand =>
            new Command(() => { ValidateEmail(); });

        public ICommand ValidatePhoneCountryCodeCommand =>
            new Command(() => { ValidatePhoneCountryCode(); });

        public ICommand ValidatePhoneCommand =>
            new Command(() => { ValidatePhone(); });

        public ICommand ValidateCountryCommand =>
            new Command(() => { ValidateCountry(); });

        public ICommand ValidateLanguageCommand =>
            new Command(() => { ValidateLanguage(); });
        #endregion

        #region Variables
        public ValidatableObject<string> FirstName
        {
            get { return _firstName; }
            set { SetField(ref _firstName, value, nameof(FirstName)); }
        }

        public ValidatableObject<string> LastName
        {
            get { return _lastName; }
            set { SetField(ref _lastName, value, nameof(LastName)); }
        }

        public ValidatableObject<string> Email
        {
            get { return _email; }
            set { SetField(ref _email, value, nameof(Email)); }
        }

        public ValidatableObject<string> PhoneCountryCode
        {
            get { return _phoneCountryCode; }
            set { SetField(ref _phoneCountryCode, value, nameof(PhoneCountryCode)); }
        }

        public ValidatableObject<string> Phone
        {
            get { return _phone; }
            set { SetField(ref _phone, value, nameof(Phone)); }
        }

        public ValidatableObject<string> Country
        {
            get { return _country; }
            set { SetField(ref _country, value, nameof(Country)); }
        }

        public ValidatableObject<string> Language
        {
            get { return _language; }
            set { SetField(ref _language, value, nameof(Language)); }
        }

        public string CountryCode
        {
            get { return _countryCode; }
            set
            {
                SetField(ref _countryCode, value, nameof(CountryCode));
            }
        }

        public string LanguageCode
        {
            get { return _languageCode; }
            set
            {
                SetField(ref _languageCode, value, nameof(LanguageCode));
            }
        }

        public List<string> CountryList
        {
            get { return _countryList; }
            set { SetField(ref _countryList, value, nameof(CountryList)); }
        }

        public List<string> LanguageList
        {
            get { return _languageList; }
            set { SetField(ref _languageList, value, nameof(LanguageList)); }
        }

        public List<string> PhoneCountryCodeList
        {
            get { return _phoneCountryCodeList; }
            set { SetField(ref _phoneCountryCodeList, value, nameof(PhoneCountryCodeList)); }
        }

        /// <summary>
        /// These map each list entry (the key) to the code stored on the User (the value). They are
        /// set once by the Populate methods.
        /// </summary>
        private Dictionary<string, string> _countryDictionary { get; set; }
        private Dictionary<string, string> _languageDictionary { get; set; }
        private Dictionary<string, string> _phoneCountryCodeDictionary { get; set; }

        public User NewUser
        {
            get { return _newUser; }
            set { SetField(ref _newUser, value, nameof(NewUser)); }
        }
        #endregion

        #region Constructors
        // Needs LoginTarget to pass along
        public SignUpVM(LoginTarget target)
        {
            // Setup all of our validated values
            _firstName = new ValidatableObject<string>();
            _lastName = new ValidatableObject<string>();
            _email = new ValidatableObject<string>();
            _phoneCountryCode = new ValidatableObject<string>();
            _phone = new ValidatableObject<string>();
            _country = new ValidatableObject<string>();
            _language = new ValidatableObject<string>();
            // The User starts empty here and is filled in NextPage. The later sign-up pages
            // receive this same instance and add to it.
            _newUser = new User();

            // Populate Lists
            PopulateCountryList();
            PopulateLanguageList();
            PopulatePhoneCountryCodeList();
            // This must follow the Populate calls, because the key rules are handed
            // _countryDictionary and the others at this point. Called earlier, those rules would
            // be given null.
            AddValidations();

            NextPageCommand = new Command(async () => { await NextPage(target); });
        }
        #endregion

        #region Methods
        private void PopulateCountryList()
        {
            _countryDictionary = Countries.GetCountryDictionary();
            // Entry 0 is the prompt text, so dictionary keys start at index 1. A dictionary with 3
            // keys yields a list of 4 items.
            CountryList = new List<string> { Global.CountryRegion };

            // Only the country list is sorted by key. The language and phone-code lists keep the
            // dictionary's enumeration order.
            foreach (var item in _countryDictionary.OrderBy(x => x.Key).ToList())
            {
                CountryList.Add(item.Key);
            }
        }

        private void PopulateLanguageList()
        {
            _languageDictionary = Languages.GetLanguageDictionary();
            LanguageList = new List<string> { Global.Language };

            foreach (var item in _languageDictionary)
            {
                // As with the country list, the prompt entry comes first and every dictionary key
                // follows it.
                LanguageList.Add(item.Key);
            }
        }

        private void PopulatePhoneCountryCodeList()
        {
            _phoneCountryCodeDictionary = Countries.GetPhoneCountryCodeDictionary();
            PhoneCountryCodeList = new List<string> { Global.CountryRegionCode };

            foreach (var item in _phoneCountryCodeDictionary)
            {
                PhoneCountryCodeList.Add(item.Key);
            }
        }

        private void AddValidations()
        {
            // FirstName validations
            _firstName.Validations.Add(new IsNotEmptyOrNullRule<string>() { ValidationMessage = Global.FirstNameRequired });

            // LastName validations
            _lastName.Validations.Add(new IsNotEmptyOrNullRule<string>() { ValidationMessage = Global.LastNameRequired });

            // Email validations
            _email.Validations.Add(new IsNotEmptyOrNullRule<string>(){ValidationMessage = Global.EmailRequired});
            // Email has two rules in order: not empty first, then the format check.
            _email.Validations.Add(new EmailRule<string>(){ValidationMessage = Global.EmailInvalid});

            // PhoneCountryCode validations
            _phoneCountryCode.Validations.Add(new IsStringKeyInDictionary<string>() { ValidationMessage = Global.CountryRegionCodeRequired, Dictionary = _phoneCountryCodeDictionary });

            // Phone validations
            _phone.Validations.Add(new IsNotEmptyOrNullRule<string>() { ValidationMessage = Global.PhoneRequired });
            // Phone, like Email, is checked for presence before format.
            _phone.Validations.Add(new PhoneRule<string>() { ValidationMessage = Global.PhoneInvalid });

            // Country Validations
            _country.Validations.Add(new IsStringKeyInDictionary<string>() { ValidationMessage = Global.CountryRegionRequired, Dictionary = _countryDictionary});

            // Language Validations
            _language.Validations.Add(new IsStringKeyInDictionary<string>() { ValidationMessage = Global.LanguageRequired, Dictionary = _languageDictionary });
        }

        private async Task NextPage(LoginTarget target)
        {
            // Validate
            bool isFirstNameValid = FirstName.Validate();
            bool isLastNameValid = LastName.Validate();
            bool isEmailValid = Email.Validate();
            bool isPhoneCountryCodeValid = PhoneCountryCode.Validate();
            bool isPhoneValid = Phone.Validate();
            bool isCountryValid = Country.Validate();
            bool isLanguageValid = Language.Validate();

            // Go to next page if valid
            if (isFirstNameValid & isLastNameValid & isEmailValid & isPhoneCountryCodeValid & isPhoneValid & isCountryValid & isLanguageValid) {
                NewUser.FirstName = FirstName.Value;
                NewUser.LastName = LastName.Value;
                NewUser.Email = Email.Value;
                // The picker text becomes its code here. The lookup depends on the key rule having
                // passed; without it, indexing with text outside the keys would throw
                // KeyNotFoundException.
                NewUser.PhoneCountryCode = _phoneCountryCodeDictionary[PhoneCountryCode.Value];
                NewUser.Phone = Phone.Value;
                NewUser.CountryCode = _countryDictionary[Country.Value];
                NewUser.LanguageCode = _languageDictionary[Language.Value];

                // The same User and login target move on to the account-information page.
                await Application.Current.MainPage.Navigation.PushAsync( new SignUpAccountInfo( NewUser, target ) );
            }
        }

        private bool ValidateFirstName()
        {
            // This backs ValidateFirstNameCommand. The six methods below follow the same pattern
            // for their own fields, and unlike the account page, none of them sets a comparison
            // value first.
            return _firstName.Validate();
        }

        private bool ValidateLastName()
        {
            return _lastName.Validate();
        }

        private bool ValidateEmail()
        {
            return _email.Validate();
        }

        private bool ValidatePhoneCountryCode()
        {
            return _phoneCountryCode.Validate();
        }

        private bool ValidatePhone()
        {
            return _phone.Validate();
        }

        private bool ValidateCountry()
        {
            return _country.Validate();
        }

        private bool ValidateLanguage()
        {
            return _language.Validate();
        }
        #endregion
    }
}

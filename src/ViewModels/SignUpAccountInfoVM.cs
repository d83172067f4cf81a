/*
 * Collects a username, password and password confirmation during sign-up, validates them and
 * copies them onto the User handed over by the previous page. Each field is a ValidatableObject
 * whose rules are attached once in AddValidations, and both the per-field validate commands and
 * NextPage run those rules. NextPage validates all three fields. Only when every one passes does
 * it write the username and password onto that User and push the legal-information page, passing
 * the same User and login target along.
 */
using System.Threading.Tasks;
using System.Windows.Input;

using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Validations;
using PrideRia.Core.Views;

using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class SignUpAccountInfoVM : ViewModelBase
    {
        private ValidatableObject<string> _userName;
        private ValidatableObject<string> _password;
        private ValidatableObject<string> _confirmPassword;
        private User _newUser;

        #region ICommands
        public ICommand NextPageCommand { get; protected set; }

        /// <summary>
        /// Each read of this property builds a new Command. Running it validates the username and
        /// discards the boolean result, so the outcome stays on the ValidatableObject.
        /// </summary>
        public ICommand ValidateUserNameCommand =>
            new Command(() => { ValidateUserName(); });

        public ICommand ValidatePasswordCommand =>
            new Command(() => { ValidatePassword(); });

        public ICommand ValidateConfirmPasswordCommand =>
            new Command(() => { ValidateConfirmPassword(); });
        #endregion

        #region Variables
        public ValidatableObject<string> UserName
        {
            get { return _userName; }
            set { SetField(ref _userName, value, nameof(UserName)); }
        }
        public ValidatableObject<string> Password
        {
            get { return _password; }
            set { SetField(ref _password, value, nameof(Password)); }
        }
        public ValidatableObject<string> ConfirmPassword
        {
            get { return _confirmPassword; }
            set { SetField(ref _confirmPassword, value, nameof(ConfirmPassword)); }
        }
        public User NewUser
        {
            get { return _newUser; }
            set { SetField(ref _newUser, value, nameof(NewUser)); }
        }
        #endregion

        #region Constructors
        // Needs LoginTarget to pass along
        public SignUpAccountInfoVM(User user, LoginTarget target)
        {
            // This holds the same User instance the previous page filled, so values set here
            // travel with it to the next page.
            NewUser = user;

            // Setup all of our validated values
            _userName = new ValidatableObject<string>();
            _password = new ValidatableObject<string>();
            _confirmPassword = new ValidatableObject<string>();
            // This must run after the three objects are created, because it adds rules to their
            // Validations lists.
            AddValidations();

            NextPageCommand = new Command(async () => { await NextPage(target); });
        }
        #endregion

        #region Methods

        public void AddValidations()
        {
            // UserName validations
            _userName.Validations.Add(new IsNotEmptyOrNullRule<string>() );
            _userName.Validations.Add(new UsernameRule<string>() );

            // Password validations
            _password.Validations.Add(new IsNotEmptyOrNullRule<string>() );
            _password.Validations.Add(new PasswordRule<string>() );

            // ConfirmPassword validations
            _confirmPassword.Validations.Add(new IsNotEmptyOrNullRule<string>() );
            _confirmPassword.Validations.Add(new PasswordRule<string>() );
            // The order of these adds fixes the indexes. The matching rule is added third, so
            // NextPage and ValidateConfirmPassword reach it as Validations[2]. Inserting a rule
            // before it would make that cast fail.
            _confirmPassword.Validations.Add(new DoesStringMatchValueRule<string>() );
        }

        public async Task NextPage(LoginTarget target)
        {
            // Ensure that the fields match up
            ((DoesStringMatchValueRule<string>)ConfirmPassword.Validations[2]).ComparisonString = Password.Value;

            // Validate
            bool isUsernameValid = UserName.Validate();
            bool isPasswordValid = Password.Validate();
            // All three fields are validated before the check, so each one updates its own state
            // even when an earlier one fails.
            bool isConfirmPasswordValid = ConfirmPassword.Validate();
            
            // Go to next page if valid
            if (isUsernameValid & isPasswordValid & isConfirmPasswordValid)
            {
                NewUser.Username = UserName.Value;
                NewUser.Password = Password.Value;

                await Application.Current.MainPage.Navigation.PushAsync(new SignUpLegalInfo(NewUser, target));
            }
        }

        private bool ValidateUserName()
        {
            return _userName.Validate();
        }

        private bool ValidatePassword()
        {
            return _password.Validate();
        }

        private bool ValidateConfirmPassword()
        {
            ((DoesStringMatchValueRule<string>)_confirmPassword.Validations[2]).ComparisonString = _password.Value;
            return _confirmPassword.Validate();
        }

        #endregion
    }
}

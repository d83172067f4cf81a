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
        private ValidatableObject<string> _thatWhichCannotBeNamed;
        private ValidatableObject<string> _confirmThatWhichCannotBeNamed;
        private User _newUser;

        #region ICommands
        public ICommand NextPageCommand { get; protected set; }

        public ICommand ValidateUserNameCommand =>
            new Command(() => { ValidateUserName(); });

        public ICommand ValidateThatWhichCannotBeNamedCommand =>
            new Command(() => { ValidateThatWhichCannotBeNamed(); });

        public ICommand ValidateConfirmThatWhichCannotBeNamedCommand =>
            new Command(() => { ValidateConfirmThatWhichCannotBeNamed(); });
        #endregion

        #region Variables
        public ValidatableObject<string> UserName
        {
            get { return _userName; }
            set { SetField(ref _userName, value, nameof(UserName)); }
        }
        public ValidatableObject<string> ThatWhichCannotBeNamed
        {
            get { return _thatWhichCannotBeNamed; }
            set { SetField(ref _thatWhichCannotBeNamed, value, nameof(ThatWhichCannotBeNamed)); }
        }
        public ValidatableObject<string> ConfirmThatWhichCannotBeNamed
        {
            get { return _confirmThatWhichCannotBeNamed; }
            set { SetField(ref _confirmThatWhichCannotBeNamed, value, nameof(ConfirmThatWhichCannotBeNamed)); }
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
            NewUser = user;

            // Setup all of our validated values
            _userName = new ValidatableObject<string>();
            _thatWhichCannotBeNamed = new ValidatableObject<string>();
            _confirmThatWhichCannotBeNamed = new ValidatableObject<string>();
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

            // ThatWhichCannotBeNamed validations
            _thatWhichCannotBeNamed.Validations.Add(new IsNotEmptyOrNullRule<string>() );
            _thatWhichCannotBeNamed.Validations.Add(new ThatWhichCannotBeNamedRule<string>() );

            // ConfirmThatWhichCannotBeNamed validations
            _confirmThatWhichCannotBeNamed.Validations.Add(new IsNotEmptyOrNullRule<string>() );
            _confirmThatWhichCannotBeNamed.Validations.Add(new ThatWhichCannotBeNamedRule<string>() );
            _confirmThatWhichCannotBeNamed.Validations.Add(new DoesStringMatchValueRule<string>() );
        }

        public async Task NextPage(LoginTarget target)
        {
            // Ensure that the fields match up
            ((DoesStringMatchValueRule<string>)ConfirmThatWhichCannotBeNamed.Validations[2]).ComparisonString = ThatWhichCannotBeNamed.Value;

            // Validate
            bool isUsernameValid = UserName.Validate();
            bool isThatWhichCannotBeNamedValid = ThatWhichCannotBeNamed.Validate();
            bool isConfirmThatWhichCannotBeNamedValid = ConfirmThatWhichCannotBeNamed.Validate();
            
            // Go to next page if valid
            if (isUsernameValid & isThatWhichCannotBeNamedValid & isConfirmThatWhichCannotBeNamedValid)
            {
                NewUser.Username = UserName.Value;
                NewUser.ThatWhichCannotBeNamed = ThatWhichCannotBeNamed.Value;

                await Application.Current.MainPage.Navigation.PushAsync(new SignUpLegalInfo(NewUser, target));
            }
        }

        private bool ValidateUserName()
        {
            return _userName.Validate();
        }

        private bool ValidateThatWhichCannotBeNamed()
        {
            return _thatWhichCannotBeNamed.Validate();
        }

        private bool ValidateConfirmThatWhichCannotBeNamed()
        {
            ((DoesStringMatchValueRule<string>)_confirmThatWhichCannotBeNamed.Validations[2]).ComparisonString = _thatWhichCannotBeNamed.Value;
            return _confirmThatWhichCannotBeNamed.Validate();
        }

        #endregion
    }
}

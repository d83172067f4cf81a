/*
 * Backs the page shown after registration, where the user can ask for the registration e-mail
 * again, go to sign-in, or dismiss an error alert. ResendEmail drives SpinnerVisible and Success,
 * and through SetError it also drives AlertVisible; these are the flags the page reads.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using PrideRia.Core.Views;

using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class SignUpConfirmationVM : ViewModelBase
    {
        private User _newUser;
        private string _success;
        private bool _spinnerVisible;
        private bool _alertVisible;

        #region ICommands
        public ICommand ResendEmailCommand { get; protected set; }
        public ICommand SignInCommand { get; protected set; }
        public ICommand CloseAlertCommand { get; set; }
        #endregion

        #region Variables
        public User NewUser
        {
            get { return _newUser; }
            set { SetField(ref _newUser, value, nameof(NewUser)); }
        }

        public string Success
        {
            get { return _success; }
            set { SetField(ref _success, value, nameof(Success)); }
        }

        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value, nameof(SpinnerVisible)); }
        }

        public bool AlertVisible
        {
            get { return _alertVisible; }
            set { SetField(ref _alertVisible, value, nameof(AlertVisible)); }
        }
        #endregion

        #region Constructors
        public SignUpConfirmationVM(User user, LoginTarget target)
        {
            NewUser = user;

            // Commands
            ResendEmailCommand = new Command(async () => { await ResendEmail(); });
            // Opens the login page for the same target, passing Login.DONT_SHOW_REGISTRATION
            // alongside it.
            SignInCommand = new Command(async () => { await Application.Current.MainPage.Navigation.PushAsync(new Login( target, Login.DONT_SHOW_REGISTRATION )); });
            CloseAlertCommand = new Command(CloseAlert);
        }
        #endregion

        #region Methods
        private async Task ResendEmail()
        {
            try
            {
                // The spinner is turned off again after the call returns, or in SetError if the
                // call throws, so a failure does not leave it showing.
                SpinnerVisible = true;

                var mulesoftControler = new MulesoftApiController();
                await mulesoftControler.ResendRegisterEmail(NewUser);

                SpinnerVisible = false;

                // Success is set only when the resend call finished without throwing. On failure
                // it keeps its earlier value.
                Success = Global.ResendEmailSuccess;
            }
            catch (Exception e)
            {
                SetError(e.Message);
            }
        }

        private void SetError(string errorText)
        {
            // The exception text goes only to the error report, prefixed with the page name. The
            // user sees the alert instead of the message.
            HelperMethods.ReportUserError($"SignUpConfirmation:{errorText}");

            SpinnerVisible = false;
            AlertVisible = true;
        }

        public void CloseAlert()
        {
            // Only hides the alert; no other state changes.
            AlertVisible = false;
        }
        #endregion
    }
}

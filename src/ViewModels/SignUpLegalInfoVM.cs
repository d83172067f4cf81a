/*
 * Final sign-up step: it opens the legal pages on request, then submits the collected User for
 * registration and moves to the confirmation page. Submit checks the network first and toggles the
 * spinner around the registration call. On failure it reports the error and shows an alert with a
 * generic message. Closing that alert unwinds the navigation stack past this page and the two
 * beneath it.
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
    public class SignUpLegalInfoVM : ViewModelBase
    {
        private User _newUser;
        private bool _spinnerVisible;
        private bool _alertVisible;
        private bool _showNoNetworkErrorMessage;
        private string _errorMessage;
        /// <summary>
        /// Stored only to hand on to the confirmation page.
        /// </summary>
        private readonly LoginTarget _target;

        #region ICommands
        public ICommand SubmitCommand { get; protected set; }
        public ICommand TermsOfUseCommand { get; protected set; }
        public ICommand PrivacyNoticeCommand { get; protected set; }

        public ICommand CloseAlertAndRedirectCommand { get; protected set; }
        #endregion

        #region Variables
        public User NewUser
        {
            get { return _newUser; }
            set { SetField(ref _newUser, value, nameof(NewUser)); }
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
        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value, nameof(ShowNoNetworkErrorMessage)); }
        }
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetField(ref _errorMessage, value, nameof(ErrorMessage)); }
        }
        #endregion

        #region Constructors
        public SignUpLegalInfoVM(User user, LoginTarget target)
        {
            NewUser = user;
            _target = target;

            // Set up commands
            SubmitCommand = new Command(async () => { await Submit(); });

            TermsOfUseCommand = new Command(GoToTermsOfUse);
            PrivacyNoticeCommand = new Command(GoToPrivacyNotice);
            CloseAlertAndRedirectCommand = new Command(async () => { await CloseAlertAndRedirect(); });
        }
        #endregion

        #region Methods
        private async Task Submit()
        {
            try
            {
                // Check for network, and display no network message if it is missing
                if (!NetworkController.SharedInstance.NetworkConnected) {
                    // Returns before any other state changes, so the spinner and alert stay as
                    // they were and no registration call is made.
                    ShowNoNetworkErrorMessage = true;
                    return;
                }
                // Clears flags left over from an earlier failed attempt before trying again.
                AlertVisible = false;
                ShowNoNetworkErrorMessage = false;

                SpinnerVisible = true;

                var mulesoftControler = new MulesoftApiController();
                await mulesoftControler.RegisterNewAccount(NewUser);
                SpinnerVisible = false;

                // This is reached only if registration did not throw. The confirmation page
                // receives the same User and target.
                await Application.Current.MainPage.Navigation.PushAsync(new SignUpConfirmation(NewUser, _target));
            }
            catch (Exception e)
            {
                SetErrorText(e.Message);
            }
        }

        private void SetErrorText(string errorText)
        {
            HelperMethods.ReportUserError($"SignUpLegalInfo:{errorText}");

            // The displayed text is a fixed resource string, not the exception message, which only
            // goes to the report.
            ErrorMessage = Global.SignUpErrorCauses;
            SpinnerVisible = false;
            AlertVisible = true;
        }

        private void GoToTermsOfUse()
        {
            string publicUri;
            string language;
            // Both parts come from the helper through out parameters. They are joined with a fixed
            // path to form the page address, which Device.OpenUri opens outside the app.
            HelperMethods.LanguageToUrlComponents(out publicUri, out language);

            Device.OpenUri(new Uri(publicUri + "/content/www/" + language + "/legal/terms-of-use.html"));
        }

        private void GoToPrivacyNotice()
        {
            string publicUri;
            string language;
            // Same pattern as the terms page, differing only in the path appended after the
            // language part.
            HelperMethods.LanguageToUrlComponents(out publicUri, out language);

            Device.OpenUri(new Uri(publicUri + "/content/www/" + language + "/privacy/intel-privacy-notice.html"));
        }

        private async Task CloseAlertAndRedirect()
        {
            // Remove the two pages below this one, then go back
            for (var i = 0; i < 2; ++i) {
                // Each pass removes the page directly below the top. With a stack of P, A, B, C,
                // where C is this page, the first pass removes B and the second removes A. The pop
                // below then leaves P on top. The stack must hold at least four pages for this
                // indexing and the pop to work.
                Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
            }
            await Application.Current.MainPage.Navigation.PopAsync(false);

            // The flags are reset only after navigation has finished.
            AlertVisible = false;
            ShowNoNetworkErrorMessage = false;
        }

        #endregion
    }
}

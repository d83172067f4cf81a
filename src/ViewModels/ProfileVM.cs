/*
 * Drives the profile screen: LoggedIn and NotLoggedIn are kept as opposites, FullName is shown
 * when signed in, and commands sign out, sign in, sign up, open account management or dismiss a
 * no-network message. Sign-in and sign-up subscribe to the profile login message before pushing
 * their page. The handler switches to the signed-in state and unwinds navigation, so the
 * subscription has to exist before the page is pushed.
 */
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class ProfileVM : ViewModelBase
    {
        #region Public Properties

        public string FullName { get { return _fullName; } set { SetField(ref _fullName, value); } }
        public bool LoggedIn { get { return _loggedIn; } set { SetField(ref _loggedIn, value); } }
        public bool NotLoggedIn { get { return _notLoggedIn; } set { SetField(ref _notLoggedIn, value); } }
        public ICommand SignOutCommand { get; protected set; }
        public ICommand SignInCommand { get; protected set; }
        public ICommand SignUpCommand { get; protected set; }
        public ICommand ManageAccountCommand { get; protected set; }
        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }
        public ICommand CloseNoNetworkErrorCommand { get; protected set; }

        #endregion

        #region Private Properties

        string _fullName;
        bool _loggedIn;
        bool _notLoggedIn;
        bool _showNoNetworkErrorMessage;

        #endregion

        #region Constructors

        public ProfileVM()
        {
            // LoggedIn is read once here; after that it changes only through this view model's
            // sign-in, sign-up and sign-out paths.
            LoggedIn = SalesforceApiController.LoggedIn();
            NotLoggedIn = !LoggedIn;

            if (LoggedIn)
            {
                FullName = SalesforceApiController.User.Name;
            }

            SignOutCommand = new Command(async () => await SignOut());
            SignUpCommand = new Command(async () => await SignUp());
            SignInCommand = new Command(async () => await SignIn());
            CloseNoNetworkErrorCommand = new Command(() => { ShowNoNetworkErrorMessage = false; });

            string urlRoot;
            string urlCountryCode;
            // The URL parts are fixed at construction, so the account link keeps the language that
            // was active when the view model was created.
            HelperMethods.LanguageToUrlComponents(out urlRoot, out urlCountryCode);

            ManageAccountCommand = new Command(() => {
                Device.OpenUri(new Uri($"{urlRoot}/content/www/{urlCountryCode}/secure/profile/my-intel.html#/myapps"));
            });
        }

        #endregion

        #region Private Methods

        async Task SignOut()
        {
            // When offline, the flag shows the error message and nothing else happens;
            // CloseNoNetworkErrorCommand clears it.
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                return;
            }

            var salesforceApiController = new SalesforceApiController();
            await salesforceApiController.LogoutUser();

            // FullName is left as it was; it is hidden through the flags rather than cleared.
            LoggedIn = false;
            NotLoggedIn = true;
        }

        async Task SignIn()
        {
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                return;
            }

            // Removing any earlier subscription first keeps repeated taps from registering the
            // handler more than once.
            MessagingCenter.Unsubscribe<Login>(this, LoginRouter.LoginTargetMessages[LoginTarget.Profile]);
            MessagingCenter.Subscribe<Login>(this, LoginRouter.LoginTargetMessages[LoginTarget.Profile], sender =>
            {
                // The handler is marshalled to the main thread because it changes bound properties
                // and navigation.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    //This needs to be the first thing
                    MessagingCenter.Unsubscribe<Login>(this, LoginRouter.LoginTargetMessages[LoginTarget.Profile]);

                    SetLoggedInState();

                    //Tell profile to refresh its information since it is now logged in
                    MessagingCenter.Send(this, MessageKeys.Refresh.ToString());

                    await Application.Current.MainPage.Navigation.PopAsync();
                });
            });
			await Application.Current.MainPage.Navigation.PushAsync(new Login(LoginTarget.Profile));
        }

        /// <summary>
        /// Unlike SignIn, no network check is made before the sign-up page is pushed.
        /// </summary>
        async Task SignUp()
        {
            MessagingCenter.Unsubscribe<Login>(this, LoginRouter.LoginTargetMessages[LoginTarget.Profile]);
            MessagingCenter.Subscribe<Login>(this, LoginRouter.LoginTargetMessages[LoginTarget.Profile], sender =>

            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    //This needs to be the first thing
                    MessagingCenter.Unsubscribe<Login>(this, LoginRouter.LoginTargetMessages[LoginTarget.Profile]);

                    SetLoggedInState();

                    // Keeps the bottom three pages and the top one, each time removing the page
                    // just below the top; with six pages, two are removed and the pop then leaves
                    // three. With four or fewer pages nothing is removed.
                    int numPagesToDel = Application.Current.MainPage.Navigation.NavigationStack.Count - 4;
                    for (int i = 0; i < numPagesToDel; i++)
                    {
                        Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                    }
                    //pop last page off profileLoggedout
                    await Application.Current.MainPage.Navigation.PopAsync();
                });
            });
            await Application.Current.MainPage.Navigation.PushAsync(new SignUp(LoginTarget.Profile));
        }

        /// <summary>
        /// Reads the name from the current user, so this only runs after login has completed.
        /// </summary>
        void SetLoggedInState()
        {
            LoggedIn = true;
            NotLoggedIn = false;
            FullName = SalesforceApiController.User.Name;
        }

        #endregion
    }
}

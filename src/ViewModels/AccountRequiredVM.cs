using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class AccountRequiredVM : ViewModelBase
    {
        #region classProperties

        private string _headerText;
        public string HeaderText
        {
            get { return _headerText; }
            set { SetField(ref _headerText, value); }
        }

        private bool _mainTabVisible;
        public bool MainTabVisible
        {
            get { return _mainTabVisible; }
            set { SetField(ref _mainTabVisible, value); }
        }

        private string _primaryNavSelected;
        public string PrimaryNavSelected
        {
            get { return _primaryNavSelected; }
            set { SetField(ref _primaryNavSelected, value); }
        }

        private bool _showSettingsButton;
        public bool ShowSettingsButton
        {
            get { return _showSettingsButton; }
            set { SetField(ref _showSettingsButton, value); }
        }

        private bool _showBackButton;
        public bool ShowBackButton
        {
            get { return _showBackButton; }
            set { SetField(ref _showBackButton, value); }
        }

        private bool _showCloseButton;
        public bool ShowCloseButton
        {
            get { return _showCloseButton; }
            set { SetField(ref _showCloseButton, value); }
        }

        private bool _showSearchButton;
        public bool ShowSearchButton
        {
            get { return _showSearchButton; }
            set { SetField(ref _showSearchButton, value); }
        }

        private bool _showNoNetworkErrorMessage;
        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }

        public ICommand SignInCommand { get; protected set; }
        public ICommand SignUpCommand { get; protected set; }
        public ICommand CloseNoNetworkErrorCommand { get; protected set; }

        #endregion

        # region classConstructor and Methods

        public static string ErrorLoadingRequestSupportMessage = "ErrorLoadingRequestSupport";

        public AccountRequiredVM(LoginTarget target, Page page, SeriesProduct product = null) 
        {
            CloseNoNetworkErrorCommand = new Command(() => { ShowNoNetworkErrorMessage = false; });

            switch (target)
            {
                case LoginTarget.RequestSupportProdSelectHome:
                    // Set Titlebar 
                    HeaderText = Resources.Global.RequestSupportTitle;
                    // No Bottom Nav Bar
                    MainTabVisible = false;
                    // Select the Get Support option
                    PrimaryNavSelected = "GetSupport";
                    // Show back
                    ShowBackButton = true;
                    // Show close
                    ShowCloseButton = true;
                    // Set sign in button  
                    SignInCommand = new Command(async () => { await RequestSupportSignIn(target, page); });
                    // Set sign up button
                    SignUpCommand = new Command(async () => { await RequestSupportSignUp(target, page); });
                    break;
                case LoginTarget.RequestSupportTroubleshootingHome:
                    // Set Titlebar 
                    HeaderText = Resources.Global.RequestSupportTitle;
                    // No Bottom Nav Bar
                    MainTabVisible = false;
                    // Select the Get Support option
                    PrimaryNavSelected = "GetSupport";
                    // Show back
                    ShowBackButton = true;
                    // Show close
                    ShowCloseButton = true;
                    // Set sign in button  
                    SignInCommand = new Command(async () => { await RequestSupportTroubleshootingSignIn(target, page, product); });
                    // Set sign up button
                    SignUpCommand = new Command(async () => { await RequestSupportTroubleshootingSignUp(target, page, product); });
                    break;
                case LoginTarget.SupportHistory:
                    // Set Titlebar 
                    HeaderText = Resources.Global.MyIntel;
                    // Show Bottom Nav Bar
                    MainTabVisible = true;
                    // Select the My Intel option
                    PrimaryNavSelected = "MyIntel";
                    // Show settings
                    ShowSettingsButton = true;
                    // Show search
                    ShowSearchButton = true;
                    // Set sign in button  
                    SignInCommand = new Command(async () => { await SupportHistorySignIn(target, page); });
                    // Set sign up button
                    SignUpCommand = new Command(async () => { await SupportHistorySignUp(target, page); });
                    break;
            }
        }

        private async Task SupportHistorySignIn(LoginTarget target, Page page)
        {
            if (NetworkController.SharedInstance.NetworkConnected)
            {
                // Defines that when the user logs in, get back the data for the view
                AddSupportHistoryLoginHandler(page);

                await Application.Current.MainPage.Navigation.PushAsync(new Login(target));       
            }
            else 
            {
                ShowNoNetworkErrorMessage = true;    
           }
        }

        private async static Task SupportHistorySignUp(LoginTarget target, Page page)
        {
            // Defines that when the user logs in, get back the data for the view
            AddSupportHistoryLoginHandler(page);

            await Application.Current.MainPage.Navigation.PushAsync(new SignUp(target));
        }

        private static void AddSupportHistoryLoginHandler(Page page)
        {
            // A sign-in or sign-up left unfinished keeps its handler: take it off first, so that only one runs
            MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[LoginTarget.SupportHistory]);
            MessagingCenter.Subscribe<Login>(page, LoginRouter.LoginTargetMessages[LoginTarget.SupportHistory], (sender) =>
            {
                Device.BeginInvokeOnMainThread(() => 
                {
                    MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[LoginTarget.SupportHistory]);
                    Application.Current.MainPage = new NavigationPage(new SupportHistory());
                });
                
            });
        }

        private async Task RequestSupportSignIn(LoginTarget target, Page page)
        {
            if (NetworkController.SharedInstance.NetworkConnected)
            {
                MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[target]);
                MessagingCenter.Subscribe<Login>(page, LoginRouter.LoginTargetMessages[target], (sender) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[target]);
                        // Navigate to Product Selection initiated through standard support
                        await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelection(RequestSupportProdSelection.RequestSupportInitiation.Unknown));
                        // Remove Sign-in and Sign-up pages from stack, but not the page that directed to the sign-in and sign-up pages.
                        var pagesToRemove = Application.Current.MainPage.Navigation.NavigationStack.Count - 2;
                        for (var i = 0; i < pagesToRemove; i++)
                        {
                            Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                        }
                    });
                });
                await Application.Current.MainPage.Navigation.PushAsync(new Login(target));
            }
            else
            {
                ShowNoNetworkErrorMessage = true;
            }
        }

        private async static Task RequestSupportSignUp(LoginTarget target, Page page)
        {
            MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[target]);
            MessagingCenter.Subscribe<Login>(page, LoginRouter.LoginTargetMessages[target], (sender) =>
            {
                Device.BeginInvokeOnMainThread(async () => 
                {
                    MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[target]);
                    // Navigate to Product Selection initiated through standard support
                    await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelection(RequestSupportProdSelection.RequestSupportInitiation.Unknown));
                    // Remove Sign-up page from stack, but not the page that directed to the sign-up pages.
                    var pagesToRemove = Application.Current.MainPage.Navigation.NavigationStack.Count - 2;
                    for (var i = 0; i < pagesToRemove; i++)
                    {
                        Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                    }
                });            
            });
            await Application.Current.MainPage.Navigation.PushAsync(new SignUp(target));
        }

        private async Task RequestSupportTroubleshootingSignIn(LoginTarget target, Page page, SeriesProduct product)
        {
            if (NetworkController.SharedInstance.NetworkConnected)
            {
                // Defines that when the user logs in from the Request Support Warranty, route to the correct URL of your area Troubleshooting Questions
                MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[target]);
                MessagingCenter.Subscribe<Login>(page, LoginRouter.LoginTargetMessages[target], (sender) =>
                {
                    Device.BeginInvokeOnMainThread(async () => 
                    {
                        MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[target]);
                        try
                        {
                            // Use the series to get NodeId and EpmId
                            var sfProduct = await HelperMethods.ConvertProduct(product);

                            HelperMethods.DebugLog($"ConvertProduct: converted {product.Name} ({product.ArkId}) to {sfProduct.Name} ({sfProduct.NodeId}, {sfProduct.EpmId})");

                            var router = new RequestSupportRouter();
                            await router.GotoTroubleshootingQuestions(sfProduct);
                            // Remove Sign-in and Sign-up pages from stack, but not the page that directed to the sign-in and sign-up pages.
                            for (var i = 0; i < 2; i++) // Two pages Sign-in and Target where SignIn/Up was called from 
                            {
                                Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                            }
                        }
                        catch (Exception e)
                        {
                            HelperMethods.ReportUserError("RequestSupportTroubleshootingSignIn:Failed", e);
                            Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]); // Remove Sign-in Page from Stack
                            await Application.Current.MainPage.Navigation.PopAsync(); // Pop back to Product Selection
                            MessagingCenter.Send<AccountRequiredVM>(this, ErrorLoadingRequestSupportMessage);
                        }
                    });
                });
                await Application.Current.MainPage.Navigation.PushAsync(new Login(target));             
            }
            else
            {
                ShowNoNetworkErrorMessage = true;
            }
        }
        private async Task RequestSupportTroubleshootingSignUp(LoginTarget target, Page page, SeriesProduct product)
        {
            // Defines that when the user Signs Up from the Request Support Warranty, route to the correct URL of your area Troubleshooting Questions
            MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[target]);
            MessagingCenter.Subscribe<Login>(page, LoginRouter.LoginTargetMessages[target], (sender) =>
            {
                Device.BeginInvokeOnMainThread(async () => 
                {
                    MessagingCenter.Unsubscribe<Login>(page, LoginRouter.LoginTargetMessages[target]);
                    try
                    {
                        // Use the series to get NodeId and EpmId
                        var sfProduct = await HelperMethods.ConvertProduct(product);

                        HelperMethods.DebugLog($"ConvertProduct: converted {product.Name} ({product.ArkId}) to {sfProduct.Name} ({sfProduct.NodeId}, {sfProduct.EpmId})");

                        var router = new RequestSupportRouter();
                        await router.GotoTroubleshootingQuestions(sfProduct);
                        // Remove Sign-up page from stack, but not the page that directed to the sign-up pages.
                        for (var i = 0; i < 6; i++) // Six pages WarrantySignUp, EmailVerification, PhoneVerification, SignInUp, Terms, Target
                        {
                            Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                        }
                    }
                    catch (Exception e)
                    {
                        HelperMethods.ReportUserError("RequestSupportTroubleshootingSignUp:Failed", e);
                        for (var i = 0; i < 5; i++) //5 pages Warranty Sign Up/EmailPhone Verify, PhoneVerification, SignInUp, Terms
                        {
                            Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                        }
                        await Application.Current.MainPage.Navigation.PopAsync(); // Pop back to Product Selection
                        MessagingCenter.Send<AccountRequiredVM>(this, ErrorLoadingRequestSupportMessage);
                    }
                });
            });
            await Application.Current.MainPage.Navigation.PushAsync(new SignUp(target));
        }

        #endregion
    }
}

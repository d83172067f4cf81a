/*
 * Runs an OAuth implicit-grant sign-in inside a WebView. The constructor loads the authorize URL,
 * and WebOnEndNavigating examines each finished navigation that reaches it. That handler can
 * reload the English sign-in page in the user's locale once, reveal the sign-in page, or hide
 * registration steps when the caller passed DONT_SHOW_REGISTRATION. When the callback URI is
 * reached, it copies the token fields into SalesforceApiController's static properties, notifies
 * LoginRouter's subscriber for the target, and starts background loads of the user and
 * translations. A nav-bar back message steps back through browser history, or leaves the page when
 * there is none.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using System;
using System.Linq;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Controllers;
using PrideRia.Core.Models;
using System.Threading.Tasks;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Login : SupportContentPage
    {
        /// <summary>
        /// Set once an access_token pair is parsed. Later navigations still pass the sign-in and
        /// registration checks, but they stop before the callback parsing, so the notifications and
        /// background loads happen only once per page.
        /// </summary>
        private bool _foundToken;
        private readonly LoginTarget _target;
        /// <summary>
        /// Optional. It is compared with DONT_SHOW_REGISTRATION, and it is sent as the message
        /// payload only for the ApiTest target.
        /// </summary>
        private readonly string _arg;
        /// <summary>
        /// Limits the locale rewrite to one attempt. A second arrival at the English sign-in path
        /// is handled as a back step, which avoids an endless reload loop.
        /// </summary>
        private bool _redirected;

        public const string DONT_SHOW_REGISTRATION = "DontShowRegistration";

        public Login(LoginTarget target, string arg = null)
            : base($"login", target.ToString(), false)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            _arg = arg;
            _target = target;

            // Back requests first walk the WebView history. Only when that history is empty does
            // the page unsubscribe and leave.
            MessagingCenter.Subscribe<NavbarControlVM>(this,
                NavbarControlVM.MessagesDictionary[MessageKeys.LoginGoBack], async (sender) =>
                {
                    if (Browser.CanGoBack)
                    {
                        Browser.GoBack();
                    }
                    else
                    {
                        MessagingCenter.Unsubscribe<NavbarControlVM>(this,
                            NavbarControlVM.MessagesDictionary[MessageKeys.LoginGoBack]);
                        // With one page or none on the stack there is nothing to pop, so the app
                        // root is replaced instead.
                        if (Navigation.NavigationStack.Count <= 1)
                        {
                            GotoInitialView();
                        }
                        else
                        {
                            await Navigation.PopAsync();
                        }
                    }
                });

            InitializeComponent();
            // The alert's first button restarts the whole sign-in. The second abandons it for the
            // configured start screen.
            accountNotReadyAlertContainer.Button1Command = new Command(DoLogin);
            accountNotReadyAlertContainer.Button2Command = new Command(GotoInitialView);

            DoLogin();
        }

        /// <summary>
        /// Replaces the app root with a fresh NavigationPage for the start view chosen in settings.
        /// The first case and any unlisted value both open GetStarted.
        /// </summary>
        private static void GotoInitialView()
        {
            switch (SettingsController.InitialView)
            {
                case SettingInitialViewType.MyIntel:
                    Application.Current.MainPage = new NavigationPage(new GetStarted());
                    break;

                case SettingInitialViewType.ProductSpecifications:
                    Application.Current.MainPage = new NavigationPage(new ProdSpecsHome());
                    break;

                case SettingInitialViewType.GetSupport:
                    Application.Current.MainPage = new NavigationPage(new GetSupportHome());
                    break;

                default:
                    Application.Current.MainPage = new NavigationPage(new GetStarted());
                    break;
            }
        }

        private void DoLogin()
		{
		    // The browser stays hidden behind the loading label until WebOnEndNavigating sees the
		    // sign-in page.
		    LoadingLabel.IsVisible = true;
		    Browser.IsVisible = false;
		    accountNotReadyAlertContainer.IsVisible = false;

            // response_type=token asks for an implicit grant, so the token comes back on the
            // redirect URL rather than through a code exchange. The callback is URL-encoded
            // because it is embedded as a query value.
            string uri = $"{SalesforceApiController.AuthorizeApiUri}" +
                         $"?response_type=token&client_id={SalesforceApiController.ClientId}" + 
                         $"&redirect_uri={WebUtility.UrlEncode(SalesforceApiController.CallbackUri.ToString())}";
            Browser.Source = uri;
		    HelperMethods.DebugLog($"Browser.Source = {uri}");
        }

        private void WebOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            // The URL is read from the sender's Source, cast to UrlWebViewSource, and not from e.
            Uri testUri = new Uri(((UrlWebViewSource) ((WebView) sender).Source).Url);
            HelperMethods.DebugLog($"url={testUri.Scheme}://{testUri.Host}{testUri.AbsolutePath}");

            // Non-English settings reload the English sign-in page with a locale segment. For
            // example, if localeCode were "xx", every "us/en" in the URL string would become "xx".
            if (testUri.AbsolutePath == "/content/www/us/en/my-intel/support-sign-in.html"
                && SettingsController.GetSupportedLanguageCode() != "en")
            {
                if (!_redirected)
                {
                    string languageCode;
                    string localeCode;
                    HelperMethods.LanguageToUrlComponents(out languageCode, out localeCode);
                    Browser.Source = testUri.ToString().Replace("us/en", localeCode);
                    _redirected = true;
                }
                else
                {
                    // Coming back to the English page after the rewrite is handled exactly like a
                    // nav-bar back request.
                    if (Browser.CanGoBack)
                    {
                        Browser.GoBack();
                    }
                    else
                    {
                        MessagingCenter.Unsubscribe<NavbarControlVM>(this,
                            NavbarControlVM.MessagesDictionary[MessageKeys.LoginGoBack]);
                        if (Navigation.NavigationStack.Count <= 1)
                        {
                            GotoInitialView();
                        }
                        else
                        {
                            Navigation.PopAsync();
                        }
                    }
                }
                return;
            }

            // Any sign-in page with this ending is ready to show, including a localized one, and
            // its load time is recorded here. The English page under non-English settings was
            // already handled above.
            if (testUri.AbsolutePath.EndsWith("/support-sign-in.html"))
            {
                LoadingLabel.IsVisible = false;
                Browser.IsVisible = true;
                RecordLoadTime();
                return;
            }

            // When registration must stay hidden, the SSO handoff page is kept out of view. The
            // registration form is replaced by the account-not-ready alert.
            if ((_arg == DONT_SHOW_REGISTRATION)
                && testUri.AbsolutePath.EndsWith("/affwebservices/public/saml2sso"))
            {
                Browser.IsVisible = false;
                return;
            }

            if ((_arg == DONT_SHOW_REGISTRATION)
                && testUri.AbsolutePath.EndsWith("/support-registration-form.html"))
            {
                accountNotReadyAlertContainer.IsVisible = true;
                return;
            }

            if (_foundToken)
                return;

            // Host plus path is matched case-insensitively as a prefix of the callback's host plus
            // path. Scheme, query and fragment are ignored.
            string pageStartText = testUri.Host + testUri.AbsolutePath;
            HelperMethods.DebugLog($"Login: host + absolute path {pageStartText}");

            string matchText =
                SalesforceApiController.CallbackUri.Host + SalesforceApiController.CallbackUri.AbsolutePath;
            if (!pageStartText.StartsWith(matchText, StringComparison.OrdinalIgnoreCase))
                return;

            // Keeps the callback page itself from being shown.
            Browser.IsVisible = false;

            var queryString = testUri.Query;
            string[] queryComponents;
		    // Implicit grant usually puts the values in the fragment, which is URL-decoded before
		    // splitting. A query string is split as is. Either way, the first pair keeps its
		    // leading '#' or '?'.
		    if (String.IsNullOrEmpty(queryString))
		    {
		        HelperMethods.DebugLog("Login: reading fragment of result url");
                queryComponents = WebUtility.UrlDecode(testUri.Fragment).Split('&');
		    }
		    else
		    {
                HelperMethods.DebugLog("Login: reading queryString of result url");
                queryComponents = queryString.Split('&');
            }

            foreach (string valuePair in queryComponents)
            {
                // Contains, not StartsWith, tolerates that leading '#' or '?'. The value is
                // everything after the first '=', so "#access_token=ab=" yields "ab=".
                if (valuePair.Contains("access_token="))
                {
                    SalesforceApiController.AccessCode = valuePair.Substring(valuePair.IndexOf('=') + 1);
                    _foundToken = true;
                }
                else if (valuePair.Contains("refresh_token="))
                    SalesforceApiController.RefreshCode = valuePair.Substring(valuePair.IndexOf('=') + 1);
                else if (valuePair.Contains("issued_at="))
                    SalesforceApiController.AccessCodeExpiration =
                        SalesforceApiController.CalculateTokenExpiration(valuePair.Substring(valuePair.IndexOf('=') + 1));
		    }

            HelperMethods.DebugLog($"Login: AccessCode received={!String.IsNullOrEmpty(SalesforceApiController.AccessCode)};" +
                                $"RefreshCode received={!String.IsNullOrEmpty(SalesforceApiController.RefreshCode)};" +
                                $"Expiration={SalesforceApiController.AccessCodeExpiration}");

            // ApiTest passes _arg along. Profile is skipped here and notified only after GetUser
            // completes below. Every other target is notified immediately.
            if (_target == LoginTarget.ApiTest)
            {
                MessagingCenter.Send(this, LoginRouter.LoginTargetMessages[_target], _arg);
            }
            else if (_target != LoginTarget.Profile)
            {
                MessagingCenter.Send(this, LoginRouter.LoginTargetMessages[_target]);
            }

            // The user fetch and the translation load run in the background without being awaited,
            // so the page returns at once.
            Task.Run(async () =>
            {
                var apiController = new SalesforceApiController();
                await apiController.GetUser();
                if (_target == LoginTarget.Profile)
                {
                    MessagingCenter.Send(this, LoginRouter.LoginTargetMessages[_target]);
                }
            });

            Task.Run(async () =>
            {
                // Translation failures are reported silently rather than propagated.
                try
                {
                    await LocalizationController.LoadTranslations(5);
                }
                catch (Exception e)
                {
                    HelperMethods.ReportSilentError("Login:Failed to load translations", e);
                }
            });
        }
    }
}

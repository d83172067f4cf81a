/*
 * Routes the user to pages that need an account, choosing by the login state that
 * SalesforceApiController reports. A signed-in user goes straight to the page. A user who never
 * signed in sees AccountRequired. Otherwise Login is pushed. On the login paths, a MessagingCenter
 * handler keyed by LoginTargetMessages is registered before the login page is pushed, so it is
 * ready when Login sends that message. The handler unsubscribes first, then pushes the target and
 * removes or pops the pages below it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using PrideRia.Core.Views;
using PrideRia.Core.Controllers;
using PrideRia.Core.Models;

namespace PrideRia.Core.Helpers
{
    public class LoginRouter
    {
        /// <summary>
        /// T must be a Page type with a public parameterless constructor, or CreateInstance or the
        /// cast throws when the page is built; in the two login branches target must also be a key
        /// of LoginTargetMessages, or the lookup throws before anything is pushed.
        /// </summary>
        public void GotoPage<T>(LoginTarget target)
        {
            if (SalesforceApiController.LoggedIn())
            {
                Page instance = (Page)Activator.CreateInstance(typeof(T));
                App.Current.MainPage.Navigation.PushAsync(instance);

            }
            else if (SalesforceApiController.NeverLoggedIn())
            {
				// The subscriber is this router, so the Unsubscribe inside must pass the same
				// instance and key to take the handler off.
				MessagingCenter.Subscribe<Views.Login>(this, LoginTargetMessages[target], (sender) =>
                {
					// Unsubscribe to avoid duplicate pages getting pushed onto the stack
					MessagingCenter.Unsubscribe<Views.Login>(this, LoginTargetMessages[target]);

					App.Current.MainPage.Navigation.PopAsync(); // Pop ourselves off stack
					App.Current.MainPage.Navigation.PopAsync(); // Pop off login
					Page instance = (Page)Activator.CreateInstance(typeof(T));
					App.Current.MainPage.Navigation.PushAsync(instance);
				});
                // Pushed only after subscribing, so the handler already exists when login later
                // reports success.
                App.Current.MainPage.Navigation.PushAsync(new AccountRequired(target));
            }
            else
            {
				MessagingCenter.Subscribe<Views.Login>(this, LoginTargetMessages[target], (sender) =>
				{
	                // Unsubscribe to avoid duplicate pages getting pushed onto the stack
	                MessagingCenter.Unsubscribe<Views.Login>(this, LoginTargetMessages[target]);
	                
	                App.Current.MainPage.Navigation.PopAsync(); // Pop off login

	                Page instance = (Page)Activator.CreateInstance(typeof(T));
	                App.Current.MainPage.Navigation.PushAsync(instance);
	            });
				App.Current.MainPage.Navigation.PushAsync(new Views.Login(target));
            }
        }

		public void GotoSupportHistory(ContentView hostView)
		{
			if (SalesforceApiController.LoggedIn())
            {
				// Assigning MainPage replaces the whole navigation stack with a fresh
				// NavigationPage, so Back cannot return to earlier pages.
				App.Current.MainPage = new NavigationPage(new Views.SupportHistory());
            }
            else
			{
				App.Current.MainPage = new NavigationPage(new AccountRequired(LoginTarget.SupportHistory));
            }
        }

        public void GotoMyIntelHome()
        {
			if (SalesforceApiController.LoggedIn())
			{
				App.Current.MainPage = new NavigationPage(new Views.SupportHistory());
			}
			else
			{
				App.Current.MainPage = new NavigationPage(new GetStarted());
			}
        }

        public static string ErrorLoadingRequestSupportMessage = "ErrorLoadingRequestSupport";
        public async Task GotoRequestSupport(Xamarin.Forms.VisualElement hostElement)
        {
			if (SalesforceApiController.LoggedIn())
			{
				// Push on the next page manually since we don't need to get any products
				await App.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelection(1));
			}
			else if (SalesforceApiController.NeverLoggedIn())
			{
				
				await App.Current.MainPage.Navigation.PushAsync(new AccountRequired(LoginTarget.RequestSupportProdSelectHome));
			}
			else
			{
				// Here the subscriber is hostElement rather than the router, so the Unsubscribe
				// below removes this handler only when given that same element and key.
				MessagingCenter.Subscribe<Views.Login>(hostElement, LoginTargetMessages[LoginTarget.RequestSupportProdSelectHome], (sender) =>
				{
				    // Navigation is marshalled onto the main thread, which Xamarin.Forms needs for
				    // UI changes, whatever thread the message arrives on.
				    Device.BeginInvokeOnMainThread(async () => 
				    {
				    	// Unsubscribe to avoid duplicate pages getting pushed onto the stack
				    	MessagingCenter.Unsubscribe<Views.Login>(hostElement, LoginTargetMessages[LoginTarget.RequestSupportProdSelectHome]);
				    	
				    	// Example: the stack [Home, Login] becomes [Home, Login, ProdSelection]
				    	// after this push; Count is 3, so index Count - 2 = 1 is Login, which the
				    	// next call removes, leaving Back to go to Home.
				    	await App.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelection(1));
				    
				        // Remove the login wall while we have a token
				        App.Current.MainPage.Navigation.RemovePage(App.Current.MainPage.Navigation.NavigationStack[App.Current.MainPage.Navigation.NavigationStack.Count - 2]);
				    });
				});
				await App.Current.MainPage.Navigation.PushAsync(new Views.Login(LoginTarget.RequestSupportProdSelectHome));
			}
        }

		/// <summary>
		/// Maps each LoginTarget to the message name that Login sends and the routers subscribe to.
		/// Every read builds a new dictionary, and looking up a target that is not listed throws
		/// KeyNotFoundException.
		/// </summary>
		public static Dictionary<LoginTarget, string> LoginTargetMessages => new Dictionary<LoginTarget, string>
		{
			{ LoginTarget.RequestSupportProdSelectHome, "RequestSupportProdSelectHome" },
			{ LoginTarget.RequestSupportTroubleshootingHome, "RequestSupportTroubleshootingHome" },
			{ LoginTarget.SupportHistory, "SupportHistory" },
			{ LoginTarget.ApiTest, "ApiTest" },
			{ LoginTarget.Profile, "Profile" }
		};

		public async Task GotoRequestSupportTroubleshooting(Xamarin.Forms.ContentPage hostPage, SeriesProduct product)
        {
			var requestRouter = new RequestSupportRouter();
			if (SalesforceApiController.LoggedIn())
            {
            	// On this path a null conversion, or any error from converting or navigating,
            	// propagates to the caller, unlike the expired-login branch below, which catches
            	// it.
            	var salesforceProduct = await HelperMethods.ConvertProduct(product);
				if (salesforceProduct == null)
				{
					throw new Exception("HelperMethods.ConvertProduct returned null");
				}
				HelperMethods.DebugLog(string.Format("ConvertProduct: converted {0} ({1}) to {2} ({3}, {4})", product.Name, product.ArkId, salesforceProduct.Name, salesforceProduct.NodeId, salesforceProduct.EpmId));
				await requestRouter.GotoTroubleshootingQuestions(salesforceProduct);
			}
            else if (SalesforceApiController.NeverLoggedIn())
			{
				// Push on the login wall while we have no token
				await App.Current.MainPage.Navigation.PushAsync(new AccountRequired(LoginTarget.RequestSupportTroubleshootingHome, product));
			}
			else
			{
				MessagingCenter.Subscribe<Views.Login>(hostPage, LoginTargetMessages[LoginTarget.RequestSupportTroubleshootingHome], (sender) =>
				{
					// As cleanly as possible, push on the troubleshooting page and remove the page beneath it
					Device.BeginInvokeOnMainThread(async () =>
					{
						// Unsubscribe to avoid multiple subscribers
						MessagingCenter.Unsubscribe<Views.Login>(hostPage, LoginTargetMessages[LoginTarget.RequestSupportTroubleshootingHome]);
		
						// This runs after the caller has already returned, so errors cannot reach
						// it; they are caught and reported by message instead.
						try
						{
							var salesforceProduct = await HelperMethods.ConvertProduct(product);
							if (salesforceProduct == null)
							{
								throw new Exception("HelperMethods.ConvertProduct returned null");
							}
							HelperMethods.DebugLog(string.Format("ConvertProduct: converted {0} ({1}) to {2} ({3}, {4})", product.Name, product.ArkId, salesforceProduct.Name, salesforceProduct.NodeId, salesforceProduct.EpmId));
							// For a non-null product GotoTroubleshootingQuestions pushes exactly
							// one page, so afterwards Count - 2 indexes the Login page beneath it.
							await requestRouter.GotoTroubleshootingQuestions(salesforceProduct);
		
							// Remove the page beneath the newly pushed one
							App.Current.MainPage.Navigation.RemovePage(App.Current.MainPage.Navigation.NavigationStack[App.Current.MainPage.Navigation.NavigationStack.Count - 2]);
						}
						catch (Exception e)
						{
							HelperMethods.ReportSilentError(string.Format("GotoRequestSupportTroubleshooting:Failed for {0} {1} after expired login", product.Name, product.ArkId), e);
							await App.Current.MainPage.Navigation.PopAsync(); // Pop off login
							// The sender is this router, so listeners must subscribe on
							// LoginRouter with ErrorLoadingRequestSupportMessage to hear about the
							// failure.
							MessagingCenter.Send<LoginRouter>(this, ErrorLoadingRequestSupportMessage);
						}
					});
				});
				await App.Current.MainPage.Navigation.PushAsync(new Views.Login(LoginTarget.RequestSupportTroubleshootingHome));
			}
        }
    }
}

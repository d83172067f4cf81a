/*
 * Chooses the next page of a support request from a product or a Case. Discontinued products go to
 * RequestSupportProdSelectionDiscontinued. Otherwise troubleshooting questions are fetched in the
 * current language and shown if there are any, and if not the flow skips to the description page.
 * GotoEnvironmentQuestions does the same for environment questions and falls through to
 * attachments. Fetch and navigation errors are logged and rethrown to the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using PrideRia.Core.Views;
using PrideRia.Core.Models;
using PrideRia.Core.Controllers;

namespace PrideRia.Core.Helpers
{
    public class RequestSupportRouter
    {
        public async Task GotoTroubleshootingQuestions(SalesforceProduct product)
        {
			// A null product is reported without throwing and nothing is pushed, so the user stays
			// on the current page.
			if (product == null)
			{
				HelperMethods.ReportSilentError("GotoTroubleshootingQuestions:Null product", null);
				return;
			}
			if (product.IsNotSupported)
			{
				await App.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelectionDiscontinued(product));
			}
			else
			{
				await GetTroubleshootingDetails(product);
			}
        }

        public async Task GotoTroubleshootingQuestions(Case supportRequest)
        {
			if (supportRequest?.Products == null || supportRequest.Products.Count == 0)
			{
				HelperMethods.ReportSilentError("GotoTroubleshootingQuestions:Case with no products", null);
				return;
			}
			// Only the first product of the case decides the route; any further products are
			// ignored here.
			if (supportRequest.Products.First().IsNotSupported)
			{
				await App.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelectionDiscontinued(supportRequest.Products.First()));
			}
			else
			{
				await GetTroubleshootingDetails(supportRequest);
			}
        }

		public async Task GotoEnvironmentQuestions(Case salesforceCase)
		{
			try
			{
				var languageCode = HelperMethods.LanguageToLanguageCode(SettingsController.GetSupportedLanguageCode());
				var salesforceApiController = new SalesforceApiController();
				// Only the first product is queried; an empty Products list throws here and, like
				// any failure in this method, is logged by the catch and rethrown.
				var environmentQuestions = await salesforceApiController.ProductEnvironmentQuestions(languageCode, salesforceCase.Products[0].NodeId, salesforceCase.Products[0].EpmId);
				if (environmentQuestions.Any())
				{
					await App.Current.MainPage.Navigation.PushAsync(new RequestSupportAdditionalDetails(salesforceCase, environmentQuestions, new System.Collections.Generic.List<CaseDetail>()));
				}
				else
				{
					await App.Current.MainPage.Navigation.PushAsync(new RequestSupportAttachments(salesforceCase));
				}
			}
			catch (Exception e)
			{
				HelperMethods.DebugLog(string.Format("GotoEnvironmentQuestions exception: {0}", e));
				throw;
			}
		}

		private static async Task GetTroubleshootingDetails(SalesforceProduct product)
		{
			try
			{
				var languageCode = HelperMethods.LanguageToLanguageCode(SettingsController.GetSupportedLanguageCode());
				var salesforceApiController = new SalesforceApiController();
				var troubleshootingQuestions = await salesforceApiController.ProductTroubleshootingQuestions(languageCode, product.NodeId, product.EpmId);
				if (troubleshootingQuestions.Any())
				{
					// No Case exists yet on this path, so null is passed where the Case overload
					// passes supportRequest.
					await App.Current.MainPage.Navigation.PushAsync(new RequestSupportTroubleshootingDetails(product, troubleshootingQuestions, null, new System.Collections.Generic.List<CaseDetail>(), null));
				}
				else
				{
					// Without questions a Case is built here to carry the product to the
					// description step; this relies on a new Case already holding a Products list.
					var supportRequest = new Case();
					supportRequest.Products.Add(product);
					await App.Current.MainPage.Navigation.PushAsync(new RequestSupportDescription(supportRequest));
				}
			}
			catch (Exception e)
			{
				HelperMethods.DebugLog(string.Format("GetTroubleshootingDetails exception: {0}", e));
				throw;
			}
		}

		private static async Task GetTroubleshootingDetails(Case supportRequest)
		{
			try
			{
				var product = supportRequest.Products.First();
				var languageCode = HelperMethods.LanguageToLanguageCode(SettingsController.GetSupportedLanguageCode());
				var salesforceApiController = new SalesforceApiController();
				var troubleshootingQuestions = await salesforceApiController.ProductTroubleshootingQuestions(languageCode, product.NodeId, product.EpmId);
				if (troubleshootingQuestions.Any())
				{
					// Unlike the product overload, the existing Case is passed through, so the
					// questions page receives that same Case.
					await App.Current.MainPage.Navigation.PushAsync(new RequestSupportTroubleshootingDetails(product, troubleshootingQuestions, null, new System.Collections.Generic.List<CaseDetail>(), supportRequest));
				}
				else
				{
					await App.Current.MainPage.Navigation.PushAsync(new RequestSupportDescription(supportRequest));
				}
			}
			catch (Exception e)
			{
				HelperMethods.DebugLog(string.Format("GetTroubleshootingDetails exception: {0}", e));
				throw;
			}
		}
    }
}

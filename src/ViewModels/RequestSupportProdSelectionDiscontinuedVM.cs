/*
 * Shows help options for a discontinued product: a fixed list of link labels, plus question texts
 * loaded from translations. The constructor starts the translation load on a worker thread without
 * waiting for it. A successful load fills the texts, and a failed one raises the error flag, which
 * the view answers with retry (load again) or cancel (pop this page). FollowLink matches the
 * tapped label against the same Global strings used to build the list and opens the matching page.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class RequestSupportProdSelectionDiscontinuedVM : ViewModelBase
    {
        private ObservableCollection<string> _links;
        public ObservableCollection<string> Links
        {
            get { return _links; }
            set { SetField(ref _links, value); }
        }

        string _mainQuestionText;
        public string MainQuestionText
        {
            get { return _mainQuestionText; }
            set { SetField(ref _mainQuestionText, value); }
        }

        string _questionHelpText;
        public string QuestionHelpText
        {
            get { return _questionHelpText; }
            set { SetField(ref _questionHelpText, value); }
        }

        string _productName;

        public string ProductName
        {
            get { return _productName; }
            set { SetField(ref _productName, value); }
        }

        double _progress;
        public double Progress
        {
            get { return _progress; }
            set { SetField(ref _progress, value); }
        }

        bool _showErrorMessage;
        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value); }
        }

        /// <summary>
        /// Product identifier that the downloads link places at the end of its path.
        /// </summary>
        private readonly string _epmId;
        public ICommand FollowLinkCommand { get; protected set; }
        public ICommand RetryLoadCommand { get; protected set; }
        public ICommand ErrorCancelCommand { get; protected set; }

        public RequestSupportProdSelectionDiscontinuedVM(SalesforceProduct product)
        {
            // Retry repeats the whole translation load and clears the error only if that load
            // succeeds.
            RetryLoadCommand = new Command(async () => { await GetRequestSupportProdSelectionDiscontinued(); });
            ErrorCancelCommand = new Command(async () => { await Application.Current.MainPage.Navigation.PopAsync(); });

            // Runs without being awaited, so the texts and error flag may change after the
            // constructor has returned.
            Task.Run(async () =>
            {
                await GetRequestSupportProdSelectionDiscontinued();
            });

            // FollowLink compares selections to these same Global strings, so the labels and the
            // comparisons must stay identical.
            var list = new ObservableCollection<string>();
            list.Add(Global.SupportArticles);
            list.Add(Global.DownloadsDrivers);
            list.Add(Global.SupportCommunity);
            list.Add(Global.CheckWarranty);
            Links = list;

            ProductName = product.Name;
            Progress = 0.2;
            FollowLinkCommand = new Command<string>(FollowLink);
            _epmId = product.EpmId;
        }

        /// <summary>
        /// On any exception the load reports it, shows the error flag and leaves both question
        /// texts unchanged. It hides the error only after a successful load.
        /// </summary>
        public async Task GetRequestSupportProdSelectionDiscontinued()
        {
            try
            {
                await LocalizationController.LoadTranslations(5);
            }
            catch (TimeoutException e)
            {
                HelperMethods.ReportUserError("Discontinued:Timeout while loading translations", e);
                ShowErrorMessage = true;
                return;
            }
            catch (Exception e)
            {
                HelperMethods.ReportUserError("Discontinued:Exception while loading translations", e);
                ShowErrorMessage = true;
                return;
            }

            MainQuestionText = LocalizationController.ApiTranslations.ICS_CX_What_product_or_service_do_you_need_support_for;
            QuestionHelpText = LocalizationController.ApiTranslations.ICS_CX_Answer_the_questions_below_to_help_us_identify_your_product_or_service;
            // Clears an error left by an earlier failed attempt once a retry succeeds.
            ShowErrorMessage = false;
        }

        /// <summary>
        /// A selection that matches none of the four labels does nothing.
        /// </summary>
        private void FollowLink(string selection)
        {
            if (selection == Global.SupportArticles)
            {
                // The support-articles link is built from the same host name and language
                // components used elsewhere for localized pages.
                HelperMethods.LanguageToUrlComponents(out string hostName, out string langComm);
                var finalKnowledgeBase = $"{hostName}/content/www/{langComm}/support/discontinued-products.html";
                Device.OpenUri(new Uri(finalKnowledgeBase));
            }
            else if (selection == Global.DownloadsDrivers)
            {
                // The downloads link combines the supported language code with this product's
                // _epmId.
                Device.OpenUri(new Uri($"https://downloadcenter.chipvendor.example/{SettingsController.GetSupportedLanguageCode()}/product/{_epmId}"));
            }
            else if (selection == Global.SupportCommunity)
            {
                Device.OpenUri(new Uri("https://communities.chipvendor.example/community/tech/discontinued-products"));
            }
            else if (selection == Global.CheckWarranty)
            {
                // The warranty link appends the ending looked up for the current language code in
                // UrlLanguageEndingDictionary.
                Device.OpenUri(new Uri($"https://supporttickets.chipvendor.example/warrantyinfo{HelperMethods.UrlLanguageEndingDictionary[SettingsController.GetSupportedLanguageCode()]}"));
            }
        }
    }
}

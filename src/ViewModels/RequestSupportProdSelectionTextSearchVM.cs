/*
 * Looks up the product of a support request by free text and shows the matches. The constructor
 * posts LoadTexts to the main thread, so the three question texts stay empty until translations
 * arrive. Search trims and checks the text, checks the network, asks SalesforceApiController for
 * products and swaps in a new Results collection. ShowSearchIcon makes one button serve two roles:
 * it searches until a search succeeds, then it clears the search, and editing the text turns it
 * back to search. A tapped product is kept in GetCommandParameter and handed to the base class's
 * GotoTroubleshootingQuestions.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    /// <summary>
    /// Finds the product of a support request by its name: the text typed is searched on the support
    /// server, and a product of the results goes on to its troubleshooting questions.
    /// </summary>
    public class RequestSupportProdSelectionTextSearchVM : RequestSupportProductChoiceVM
    {
        #region Fields
        ObservableCollection<SalesforceProduct> _results;
        string _mainQuestionText;
        string _questionHelpText;
        string _subQuestionText;
        string _searchText;
        /// <summary>
        /// Starts true, so before any search the button searches and CloseSearch does nothing.
        /// </summary>
        bool _showSearchIcon = true;
        bool _noSearchResultsVisible;
        bool _listViewVisible;
        double _progress;
        bool _showNoNetworkSearchErrorMessage;
        bool _showLoadErrorMessage;
        SalesforceProduct _getCommandParameter;
        #endregion

        #region Properties
        public ObservableCollection<SalesforceProduct> Results
        {
            get { return _results; }
            set { SetField(ref _results, value); }
        }

        public string MainQuestionText
        {
            get { return _mainQuestionText; }
            set { SetField(ref _mainQuestionText, value); }
        }

        public string QuestionHelpText
        {
            get { return _questionHelpText; }
            set { SetField(ref _questionHelpText, value); }
        }

        public string SubQuestionText
        {
            get { return _subQuestionText; }
            set { SetField(ref _subQuestionText, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // The icon is reset only when the setter reports a change. Editing the text after
                // a search therefore makes the next tap search again instead of clearing.
                if (SetField(ref _searchText, value))
                {
                    ShowSearchIcon = true;
                }
            }
        }

        /// <summary>
        /// The search button shows until a search is done; then it clears the search.
        /// </summary>
        public bool ShowSearchIcon
        {
            get { return _showSearchIcon; }
            set { SetField(ref _showSearchIcon, value); }
        }

        public bool NoSearchResultsVisible
        {
            get { return _noSearchResultsVisible; }
            set { SetField(ref _noSearchResultsVisible, value); }
        }

        public bool ListViewVisible
        {
            get { return _listViewVisible; }
            set { SetField(ref _listViewVisible, value); }
        }

        public double Progress
        {
            get { return _progress; }
            set { SetField(ref _progress, value); }
        }

        public bool ShowNoNetworkSearchErrorMessage
        {
            get { return _showNoNetworkSearchErrorMessage; }
            set { SetField(ref _showNoNetworkSearchErrorMessage, value); }
        }

        public bool ShowLoadErrorMessage
        {
            get { return _showLoadErrorMessage; }
            set { SetField(ref _showLoadErrorMessage, value); }
        }

        /// <summary>
        /// The product chosen last, which the retry buttons of the alerts go on with.
        /// </summary>
        public SalesforceProduct GetCommandParameter
        {
            get { return _getCommandParameter; }
            set { SetField(ref _getCommandParameter, value); }
        }

        public ICommand SearchCommand { get; protected set; }
        public ICommand CloseSearchCommand { get; protected set; }
        public ICommand RetrySearchCommand { get; protected set; }
        public ICommand NextPageCommand { get; protected set; }
        public ICommand CloseAlertAndRedirectCommand { get; protected set; }
        public ICommand RetryLoadCommand { get; protected set; }
        public ICommand ErrorCancelCommand { get; protected set; }
        #endregion

        #region Constructor

        public RequestSupportProdSelectionTextSearchVM()
        {
            Progress = 0.2;
            Results = new ObservableCollection<SalesforceProduct>();
            // Search reads SearchText at run time, so a retry re-runs the latest text and not the
            // text of the failed attempt.
            SearchCommand = new Command(async () => { await Search(); });
            // This is the same command object, so a retry behaves exactly like the search button.
            RetrySearchCommand = SearchCommand;
            CloseSearchCommand = new Command(CloseSearch);
            NextPageCommand = new Command<SalesforceProduct>(NextPage);
            CloseAlertAndRedirectCommand = new Command(CloseAlertAndRedirect);
            // Re-runs the whole load; LoadTexts hides its own load alert first.
            RetryLoadCommand = new Command(async () => { await LoadTexts(); });
            // Leaves the page when the user gives up after a failed translation load.
            ErrorCancelCommand = new Command(async () => { await Application.Current.MainPage.Navigation.PopAsync(); });
            // Posted so the constructor returns first; until this finishes, the texts are null and
            // the spinner shows.
            Device.BeginInvokeOnMainThread(async () => { await LoadTexts(); });
        }

        #endregion

        #region Async Task

        /// <summary>
        /// Shows the spinner, loads translations, then copies three of them into the bound texts. A
        /// failure reports the error, hides the spinner, shows the load alert and returns without
        /// touching the texts.
        /// </summary>
        public async Task LoadTexts()
        {
            ShowLoadErrorMessage = false;
            SpinnerVisible = true;
            try
            {
                await LocalizationController.LoadTranslations(5);
            }
            catch (Exception ex)
            {
                HelperMethods.ReportUserError("TextSearch:Exception while loading translations", ex);
                SpinnerVisible = false;
                ShowLoadErrorMessage = true;
                return;
            }

            // These reads run only after the load succeeds, so they never see translations from a
            // failed attempt.
            MainQuestionText = LocalizationController.ApiTranslations.ICS_CX_What_product_or_service_do_you_need_support_for;
            QuestionHelpText = LocalizationController.ApiTranslations.ICS_CX_Answer_the_questions_below_to_help_us_identify_your_product_or_service;
            SubQuestionText = LocalizationController.ApiTranslations.ICS_CX_3_Find_your_product_or_service;
            SpinnerVisible = false;
        }

        public async Task Search()
        {
            // Surrounding spaces are dropped before the length test, so "  ab " counts as two
            // characters. A null SearchText becomes null and stops the search here, as does text
            // shorter than the minimum, and neither case shows any alert.
            var text = SearchText?.Trim();
            if (string.IsNullOrEmpty(text) || text.Length < SalesforceApiController.MinimumProductSearchLength)
            {
                return;
            }

            // Both search alerts are cleared before the network test, so an alert left from an
            // earlier attempt never outlives a new one.
            ShowErrorMessage = false;
            ShowNoNetworkSearchErrorMessage = false;
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                // This returns before the spinner is shown, so the finally below is not needed on
                // this path.
                ShowNoNetworkSearchErrorMessage = true;
                return;
            }

            SpinnerVisible = true;
            try
            {
                var products = await new SalesforceApiController().SearchProductsByText(text);
                // A new collection is assigned rather than editing the old one, so the bound list
                // is notified once through the property change.
                Results = new ObservableCollection<SalesforceProduct>(products);
                // Exactly one of the list and the no-results message is visible after a successful
                // search.
                ListViewVisible = products.Count > 0;
                NoSearchResultsVisible = products.Count == 0;
                // The button now clears the search; CloseSearch returns early until this happens.
                ShowSearchIcon = false;
            }
            catch (Exception ex)
            {
                // On failure the earlier results, visibility flags and icon stay as they were, and
                // ShowErrorMessage shows the alert whose button goes home.
                HelperMethods.ReportUserError($"TextSearch:Search failed for {text}", ex);
                ShowErrorMessage = true;
            }
            finally
            {
                // Runs on success and on failure, so the spinner never stays on after a request.
                SpinnerVisible = false;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Does nothing while the button is still in search mode. Emptying SearchText goes through
        /// its setter, which turns ShowSearchIcon back on, so the button is ready to search again.
        /// </summary>
        private void CloseSearch()
        {
            if (ShowSearchIcon)
            {
                return;
            }

            SearchText = string.Empty;
            Results = new ObservableCollection<SalesforceProduct>();
            ListViewVisible = false;
            NoSearchResultsVisible = false;
        }

        private void NextPage(SalesforceProduct product)
        {
            // A null product, such as an empty tap, is ignored before anything changes.
            if (product == null)
            {
                return;
            }

            // The product is stored before the network check, so it is already at hand if the
            // no-network alert's retry is used.
            GetCommandParameter = product;
            ShowQuestionsErrorMessage = false;
            ShowNoNetworkErrorMessage = false;
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                // The flag is raised here, but the navigation is not attempted.
                ShowNoNetworkErrorMessage = true;
                return;
            }

            // NextPage returns before the navigation ends. Failures are handled inside
            // GotoTroubleshootingQuestions, which shows ShowQuestionsErrorMessage.
            Device.BeginInvokeOnMainThread(async () => { await GotoTroubleshootingQuestions(product, "TextSearch"); });
        }

        /// <summary>
        /// Unlike the base version, this leaves ShowErrorMessage and ShowLoadErrorMessage alone.
        /// Those alerts are closed by CloseAlertAndRedirect and by the load retry or cancel.
        /// </summary>
        protected override void CloseAlert()
        {
            ShowQuestionsErrorMessage = false;
            ShowNoNetworkErrorMessage = false;
            ShowNoNetworkSearchErrorMessage = false;
        }

        /// <summary>
        /// Replaces the whole main page with a new navigation page at the support home, dropping
        /// the current navigation stack.
        /// </summary>
        private void CloseAlertAndRedirect()
        {
            ShowErrorMessage = false;
            Application.Current.MainPage = new NavigationPage(new GetSupportHome());
        }

        #endregion
    }
}

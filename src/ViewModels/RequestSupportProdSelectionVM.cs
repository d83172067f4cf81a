/*
 * View model for a multi-step wizard that asks the user how to find the product they need support
 * for. The constructor stores the step number, wires the commands and starts
 * GetRequestSupportProductSelection on a background task. That method loads translations, then
 * fills the question texts and the radio options for the step, along with a dictionary from option
 * text to answer. A tap goes through SelectButton, which updates the selection and calls NextStep.
 * NextStep maps the selected option's text back to an answer and either pushes the next page or
 * hands off to NextPage for troubleshooting routing. CanContinue is the single place that gates
 * the Next command and the NextDisabled flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    public class RequestSupportProdSelectionVM : ViewModelBase
    {
        #region Fields
        ObservableCollection<RadioButtonVM> _radioButtons;
        string _mainQuestionText;
        string _questionHelpText;
        string _subQuestionText;
        string _dontKnowText;
        bool _dontKnowVisible;
        double _progress;
        bool _noneSelected;
        bool _spinnerVisible;
        bool _showErrorMessage;
        bool _showQuestionsErrorMessage;
        bool _showNoNetworkErrorMessage;
        bool _nextDisabled;
        /// <summary>
        /// Fixed at construction. It picks which question set GetRequestSupportProductSelection
        /// builds (1, 2 or 3), and in NextStep step 3 skips the options entirely.
        /// </summary>
        private readonly int _step;
        private Command _selectedCommand;
        /// <summary>
        /// Keys are the same translated strings passed to each RadioButtonVM, so NextStep can look
        /// up an answer by button text. Two options with identical text would make the dictionary
        /// initializer or Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, RequestSupportSelectionAnswer> _answerDictionary;
        /// <summary>
        /// Read by NextStepCommand's can-execute delegate; change it only through CanContinue so
        /// the command gets notified.
        /// </summary>
        private bool _canContinue = true;
        #endregion

        #region Properties
        public ObservableCollection<RadioButtonVM> RadioButtons
        {
            get { return _radioButtons; }
            set { SetField(ref _radioButtons, value); }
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

        public string DontKnowText
        {
            get { return _dontKnowText; }
            set { SetField(ref _dontKnowText, value); }
        }

        public bool DontKnowVisible
        {
            get { return _dontKnowVisible; }
            set { SetField(ref _dontKnowVisible, value); }
        }

        public Double Progress
        {
            get { return _progress; }
            set { SetField(ref _progress, value); }
        }

        /// <summary>
        /// True until the first tap. SelectButton uses it to skip clearing other buttons, and
        /// CanContinue uses it to keep Next disabled.
        /// </summary>
        public bool NoneSelected
        {
            get { return _noneSelected; }
            set { SetField(ref _noneSelected, value); }
        }

        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value); }
        }

        public bool ShowQuestionsErrorMessage
        {
            get { return _showQuestionsErrorMessage; }
            set { SetField(ref _showQuestionsErrorMessage, value); }
        }

        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }

        public bool NextDisabled
        {
            get { return _nextDisabled; }
            set { SetField(ref _nextDisabled, value); }
        }

        /// <summary>
        /// Typed as Command, but the constructor assigns a Command&lt;RadioButtonVM&gt; so the
        /// tapped button arrives as the parameter.
        /// </summary>
        public Command SelectedCommand
        {
            get { return _selectedCommand; }
            set { SetField(ref _selectedCommand, value); }
        }

        public ICommand NextStepCommand { get; protected set; }

        public ICommand RetryCommand { get; protected set; }

        public ICommand CloseAlertCommand { get; protected set; }
        public ICommand CloseAlertAndRedirectCommand { get; protected set; }

        #endregion //Properties

        #region Constructor

        public RequestSupportProdSelectionVM(int step = 1)
        {
            _step = step;
            SelectedCommand = new Command<RadioButtonVM>(async (RadioButtonVM radioButton) => { await SelectButton(radioButton); });
            // Disables itself and shows the spinner for the whole NextStep call, then re-enables;
            // the second delegate makes CanExecute follow _canContinue.
            NextStepCommand = new Command(async () => {
                CanContinue(false);
                SpinnerVisible = true;
                await NextStep();
                SpinnerVisible = false;
                CanContinue(true);
            }, () => _canContinue);
            CloseAlertCommand = new Command(CloseAlert);
            CloseAlertAndRedirectCommand = new Command(CloseAlertAndRedirect);
            RetryCommand = new Command(async () => { await GetRequestSupportProductSelection(); });
            // Fire-and-forget, so the constructor returns before any text or option exists.
            // RetryCommand reruns the same load after a failure.
            Task.Run(async () => { await GetRequestSupportProductSelection(); });
        }

        #endregion //Constructor

        #region Async Task

        /// <summary>
        /// On any exception from loading translations it reports the error, hides the spinner,
        /// shows ShowErrorMessage and returns before any text or button is set. A _step outside 1
        /// to 3 matches no case, so only the two main texts are set.
        /// </summary>
        public async Task GetRequestSupportProductSelection()
        {
            // Cleared first so that a retry hides the previous failure while it runs.
            ShowErrorMessage = false;
            SpinnerVisible = true;
            try
            {
                await LocalizationController.LoadTranslations(5);
            }
            catch (TimeoutException ex)
            {
                HelperMethods.ReportUserError("ProdSelection:Timeout while loading translations", ex);
                SpinnerVisible = false;
                ShowErrorMessage = true;
                return;
            }
            catch (Exception ex)
            {
                HelperMethods.ReportUserError("ProdSelection:Exception while loading translations", ex);
                SpinnerVisible = false;
                ShowErrorMessage = true;
                return;
            }

            MainQuestionText = LocalizationController.ApiTranslations.ICS_CX_What_product_or_service_do_you_need_support_for;
            QuestionHelpText = LocalizationController.ApiTranslations.ICS_CX_Answer_the_questions_below_to_help_us_identify_your_product_or_service;

            // Step 1 offers two options at progress 0.05. Step 2 offers four options, or five with
            // favorites, at 0.1. Step 3 has no options, shows the don't-know text and sets
            // progress 0.2.
            switch (_step)
            {
                case 1:
                    SubQuestionText = LocalizationController.ApiTranslations.ICS_CX_1_I_need_help_with;
                    string useItem = LocalizationController.ApiTranslations.ICS_CX_A_product_or_service_I_already_own_or_use;
                    string presaleItem = LocalizationController.ApiTranslations.ICS_CX_A_product_or_service_I_m_considering_purchasing_or_using;
                    _answerDictionary = new Dictionary<string, RequestSupportSelectionAnswer>() { { useItem, RequestSupportSelectionAnswer.AlreadyUse }, { presaleItem, RequestSupportSelectionAnswer.Presales } };
                    RadioButtons = new ObservableCollection<RadioButtonVM>() { new RadioButtonVM(useItem), new RadioButtonVM(presaleItem) };
                    NoneSelected = true;
                    Progress = 0.05;
                    break;
                case 2:
                    SubQuestionText = LocalizationController.ApiTranslations.ICS_CX_2_How_would_you_like_to_find_your_product_or_service;
                    string textSearchItem = LocalizationController.ApiTranslations.ICS_CX_Search_for_a_product_or_service_by_name;
                    string listItem = LocalizationController.ApiTranslations.ICS_CX_Choose_from_a_list;
                    string typeSearchItem = LocalizationController.ApiTranslations.ICS_CX_Identify_by_part_number_stocking_ID_or_serial_number;
                    string noKnowItem = LocalizationController.ApiTranslations.ICS_CX_I_don_t_know_what_product_or_service_I_have_or_I_can_t_find_it;

                    _answerDictionary = new Dictionary<string, RequestSupportSelectionAnswer>()
                    {
                        {textSearchItem, RequestSupportSelectionAnswer.ByName},
                        {listItem, RequestSupportSelectionAnswer.List},
                        {typeSearchItem, RequestSupportSelectionAnswer.IdentifyByParameter},
                        {noKnowItem, RequestSupportSelectionAnswer.DontKnow},
                    };
                    
                    // The favorites option is added only when favorites exist and is listed first.
                    // Its text comes from the Global resource rather than the API translations.
                    if (HelperMethods.GetFavorites().Count > 0)
                    {
                        string favoriteProdItem = Global.MyFavoriteProducts;
                        _answerDictionary.Add(favoriteProdItem, RequestSupportSelectionAnswer.FavoriteProducts);
                        RadioButtons = new ObservableCollection<RadioButtonVM>() { new RadioButtonVM(favoriteProdItem), new RadioButtonVM(textSearchItem), new RadioButtonVM(listItem), new RadioButtonVM(typeSearchItem), new RadioButtonVM(noKnowItem) };
                    }
                    else
                        RadioButtons = new ObservableCollection<RadioButtonVM>() { new RadioButtonVM(textSearchItem), new RadioButtonVM(listItem), new RadioButtonVM(typeSearchItem), new RadioButtonVM(noKnowItem) };

                    NoneSelected = true;
                    Progress = 0.1;
                    break;
                case 3:
                    SubQuestionText = LocalizationController.ApiTranslations.ICS_CX_3_I_don_t_know_my_product_or_service;
                    DontKnowText = LocalizationController.ApiTranslations.ICS_CX_Step_1_I_Don_t_Know_Sub_Text;
                    // Step 3 has no buttons to select, so NoneSelected is set false to keep it
                    // from holding NextDisabled true.
                    NoneSelected = false;
                    Progress = 0.2;
                    DontKnowVisible = true;
                    break;
            }
            SpinnerVisible = false;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Keeps at most one button selected and navigates right after every tap. On the first tap
        /// only that button toggles on. On a later tap of an unselected button the loop toggles it
        /// on and toggles off whichever was selected; for example, with A selected and B tapped, B
        /// turns on and A turns off. Tapping the already selected button leaves the selection as it
        /// is.
        /// </summary>
        public async Task SelectButton(RadioButtonVM button)
        {
            if (NoneSelected)
            {
                button.ToggleSelected();
            }
            else if (!button.Selected)
            {
                foreach (var btn in RadioButtons)
                {
                    if (btn == button)
                    {
                        btn.ToggleSelected();
                    }
                    else if (btn.Selected)
                    {
                        btn.ToggleSelected();
                    }
                }
            }

            // From here on, taps take the exclusive-selection branch above.
            NoneSelected = false;
            await NextStep();
        }

        #endregion //Utilities

        #region Commands
        /// <summary>
        /// Step 3 always routes to the unknown-product troubleshooting. Otherwise only the first
        /// selected button is acted on, and if none is selected nothing happens.
        /// </summary>
        public async Task NextStep()
        {
            ShowQuestionsErrorMessage = false;
            if (_step == 3) //if step 3 next step is the unknown product screen.
            {
                NextPage(SalesforceApiController.UnknownProduct);
                return;
            }

            foreach (var btn in RadioButtons)
            {
                if (btn.Selected)
                {
                    // The indexer throws KeyNotFoundException for text that is not a key; button
                    // texts and keys are built from the same strings.
                    switch (_answerDictionary[btn.Text])
                    {
                        case RequestSupportSelectionAnswer.Presales:
                            NextPage(SalesforceApiController.PresalesProduct);
                            break;
                        case RequestSupportSelectionAnswer.AlreadyUse:
                            // Already-use opens the same selection page at step 2; don't-know
                            // (below) opens it at step 3.
                            await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelection(2));
                            break;
                        case RequestSupportSelectionAnswer.ByName:
                            await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelectionTextSearch());
                            break;
                        case RequestSupportSelectionAnswer.FavoriteProducts:
                            await Application.Current.MainPage.Navigation.PushAsync(new Favorites(true));
                            break;
                        case RequestSupportSelectionAnswer.IdentifyByParameter:
                            await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelectionTypeSearch());
                            break;
                        case RequestSupportSelectionAnswer.List:
                            await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelectionHierarchy());
                            break;
                        case RequestSupportSelectionAnswer.DontKnow:
                            await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportProdSelection(3));
                            break;
                    }
                    return;
                }
            }
        }


        /// <summary>
        /// Returns at once when offline, showing the no-network alert. Otherwise it queues the
        /// routing on the main thread and returns before routing finishes, so the calls inside the
        /// queued work are what keep Next disabled and the spinner on while troubleshooting loads.
        /// </summary>
        private void NextPage(SalesforceProduct product)
        {
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                SpinnerVisible = false;
                return;
            }
            //Done this way to prevent user from going back while loading true troubleshooting
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CanContinue(false);
                    SpinnerVisible = true;
                    RequestSupportRouter router = new RequestSupportRouter();
                    await router.GotoTroubleshootingQuestions(product);
                }
                catch (Exception ex)
                {
                    // The message carries the product's EpmId to identify which routing failed.
                    HelperMethods.ReportUserError($"ProdSelection:GotoTroubleshootingQuestions failed for {product.EpmId}", ex);
                    ShowQuestionsErrorMessage = true;
                }
                finally
                {
                    // Runs on both success and failure, so the spinner never stays on and Next is
                    // always re-enabled.
                    SpinnerVisible = false;
                    CanContinue(true);
                }
            });
        }

        private void CloseAlertAndRedirect()
        {
            ShowErrorMessage = false;
            // Replaces the root page with a new NavigationPage on GetSupportHome, which drops the
            // current navigation stack.
            Application.Current.MainPage = new NavigationPage(new GetSupportHome());
        }

        /// <summary>
        /// Clears only the question and network alerts; ShowErrorMessage is cleared by
        /// CloseAlertAndRedirect or by a retry.
        /// </summary>
        private void CloseAlert()
        {
            ShowQuestionsErrorMessage = false;
            ShowNoNetworkErrorMessage = false;
        }

        /// <summary>
        /// NextDisabled is true when submission is blocked or nothing is selected; for example,
        /// allowSubmit true with NoneSelected true still gives NextDisabled true. ChangeCanExecute
        /// makes bound controls re-query _canContinue, and the cast depends on the constructor
        /// having assigned a Command.
        /// </summary>
        private void CanContinue(bool allowSubmit)
        {
            _canContinue = allowSubmit;
            NextDisabled = !allowSubmit || NoneSelected;
            ((Command)NextStepCommand).ChangeCanExecute();
        }
        #endregion
    }
}

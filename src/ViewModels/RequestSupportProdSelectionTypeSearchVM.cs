/*
 * Identifies the product of a support request from a chosen product type and one or two numbers,
 * then searches for it on the support server. The picker index in SelectedTypeIndex maps into
 * _types, and each change relabels the inputs and re-evaluates whether the search button is
 * enabled. All texts are read once in the constructor from LocalizationController.ApiTranslations,
 * which has no load step here. Search and NextPage both clear alerts and check the network first;
 * NextPage then awaits the base class's GotoTroubleshootingQuestions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    /// <summary>
    /// Finds the product of a support request by its type and the numbers marked on it (part
    /// number, stocking ID or serial number), searched on the support server.
    /// </summary>
    public class RequestSupportProdSelectionTypeSearchVM : RequestSupportProductChoiceVM
    {
        #region Fields
        /// <summary>
        /// The order must match ProductTypes in the constructor, because picker index i selects
        /// _types[i]. For example, index 2, "Board or Kit", gives ProductType.Board, and reordering
        /// only one of the lists would send the wrong type.
        /// </summary>
        private static readonly ProductType[] _types = { ProductType.Processor, ProductType.Memory, ProductType.Board, ProductType.MiniPc, ProductType.Other };
        /// <summary>
        /// -1 means no type is chosen yet, which keeps CanSearch false.
        /// </summary>
        int _selectedTypeIndex = -1;
        string _input1;
        string _input2;
        string _input1Label;
        string _input2Label;
        ObservableCollection<SalesforceProduct> _results;
        bool _noSearchResultsVisible;
        #endregion

        #region Properties
        public string MainQuestionText { get; }
        public string QuestionHelpText { get; }
        public string SubQuestionText { get; }
        public string NoResultsText { get; }
        public string SearchButtonText { get; }
        public List<string> ProductTypes { get; }

        public int SelectedTypeIndex
        {
            get { return _selectedTypeIndex; }
            set
            {
                // Labels and the search button depend on the type, so both are refreshed only when
                // the index really changes.
                if (SetField(ref _selectedTypeIndex, value))
                {
                    SetInputLabels();
                    UpdateCanSearch();
                }
            }
        }

        public string Input1
        {
            get { return _input1; }
            set
            {
                if (SetField(ref _input1, value))
                {
                    // Input1 is required by CanSearch, so its changes re-evaluate the button.
                    // Input2 is optional, so its setter does not.
                    UpdateCanSearch();
                }
            }
        }

        public string Input2
        {
            get { return _input2; }
            set { SetField(ref _input2, value); }
        }

        public string Input1Label
        {
            get { return _input1Label; }
            set { SetField(ref _input1Label, value); }
        }

        /// <summary>
        /// The second number's name; null when the type has one number only.
        /// </summary>
        public string Input2Label
        {
            get { return _input2Label; }
            set
            {
                if (SetField(ref _input2Label, value))
                {
                    // Input2Visible has no field of its own and is computed from this label, so
                    // its change is announced here.
                    OnPropertyChanged(nameof(Input2Visible));
                }
            }
        }

        public bool Input2Visible
        {
            get { return Input2Label != null; }
        }

        public ObservableCollection<SalesforceProduct> Results
        {
            get { return _results; }
            set { SetField(ref _results, value); }
        }

        public bool NoSearchResultsVisible
        {
            get { return _noSearchResultsVisible; }
            set { SetField(ref _noSearchResultsVisible, value); }
        }

        public ICommand SearchCommand { get; protected set; }
        public ICommand NextPageCommand { get; protected set; }
        #endregion

        #region Constructor

        public RequestSupportProdSelectionTypeSearchVM()
        {
            MainQuestionText = LocalizationController.ApiTranslations.ICS_CX_What_product_or_service_do_you_need_support_for;
            QuestionHelpText = LocalizationController.ApiTranslations.ICS_CX_Choose_your_product_type_below_and_enter_the_requested_information;
            SubQuestionText = LocalizationController.ApiTranslations.ICS_CX_3_Identify_your_product;
            // Two translated sentences joined with ". " into one message.
            NoResultsText = $"{LocalizationController.ApiTranslations.ICS_CX_Your_product_could_not_be_located}. {LocalizationController.ApiTranslations.ICS_CX_Verify_the_information_you_entered_and_try_your_search_again}";
            SearchButtonText = LocalizationController.ApiTranslations.ICS_CX_Check_product;
            ProductTypes = new List<string>
            {
                LocalizationController.ApiTranslations.ICS_CX_Processor,
                LocalizationController.ApiTranslations.ICS_CX_Memory_and_Storage,
                LocalizationController.ApiTranslations.ICS_CX_Board_or_Kit,
                LocalizationController.ApiTranslations.ICS_CX_Mini_PCs,
                LocalizationController.ApiTranslations.ICS_CX_Other_Intel_Product
            };
            Results = new ObservableCollection<SalesforceProduct>();

            // CanSearch acts as the command's enable test. The command re-asks only when
            // ChangeCanExecute is called, which is why UpdateCanSearch follows every relevant
            // change.
            SearchCommand = new Command(async () => { await Search(); }, CanSearch);
            NextPageCommand = new Command<SalesforceProduct>(async (product) => { await NextPage(product); });
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Picks the number labels for the chosen type. Processor and Board or Mini PC get two
        /// numbers each, with Board and MiniPc sharing one case. Memory gets one, and Other falls
        /// to the default with a product ID only.
        /// </summary>
        void SetInputLabels()
        {
            switch (_types[SelectedTypeIndex])
            {
                case ProductType.Processor:
                    Input1Label = LocalizationController.ApiTranslations.ICS_CX_Check_Warranty_FPO_Number;
                    Input2Label = LocalizationController.ApiTranslations.ICS_CX_Check_Warranty_ATPO_Serial_Number;
                    break;
                case ProductType.Memory:
                    Input1Label = LocalizationController.ApiTranslations.ICS_CX_Check_Warranty_Serial_Number;
                    Input2Label = null;
                    break;
                case ProductType.Board:
                case ProductType.MiniPc:
                    Input1Label = LocalizationController.ApiTranslations.ICS_CX_Check_Warranty_Stocking_ID_Part;
                    Input2Label = LocalizationController.ApiTranslations.ICS_CX_Check_Warranty_Serial_Number;
                    break;
                default:
                    Input1Label = LocalizationController.ApiTranslations.ICS_CX_Check_Warranty_Product_ID;
                    Input2Label = null;
                    break;
            }
        }

        bool CanSearch()
        {
            // Requires a type, a non-blank Input1 and no request in progress, so a second search
            // can't start while one runs.
            return SelectedTypeIndex >= 0 && !string.IsNullOrWhiteSpace(Input1) && !SpinnerVisible;
        }

        void UpdateCanSearch()
        {
            (SearchCommand as Command)?.ChangeCanExecute();
        }

        #endregion

        #region Async Task

        async Task Search()
        {
            // Clears the three alerts of the base class before a new attempt.
            CloseAlert();
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                return;
            }

            SpinnerVisible = true;
            // SpinnerVisible is not watched by the command, so the button is disabled by hand for
            // the duration of the request.
            UpdateCanSearch();
            try
            {
                // A number typed for an earlier type is dropped when the current type has only one
                // number. For example, a serial number entered under Board is not sent after
                // switching to Memory. Both a hidden and a missing Input2 become "".
                var input2 = Input2Visible ? Input2?.Trim() : null;
                // Input1 is non-blank whenever CanSearch allows the command, and it is sent
                // trimmed.
                var products = await new SalesforceApiController().SearchProductsByType(_types[SelectedTypeIndex], Input1.Trim(), input2 ?? "");
                Results = new ObservableCollection<SalesforceProduct>(products);
                // On success the list is always replaced. On failure, handled below, the earlier
                // results and message stay.
                NoSearchResultsVisible = products.Count == 0;
            }
            catch (Exception ex)
            {
                HelperMethods.ReportUserError("TypeSearch:Search failed", ex);
                ShowErrorMessage = true;
            }
            finally
            {
                // Re-enables the button after success or failure alike.
                SpinnerVisible = false;
                UpdateCanSearch();
            }
        }

        async Task NextPage(SalesforceProduct product)
        {
            if (product == null)
            {
                return;
            }

            CloseAlert();
            if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ShowNoNetworkErrorMessage = true;
                return;
            }

            // Awaited directly, so the spinner and ShowQuestionsErrorMessage are handled by the
            // base method.
            await GotoTroubleshootingQuestions(product, "TypeSearch");
        }

        #endregion
    }
}

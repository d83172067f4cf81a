using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    /// <summary>
    /// A way of finding the product of a support request (by name, by type and number, from a list):
    /// the product chosen goes on to its troubleshooting questions.
    /// </summary>
    public abstract class RequestSupportProductChoiceVM : ViewModelBase
    {
        #region Fields
        bool _spinnerVisible;
        bool _showErrorMessage;
        bool _showQuestionsErrorMessage;
        bool _showNoNetworkErrorMessage;
        #endregion

        #region Properties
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

        public ICommand CloseAlertCommand { get; }
        #endregion

        protected RequestSupportProductChoiceVM()
        {
            CloseAlertCommand = new Command(CloseAlert);
        }

        protected virtual void CloseAlert()
        {
            ShowErrorMessage = false;
            ShowQuestionsErrorMessage = false;
            ShowNoNetworkErrorMessage = false;
        }

        /// <summary>
        /// Goes on with the product; a failure shows the questions alert.
        /// </summary>
        /// <param name="source">The page, for the error report.</param>
        protected async Task GotoTroubleshootingQuestions(SalesforceProduct product, string source)
        {
            try
            {
                SpinnerVisible = true;
                await new RequestSupportRouter().GotoTroubleshootingQuestions(product);
            }
            catch (Exception ex)
            {
                HelperMethods.ReportUserError($"{source}:GotoTroubleshootingQuestions failed for {product.EpmId}", ex);
                ShowQuestionsErrorMessage = true;
            }
            finally
            {
                SpinnerVisible = false;
            }
        }
    }
}

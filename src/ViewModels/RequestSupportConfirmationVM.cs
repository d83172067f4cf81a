/*
 * Feeds the confirmation screen shown after a support request is made. It builds the
 * request-number line and the email-summary line from ApiTranslations strings, using the number
 * passed in and the email of SalesforceApiController.User. It fixes Progress at 1. FinishedCommand
 * replaces the main page with a fresh SupportHistory navigation root.
 */
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class RequestSupportConfirmationVM : ViewModelBase
    {
        private string _requestNumberText;
        public string RequestNumberText
        {
            get { return _requestNumberText; }
            set { SetField(ref _requestNumberText, value); }
        }

        private string _detailText;
        public string DetailText
        {
            get { return _detailText; }
            set { SetField(ref _detailText, value); }
        }

        private double _progress;
        public double Progress
        {
            get { return _progress; }
            set { SetField(ref _progress, value); }
        }

        public Command FinishedCommand { get; protected set; }

        public RequestSupportConfirmationVM(string supportRequestNumber)
        {
            Progress = 1;
            FinishedCommand = new Command(()=> 
            {
                // Replacing MainPage rather than pushing drops the whole request flow from the
                // back stack.
                Application.Current.MainPage = new NavigationPage(new SupportHistory());
            });
            RequestNumberText = $"{LocalizationController.ApiTranslations.ICS_CX_Your_Support_request_number_is} {supportRequestNumber}";
            DetailText = $"{LocalizationController.ApiTranslations.ICS_CX_A_summary_of_your_request_will_be_emailed_to} {SalesforceApiController.User.Email}";
        }
    }
}

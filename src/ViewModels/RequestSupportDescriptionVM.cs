/*
 * Drives the description step of a support request. It binds the description text, shows either
 * the editor or a placeholder, and enables Next only when the text has some non-whitespace
 * content. Each change to Description runs CanPost, which updates NextStepUnavailable, and that in
 * turn re-queries NextPageCommand's can-execute on the main thread. Next copies the text into the
 * case and asks RequestSupportRouter to open the environment questions, showing a network or error
 * alert if that cannot happen.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class RequestSupportDescriptionVM : ViewModelBase
    {
        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                // The validity check runs only when SetField reports that the value changed.
                if (SetField(ref _description, value))
                {
                    CanPost();
                }
            }
        }

        bool _editorActive;
        public bool EditorActive
        {
            get { return _editorActive; }
            set { SetField(ref _editorActive, value); }
        }

        bool _editorVisible;
        public bool EditorVisible
        {
            get { return _editorVisible; }
            set { SetField(ref _editorVisible, value); }
        }

        bool _placeholderVisible;
        public bool PlaceholderVisible
        {
            get { return _placeholderVisible; }
            set { SetField(ref _placeholderVisible, value); }
        }

        string _questionText;
        public string QuestionText
        {
            get { return _questionText; }
            set { SetField(ref _questionText, value); }
        }

        string _tellUsAboutText;
        public string TellUsAboutText
        {
            get { return _tellUsAboutText; }
            set { SetField(ref _tellUsAboutText, value); }
        }

        /// <summary>
        /// Starts true so Next is disabled until a non-blank description is present.
        /// </summary>
        private bool _nextStepUnavailable = true;
        public ICommand NextPageCommand { get; protected set; }
        public ICommand PostCommand { get; protected set; }
        public ICommand CloseAlertCommand { get; protected set; }
        public ICommand CloseNoNetworkAlertCommand { get; protected set; }

        public bool NextStepUnavailable
        {
            get { return _nextStepUnavailable; }
            set
            {
                    if (SetField(ref _nextStepUnavailable, value))
                    {
                        // The can-execute refresh is posted to the main thread, because the
                        // Command notifies bound controls.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                        ((Command)NextPageCommand).ChangeCanExecute();
                        });
                    }
            }
        }

        /// <summary>
        /// Fixed at construction; true only when a positive step number was passed.
        /// </summary>
        public bool StepNumberVisible { get; }

        SalesforceProduct _product;
        public SalesforceProduct Product
        {
            get { return _product; }
            set { SetField(ref _product, value); }
        }

        bool _spinnerVisible;
        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        bool _showErrorMessage;
        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value); }
        }

        bool _showNoNetworkErrorMessage;
        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }

        public RequestSupportDescriptionVM(Case salesforceCase, int step = 0)
        {
            // Only the first product is used, so the case must contain at least one.
            Product = salesforceCase.Products[0];
            QuestionText = LocalizationController.ApiTranslations.ICS_CX_What_steps_have_you_taken_to_troubleshoot_this_issue;
            TellUsAboutText = $"{LocalizationController.ApiTranslations.ICS_CX_Tell_us_about_your_issue_or_question} {Product.Name}";
            // Assigning through the property runs CanPost, so NextStepUnavailable already reflects
            // any existing description text.
            Description = salesforceCase.Description;

            // Existing text opens straight into the editor. An empty or null description shows the
            // placeholder instead.
            if (!string.IsNullOrEmpty(Description))
            {
                PlaceholderVisible = false;
                EditorVisible = true;
                EditorActive = true;
            }
            else
            {
                PlaceholderVisible = true;
                EditorVisible = false;
                EditorActive = false;
            }

            StepNumberVisible = step > 0;
            if (step > 0)
            {
                // For example, step 3 turns the question into "3. " followed by the translated
                // question text.
                QuestionText = $"{step}. {QuestionText}";
            }

            // The spinner stays on after a successful navigation. It is cleared on failure and
            // again by OnAppearing.
            NextPageCommand = new Command(() => {
                SpinnerVisible = true;
                ShowErrorMessage = false;
                NextPage(salesforceCase);
            }, () => !_nextStepUnavailable);

            CloseAlertCommand = new Command(CloseAlertAndRedirect);
            CloseNoNetworkAlertCommand = new Command(() => { ShowNoNetworkErrorMessage = false; });
        }

        /// <summary>
        /// Clears a spinner that was left on by a successful NextPage when this page is shown
        /// again.
        /// </summary>
        public void OnAppearing()
        {
            SpinnerVisible = false;
        }

        void NextPage(Case salesforceCase)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // With no network it shows the alert and stops the spinner without touching the
                // case.
                if (!NetworkController.SharedInstance.NetworkConnected){
                    ShowNoNetworkErrorMessage = true;
                    SpinnerVisible = false;
                    return;
                }

                try
                {
                    // The description is written back to the case before routing, so later steps
                    // receive the edited text.
                    salesforceCase.Description = Description;
                    var router = new RequestSupportRouter();
                    await router.GotoEnvironmentQuestions(salesforceCase);
                }
                catch (Exception e)
                {
                    // A routing failure clears the spinner and shows the error alert. Closing that
                    // alert returns to the support home page.
                    HelperMethods.ReportUserError("Description:NextPage failed", e);
                    _nextStepUnavailable = false;
                    SpinnerVisible = false;
                    ShowErrorMessage = true;
                }
            });
        }

        void CloseAlertAndRedirect()
        {
            ShowErrorMessage = false;

            // Replaces the main page with a new navigation root, which drops the current request
            // flow.
            Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new GetSupportHome());
        }

        void CanPost()
        {
            // Blank or whitespace-only text, such as "   ", makes NextStepUnavailable true, which
            // keeps Next disabled.
            NextStepUnavailable = string.IsNullOrWhiteSpace(_description);
        }
    }
}

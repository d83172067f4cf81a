/*
 * Shows one troubleshooting question page by handing the product, questions, question number,
 * collected answers and optional case to a view model that becomes the binding context. While the
 * page is visible, it listens for the navbar's go-back-troubleshooting message and then calls the
 * view model's RemoveFromQuestionAnswers.
 */
using System;
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestSupportTroubleshootingDetails : SupportContentPage
    {
        private readonly RequestSupportTroubleshootingDetailsVM _viewModel;

        public RequestSupportTroubleshootingDetails(SalesforceProduct product, List<CaseDetail> questions, string nextQuestionNumber,
           List<CaseDetail> questionAnswers, Case supportRequest = null)
            : base("get-support-request-ts-question", $"{nextQuestionNumber ?? "first"}", true)
        {
            _viewModel = new RequestSupportTroubleshootingDetailsVM(product, questions, nextQuestionNumber, questionAnswers, supportRequest);
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model as soon as they load.
            BindingContext = _viewModel;

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            contentContainer.RaiseChild(spinnerContainer);
            // The alert is raised after the spinner, so an error alert is drawn above the spinner.
            contentContainer.RaiseChild(alertErrorContainer);
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing means only the page currently
            // on screen reacts to the go-back message.
            MessagingCenter.Subscribe<NavbarControlVM>(this, NavbarControlVM.MessagesDictionary[Helpers.MessageKeys.GoBackTroubleshooting],
                (sender) =>
                {
                    _viewModel.RemoveFromQuestionAnswers();
                });
            _viewModel.OnAppearing();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<NavbarControlVM>(this, NavbarControlVM.MessagesDictionary[Helpers.MessageKeys.GoBackTroubleshooting]);
        }

        /// <summary>
        /// Clearing the selection removes the highlight and lets the same row be tapped again.
        /// </summary>
        private void RadioButtonListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}

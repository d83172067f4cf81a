/*
 * Shows one follow-up question of a support case, backed by a view model built from the case, the
 * question list, the answers so far and the current index. While the page is visible, a navbar
 * go-back message makes the view model remove an answer, and leaving the page drops that
 * subscription.
 */
using PrideRia.Core.ViewModels;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestSupportAdditionalDetails : SupportContentPage
    {
        readonly RequestSupportAdditionalDetailsVM _viewModel;
        /// <summary>
        /// The title counts from one, so currentCount 0 with three questions reads "question 1/3".
        /// </summary>
        public RequestSupportAdditionalDetails(Case salesforceCase, List<CaseDetail> questions, List<CaseDetail> questionAnswers, int currentCount = 0) : base("get-support-request-ev-questions", string.Format("question {0}/{1}", currentCount+1, questions.Count), true)
        {
            _viewModel = new RequestSupportAdditionalDetailsVM(salesforceCase, questions, questionAnswers, currentCount);
            BindingContext = _viewModel;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Runs after InitializeComponent, once the named elements exist, to put the spinner
            // above the content.
            contentContainer.RaiseChild(spinnerContainer);
        }

        protected override void OnAppearing()
        {
            // Paired with the unsubscribe below, so only the visible page reacts.
            MessagingCenter.Subscribe<NavbarControlVM>(this, NavbarControlVM.MessagesDictionary[MessageKeys.GoBackAdditionalDetails], (sender) =>
            {
                _viewModel.RemoveFromQuestionAnswers();
            });

            _viewModel.OnAppearing();
            base.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<NavbarControlVM>(this, NavbarControlVM.MessagesDictionary[MessageKeys.GoBackAdditionalDetails]);
        }


        private void RadioButtonListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}

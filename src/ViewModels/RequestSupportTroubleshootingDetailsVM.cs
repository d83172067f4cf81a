/*
 * Shows one troubleshooting question as radio buttons and records the chosen answer in the answer
 * list that the question pages share. The constructor picks the question named by
 * nextQuestionNumber, or the first one, and builds one button per answer in answer order, so a
 * button's index is its answer's index. Select rewinds the shared list to this question, adds the
 * new answer, then pushes either the next question's page or the description page carrying a Case.
 * A failed push can be retried from _selectedButton.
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
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    /// <summary>
    /// One troubleshooting question of a product, one page per question. An answer leads to the
    /// question it names, or, when it names none, to the description step with the answers given.
    /// </summary>
    public class RequestSupportTroubleshootingDetailsVM : RequestSupportQuestionVM
    {
        #region Fields
        private readonly SalesforceProduct _product;
        private readonly List<CaseDetail> _questions;
        private readonly Case _supportRequest;
        bool _showErrorMessage;
        /// <summary>
        /// The last button tapped, kept so RetryLoadCommand can repeat the same choice.
        /// </summary>
        RadioButtonVM _selectedButton;
        #endregion

        #region Properties
        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value); }
        }

        public ICommand RetryLoadCommand { get; protected set; }
        public ICommand ErrorCancelCommand { get; protected set; }
        #endregion

        #region Constructor

        /// <param name="nextQuestionNumber">The question of this page; null for the first question.</param>
        /// <param name="questionAnswers">The answers given so far, shared by the pages of the questions.</param>
        /// <param name="supportRequest">The draft being completed, or null for a new request.</param>
        public RequestSupportTroubleshootingDetailsVM(SalesforceProduct product, List<CaseDetail> questions, string nextQuestionNumber,
            List<CaseDetail> questionAnswers, Case supportRequest)
            : base(questions.FirstOrDefault(q => nextQuestionNumber != null && q.QuestionNumber == nextQuestionNumber) ?? questions.First(), questionAnswers)
        {
            _product = product;
            _questions = questions;
            _supportRequest = supportRequest;

            MainQuestionText = $"{LocalizationController.ApiTranslations.ICS_CX_Tell_us_about_your_issue_or_question} {product.Name}";
            SubQuestionText = _question.Question;
            // Buttons follow the order of _question.Answers, and Select depends on that to find
            // the answer.
            RadioButtons = new ObservableCollection<RadioButtonVM>(_question.Answers.Select(a => new RadioButtonVM(a.Answer)));

            SelectedCommand = new Command<RadioButtonVM>(async (button) => { await Select(button); });
            // Before any tap this holds null, and Select then returns at once.
            RetryLoadCommand = new Command(async () => { await Select(_selectedButton); });
            // Cancel only hides the alert and keeps the user on this question.
            ErrorCancelCommand = new Command(() => { ShowErrorMessage = false; });
        }

        #endregion

        public override void OnAppearing()
        {
            // Resets the spinner each time the page shows, for example on coming back from a later
            // question.
            SpinnerVisible = false;
        }

        #region Async Task

        async Task Select(RadioButtonVM button)
        {
            if (button == null)
            {
                return;
            }

            _selectedButton = button;
            ShowErrorMessage = false;
            SelectOnly(button);

            // Maps the button back to its answer by position in the list.
            var answer = _question.Answers[RadioButtons.IndexOf(button)];
            // Drops this question's old answer and every answer after it. For example, answers
            // [Q1, Q2, Q3] with the user back on Q2 become [Q1], and then [Q1, Q2'] after the Add
            // below. Because of this, a retry never adds a duplicate.
            RemoveFromQuestionAnswers();
            _questionAnswers.Add(new CaseDetail
            {
                QuestionNumber = _question.QuestionNumber,
                Question = _question.Question,
                Level = _question.Level,
                Answer = answer
            });

            try
            {
                SpinnerVisible = true;
                // A named next question that is not among _questions ends the questions, the same
                // as no next question.
                if (answer.NextQuestionNumber != null && _questions.Any(q => q.QuestionNumber == answer.NextQuestionNumber))
                {
                    await Application.Current.MainPage.Navigation.PushAsync(
                        new RequestSupportTroubleshootingDetails(_product, _questions, answer.NextQuestionNumber, _questionAnswers, _supportRequest));
                }
                else
                {
                    // Without a draft, a new Case is made. A product is added only when the case
                    // has none, so a draft keeps its own products.
                    var supportRequest = _supportRequest ?? new Case();
                    if (supportRequest.Products.Count == 0)
                    {
                        supportRequest.Products.Add(_product);
                    }
                    // A copy is stored, so later edits to the shared list from going back don't
                    // change the case.
                    supportRequest.TroubleshootingDetails = _questionAnswers.ToList();
                    await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportDescription(supportRequest));
                }
            }
            catch (Exception ex)
            {
                // The answer stays recorded; the retry button repeats Select with _selectedButton.
                HelperMethods.ReportUserError($"Troubleshooting:NextPage failed for {_question.QuestionNumber}", ex);
                ShowErrorMessage = true;
            }
            finally
            {
                SpinnerVisible = false;
            }
        }

        #endregion
    }
}

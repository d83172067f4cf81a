/*
 * Runs one question of a request per page. It builds the prompt from questions[currentCount],
 * offers the pick-list answers as radio buttons or a text box, and disables Next while a required
 * question has no answer. On Next it calls RemoveFromQuestionAnswers, adds this page's answer to
 * the questionAnswers list, then pushes the page for the next index. After the last question it
 * copies the answers onto the case and opens attachments. The case and the answers list are the
 * same objects along the chain of pages, because each page passes its own references on.
 * _canContinue blocks Next while navigation runs, and OnAppearing restores it.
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
    /// One environment question of a request, one page per question in their order: a pick list or
    /// a text box. After the last one the request goes on to its attachments with the answers given.
    /// </summary>
    public class RequestSupportAdditionalDetailsVM : RequestSupportQuestionVM
    {
        #region Fields
        private readonly Case _salesforceCase;
        private readonly List<CaseDetail> _questions;
        /// <summary>
        /// A 0-based index into _questions. The prompt shows it plus one.
        /// </summary>
        private readonly int _currentCount;
        string _placeholderText;
        string _entryText;
        string _subText;
        bool _nextStepDisabled;
        /// <summary>
        /// False while NextStep navigates, so a second tap cannot push the next page twice.
        /// </summary>
        private bool _canContinue = true;
        #endregion

        #region Properties
        /// <summary>
        /// The question itself.
        /// </summary>
        public string PlaceholderText
        {
            get { return _placeholderText; }
            set { SetField(ref _placeholderText, value); }
        }

        public string EntryText
        {
            get { return _entryText; }
            set
            {
                // The Next state is recomputed only when SetField reports that the text changed.
                if (SetField(ref _entryText, value))
                {
                    UpdateNextStep();
                }
            }
        }

        /// <summary>
        /// The question's help text, which may be a link.
        /// </summary>
        public string SubText
        {
            get { return _subText; }
            set { SetField(ref _subText, value); }
        }

        public bool SubTextEnabled
        {
            get { return !string.IsNullOrEmpty(SubText); }
        }

        public bool IsLink
        {
            get { return HelperMethods.CheckIsURL(SubText); }
        }

        public bool IsTextBox
        {
            get { return _question.FieldType == FieldType.TextBox; }
        }

        public bool IsPicker
        {
            get { return _question.FieldType == FieldType.PickList; }
        }

        public bool NextStepDisabled
        {
            get { return _nextStepDisabled; }
            set { SetField(ref _nextStepDisabled, value); }
        }

        public ICommand NextStepCommand { get; protected set; }
        public ICommand FollowLinkCommand { get; protected set; }
        #endregion

        #region Constructor

        /// <param name="questionAnswers">The answers given so far, shared by the pages of the questions.</param>
        /// <param name="currentCount">The index of this page's question.</param>
        public RequestSupportAdditionalDetailsVM(Case salesforceCase, List<CaseDetail> questions, List<CaseDetail> questionAnswers, int currentCount)
            : base(questions[currentCount], questionAnswers)
        {
            _salesforceCase = salesforceCase;
            _questions = questions;
            _currentCount = currentCount;

            MainQuestionText = LocalizationController.ApiTranslations.ICS_CX_Additional_Details;
            SubQuestionText = LocalizationController.ApiTranslations.ICS_CX_Additional_Details_Subtext;
            // For example, index 2 with the required question "Model?" gives "3. Model? *".
            PlaceholderText = $"{currentCount + 1}. {_question.Question}{(_question.Required ? " *" : "")}";
            SubText = _question.HelpText;
            // There is one button per answer, in the same order as _question.Answers, so GetAnswer
            // can map a button's index back to its answer. A text box gets no buttons.
            RadioButtons = new ObservableCollection<RadioButtonVM>(IsPicker ? _question.Answers.Select(a => new RadioButtonVM(a.Answer)) : new RadioButtonVM[0]);

            SelectedCommand = new Command<RadioButtonVM>(Select);
            // Next runs only when no navigation is in progress and any required answer is given.
            NextStepCommand = new Command(async () => { await NextStep(); }, () => _canContinue && !NextStepDisabled);
            FollowLinkCommand = new Command(FollowLink);
            // Sets the first state: a required question with no answer starts disabled.
            UpdateNextStep();
        }

        #endregion

        public override void OnAppearing()
        {
            // Coming back to this page hides the spinner and enables Next again.
            SpinnerVisible = false;
            CanContinue(true);
        }

        #region Utilities

        void Select(RadioButtonVM button)
        {
            SelectOnly(button);
            UpdateNextStep();
        }

        /// <summary>
        /// The answer given on this page, or null when none is.
        /// </summary>
        CaseDetailAnswer GetAnswer()
        {
            if (IsPicker)
            {
                // The index of the selected button is the index of its answer. With no selection,
                // FindIndex gives -1, which returns null.
                var index = RadioButtons.ToList().FindIndex(b => b.Selected);
                return index < 0 ? null : _question.Answers[index];
            }

            // Blank or whitespace-only text counts as no answer. Otherwise the answer is trimmed,
            // so "  abc " is stored as "abc".
            return string.IsNullOrWhiteSpace(EntryText) ? null : new CaseDetailAnswer { Answer = EntryText.Trim() };
        }

        void UpdateNextStep()
        {
            // An optional question never disables Next.
            NextStepDisabled = _question.Required && GetAnswer() == null;
            (NextStepCommand as Command)?.ChangeCanExecute();
        }

        void CanContinue(bool allowContinue)
        {
            _canContinue = allowContinue;
            ((Command)NextStepCommand).ChangeCanExecute();
        }

        void FollowLink()
        {
            if (IsLink)
            {
                // Opens the help text only when it parses as a URL.
                Device.OpenUri(new Uri(SubText));
            }
        }

        #endregion

        #region Async Task

        async Task NextStep()
        {
            // RemoveFromQuestionAnswers runs first, and an answer is added only when there is one,
            // so an optional question left blank adds no entry.
            RemoveFromQuestionAnswers();
            var answer = GetAnswer();
            if (answer != null)
            {
                // The stored entry copies the question's fields and holds the chosen or typed
                // answer.
                _questionAnswers.Add(new CaseDetail
                {
                    QuestionNumber = _question.QuestionNumber,
                    Question = _question.Question,
                    FieldType = _question.FieldType,
                    Required = _question.Required,
                    Answer = answer
                });
            }

            try
            {
                CanContinue(false);
                SpinnerVisible = true;
                // For example, with 3 questions, index 1 pushes index 2, and index 2 goes to
                // attachments.
                if (_currentCount + 1 < _questions.Count)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(
                        new RequestSupportAdditionalDetails(_salesforceCase, _questions, _questionAnswers, _currentCount + 1));
                }
                else
                {
                    // ToList gives the case its own copy, so later changes to the shared list do
                    // not alter it.
                    _salesforceCase.EnvironmentVariableDetails = _questionAnswers.ToList();
                    await Application.Current.MainPage.Navigation.PushAsync(new RequestSupportAttachments(_salesforceCase));
                }
            }
            catch (Exception ex)
            {
                HelperMethods.ReportUserError($"AdditionalDetails:NextStep failed for {_question.QuestionNumber}", ex);
                // After a failed push, the spinner hides and Next works again, so the user can
                // retry.
                SpinnerVisible = false;
                CanContinue(true);
            }
        }

        #endregion
    }
}

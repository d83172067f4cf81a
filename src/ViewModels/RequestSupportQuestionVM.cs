using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PrideRia.Core.Models;

namespace PrideRia.Core.ViewModels
{
    /// <summary>
    /// A question of a support request, one page per question, with its answers as radio buttons and
    /// the answers given so far, which the pages of the questions share.
    /// </summary>
    public abstract class RequestSupportQuestionVM : ViewModelBase
    {
        #region Fields
        protected readonly CaseDetail _question;
        protected readonly List<CaseDetail> _questionAnswers;
        ObservableCollection<RadioButtonVM> _radioButtons;
        string _mainQuestionText;
        string _subQuestionText;
        bool _spinnerVisible;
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

        public string SubQuestionText
        {
            get { return _subQuestionText; }
            set { SetField(ref _subQuestionText, value); }
        }

        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        public ICommand SelectedCommand { get; protected set; }
        #endregion

        protected RequestSupportQuestionVM(CaseDetail question, List<CaseDetail> questionAnswers)
        {
            _question = question;
            _questionAnswers = questionAnswers;
        }

        /// <summary>
        /// Forgets the answer to this page's question and the answers after it, as the user is back
        /// on this question.
        /// </summary>
        public void RemoveFromQuestionAnswers()
        {
            var index = _questionAnswers.FindIndex(a => a.QuestionNumber == _question.QuestionNumber);
            if (index >= 0)
            {
                _questionAnswers.RemoveRange(index, _questionAnswers.Count - index);
            }
        }

        /// <summary>
        /// Selects the button and clears the others.
        /// </summary>
        protected void SelectOnly(RadioButtonVM button)
        {
            foreach (var btn in RadioButtons)
            {
                if (btn.Selected != (btn == button))
                {
                    btn.ToggleSelected();
                }
            }
        }
    }
}

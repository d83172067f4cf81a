/*
 * An answer option: its number, its text, and a next-question number.
 */
namespace PrideRia.Core.Models
{
    public class CaseDetailAnswer
    {
        public string AnswerNumber { get; set; }

        public string Answer { get; set; }

        public string NextQuestionNumber { get; set; }
    }
}

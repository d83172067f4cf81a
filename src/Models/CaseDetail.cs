using PrideRia.Core.Helpers;
using System.Collections.Generic;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A troubleshooting or environment question of a case, with its possible answers and the answer chosen.
    /// </summary>
    public class CaseDetail
    {
        public CaseDetail()
        {
            Answers = new List<CaseDetailAnswer>();
        }

        public string QuestionNumber { get; set; }

        public string Question { get; set; }

        public string DetailNumber { get; set; }

        public string HelpText { get; set; }

        public int? Level { get; set; }

        public bool Required { get; set; }

        public FieldType FieldType { get; set; }

        public List<CaseDetailAnswer> Answers { get; set; }

        public CaseDetailAnswer Answer { get; set; }
    }
}

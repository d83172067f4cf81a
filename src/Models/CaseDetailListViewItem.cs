namespace PrideRia.Core.Models
{
    /// <summary>
    /// A row of the support request details list: a question, its answer and which section header it opens.
    /// </summary>
    public class CaseDetailListViewItem
    {
        public string Question { get; set; }

        public CaseDetailAnswer Answer { get; set; }

        public bool DisplayTroubleshootingHeader { get; set; }

        public bool DisplayEnvironmentHeader { get; set; }
    }
}

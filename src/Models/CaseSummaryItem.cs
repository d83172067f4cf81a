namespace PrideRia.Core.Models
{
    /// <summary>
    /// A row of the support request summary: a label and its value.
    /// </summary>
    public class CaseSummaryItem
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public bool HasToolTip { get; set; }

        public bool MultiLine { get; set; }
    }
}

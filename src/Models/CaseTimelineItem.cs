namespace PrideRia.Core.Models
{
    /// <summary>
    /// A row of the support request activity: a comment, or one file attached to it.
    /// </summary>
    public class CaseTimelineItem
    {
        public CaseComment Comment { get; set; }

        public CaseAttachment Attachment { get; set; }

        public bool IsComment { get; set; }

        public bool IsAttachment { get; set; }
    }
}

using System;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A file attached to a case comment, as listed in the case timeline.
    /// </summary>
    public class CaseAttachment
    {
        public string AttachmentId { get; set; }

        public string FileName { get; set; }

        public string FileType { get; set; }

        public Uri DownloadLink { get; set; }

        public bool DownloadFailed { get; set; }

        /// <summary>
        /// The file name with its type as extension, unless the name has it already.
        /// </summary>
        public string FullFileName
        {
            get
            {
                return string.IsNullOrEmpty(FileType) || (FileName ?? "").EndsWith("." + FileType, StringComparison.OrdinalIgnoreCase)
                    ? FileName
                    : $"{FileName}.{FileType}";
            }
        }
    }
}

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A file picked to be attached to a case. FileType is the file name extension.
    /// </summary>
    public class Attachment
    {
        public byte[] Buffer { get; set; }

        public string FileTitle { get; set; }

        public string FileType { get; set; }

        public string FileName
        {
            get
            {
                return $"{FileTitle}.{FileType}";
            }
        }
    }
}

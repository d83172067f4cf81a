namespace PrideRia.Core.Models
{
    /// <summary>
    /// A product as the support (Salesforce) API knows it.
    /// </summary>
    public class SalesforceProduct
    {
        public string NodeId { get; set; }

        public string EpmId { get; set; }

        public string Name { get; set; }

        public bool IsEndLevel { get; set; }

        public bool IsNotSupported { get; set; }
    }
}

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A translated label returned by the localization call.
    /// </summary>
    public class Translation
    {
        public string Label { get; set; }

        public string Value { get; set; }

        public string LanguageCode { get; set; }
    }
}

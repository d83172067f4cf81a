namespace PrideRia.Core.Models
{
    /// <summary>
    /// A choice of a settings list page.
    /// </summary>
    public class Setting
    {
        public SettingType Type { get; set; }

        public string TranslatedLabel { get; set; }

        public string Value { get; set; }

        public string TranslatedValue { get; set; }

        public bool Selected { get; set; }
    }
}

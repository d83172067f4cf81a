/*
 * Fixed set of language values, each pairing a locale-style code with a display name; callers get
 * instances only from the static fields or by display name through NameToCode, and ToString
 * returns that name, so a name printed from an instance maps back to the same instance.
 */
namespace PrideRia.Core.Helpers
{
    public sealed class SalesforceLanguageCode
    {
        public string Code { get; private set; }
        private string _name;

        public static readonly SalesforceLanguageCode ChineseSimplified = new SalesforceLanguageCode("zh-CN", "Chinese Simplified");
        public static readonly SalesforceLanguageCode ChineseTraditional = new SalesforceLanguageCode("zh-TW", "Chinese Traditional");
        public static readonly SalesforceLanguageCode English = new SalesforceLanguageCode("en-US", "English");
        public static readonly SalesforceLanguageCode French = new SalesforceLanguageCode("fr-FR", "French");
        public static readonly SalesforceLanguageCode German = new SalesforceLanguageCode("de-DE", "German");
        public static readonly SalesforceLanguageCode Italian = new SalesforceLanguageCode("it-IT", "Italian");
        public static readonly SalesforceLanguageCode Japanese = new SalesforceLanguageCode("ja-JP", "Japanese");
        public static readonly SalesforceLanguageCode Korean = new SalesforceLanguageCode("ko-KR", "Korean");
        public static readonly SalesforceLanguageCode Portuguese = new SalesforceLanguageCode("pt-BR", "Portuguese");
        public static readonly SalesforceLanguageCode Russian = new SalesforceLanguageCode("ru-RU", "Russian");
        public static readonly SalesforceLanguageCode Spanish = new SalesforceLanguageCode("es-ES", "Spanish");

        /// <summary>
        /// Private, so the eleven static fields are the only instances, and comparing them by
        /// reference is enough to tell them apart.
        /// </summary>
        private SalesforceLanguageCode(string code, string name)
        {
            Code = code;
            _name = name;
        }

        /// <summary>
        /// Returns the display name, not Code; for example German prints as German while its Code
        /// is de-DE.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Matching is exact and case-sensitive on the display names used by the static fields, so
        /// "german" or a null name falls through to the default.
        /// </summary>
        public static SalesforceLanguageCode NameToCode(string name)
        {
            switch (name)
            {
                case "Chinese Simplified":
                    return ChineseSimplified;
                case "Chinese Traditional":
                    return ChineseTraditional;
                case "English":
                    return English;
                case "French":
                    return French;
                case "German":
                    return German;
                case "Italian":
                    return Italian;
                case "Japanese":
                    return Japanese;
                case "Korean":
                    return Korean;
                case "Portuguese":
                    return Portuguese;
                case "Russian":
                    return Russian;
                case "Spanish":
                    return Spanish;
                // Any unrecognised name yields English rather than failing, so callers cannot tell
                // an unknown name from a real English choice.
                default:
                    return English;
            }
        }
    }
}

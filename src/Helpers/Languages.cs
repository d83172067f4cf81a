/*
 * Maps each supported language's own name, in its native script, to an upper-case three-letter
 * code, for lookups by display name.
 */
using System.Collections.Generic;

namespace PrideRia.Core.Helpers
{
    public class Languages
    {
        public static Dictionary<string, string> GetLanguageDictionary()
        {
            // The default comparer is ordinal and case-sensitive, so a lookup must match the
            // spelling and case exactly, as in lower-case "svenska".
            var languageDictionary = new Dictionary<string, string>()
            {
                { "عربى", "ARA" },
                { "Azərbaycan", "AZE" },
                { "čeština", "CES" },
                { "Deutsch","DEU" },
                { "Ελληνικά","ELL" },
                { "English","ENG" },
                { "Français","FRA" },
                { "עִברִית","HEB" },
                { "Magyar","HUN" },
                { "Bahasa Indonesia","IND" },
                { "Italiano","ITA" },
                { "日本語","JPN" },
                { "한국어","KOR" },
                { "Polski","POL" },
                { "Português","POR" },
                { "Română","RON" },
                { "Русский","RUS" },
                { "සිංහල","SIN" },
                { "Español","SPA" },
                { "svenska","SWE" },
                { "ไทย","THA" },
                { "Türkçe", "TUR" },
                { "Українська","UKR" },
                { "Tiếng Việt","VIE" },
                { "简体中文","ZHO" },
                { "繁體中文","ZHT" },
            };

            // A new dictionary is built on every call, so changing one caller's copy does not
            // affect another's.
            return languageDictionary;
        }
    }
}

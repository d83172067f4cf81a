/*
 * Turns case, warranty and product-type values into localized display text and back, formats dates
 * and relative times for the UI language, and maps the current language to site URL parts and
 * query suffixes. Favorites are kept as one delimited string in SettingsController.FavoritesList.
 * GetFavoriteIdentifier builds each entry, AddToFavorites appends it, and GetFavorites and
 * UpdateFavorites parse the string, so all four must agree on the ';id:Kind' entry shape. The
 * layout helpers ask DependencyService for orientation and safe-area info on every call, so each
 * result reflects the device state at that moment. Unknown inputs mostly map to a fallback and are
 * reported through ReportUserError or ReportSilentError, which split the message into App Center
 * Crashes properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using PrideRia.Core.Controllers;
using PrideRia.Core.Interfaces;
using PrideRia.Core.Models;
using Microsoft.AppCenter.Crashes;

namespace PrideRia.Core.Helpers
{
    public static class HelperMethods
    {
        /// <summary>
        /// Upper bound on SettingsController.ProductCompareList; IsCompareQueueFull reports the
        /// queue as full at 30 or more entries.
        /// </summary>
        const int COMPARE_QUEUE_MAX = 30;
        /// <summary>
        /// Nav bar sizes in Xamarin.Forms device-independent units; GetTopLevelNavHeight and
        /// GetBottomLevelNavHeight pick among them by platform, IsIphoneX and orientation.
        /// </summary>
        private const double IPhoneXHeaderHeight = 75;
        private const double IPhoneHeaderHeight = 65;
        private const double IPhoneLandscapeHeaderHeight = 50;
        private const double OtherHeaderHeight = 75;
        private const double OtherLandscapeHeaderHeight = 45;
        private const double IPhoneXFooterHeight = 65;
        private const double OtherFooterHeight = 55;

        /// <summary>
        /// Splits a trailing parenthetical into a second line. "Widget 3 (ABC)" splits on " (" into
        /// "Widget 3" and "ABC)", the last char is dropped, and the result is {"Widget 3", "ABC"}.
        /// The full-width "（" separator works the same way. A name that can't be split cleanly
        /// comes back whole in slot 0 with "" in slot 1, and null gives two empty strings.
        /// </summary>
        public static string[] GetDisplayText(string name)
        {
            if (name == null)
            {
                return new string[] {"", ""};
            }

            // A leading space or parenthesis would make Split drop an empty first part and shift
            // the pieces, so such names are kept whole.
            if (name.StartsWith(" ") || name.StartsWith("(") || name.StartsWith(")"))
            {
                return new string[] {name, ""};
            }

            // Only names ending in an ASCII or full-width closing parenthesis have a part to
            // extract, and the Substring below relies on that last char being the parenthesis.
            if (!(name.EndsWith(")") || name.EndsWith("）")))
            {
                return new string[] {name, ""};
            }

            var result = new string[2];

            // RemoveEmptyEntries drops empty pieces, but nameParts is never empty here because the
            // closing parenthesis always stays in some piece.
            string[] nameParts = name.Split(new[] {" (", "（"}, StringSplitOptions.RemoveEmptyEntries);
            result[0] = nameParts[0].TrimEnd();
            // One piece means no separator was found, as in "Name)", so the name stays whole with
            // an empty second part.
            if (nameParts.Length == 1)
            {
                result[1] = "";
            }
            else if (nameParts.Length > 2)
            {
                // More than one separator, as in "A (B) (C)", has no single part to extract, so
                // the name is returned unchanged.
                return new string[] {name, ""};
            }
            else
            {
                // Removes the closing parenthesis char. "Name ( )" leaves " ", which trims to ""
                // and is handled below.
                result[1] = nameParts[1].Substring(0, nameParts[1].Length - 1).Trim();

                // An empty parenthetical such as "Name ()" gives no second line, so the original
                // text is shown as is.
                if (result[1] == "")
                {
                    return new string[] {name, ""};
                }
            }

            return result;
        }

        /// <summary>
        /// Matching is case-insensitive, so "technical" and "Technical" both map to Technical. For
        /// null, the ?. skips ToUpperInvariant and the switch falls to Unknown.
        /// </summary>
        public static CaseType ConvertToCaseType(string type)
        {
            switch (type?.ToUpperInvariant())
            {
                case "TECHNICAL":
                    return CaseType.Technical;
                case "WARRANTY":
                    return CaseType.Warranty;
                default:
                    return CaseType.Unknown;
            }
        }

        /// <summary>
        /// Any status without its own label, including enum values added later, shows the shared
        /// unknown text.
        /// </summary>
        public static string LocalizeCaseStatus(CaseStatus status)
        {
            switch (status)
            {
                case CaseStatus.Closed:
                    return Resources.Global.CaseStatusClosed;
                case CaseStatus.Draft:
                    return Resources.Global.CaseStatusDraft;
                case CaseStatus.New:
                    return Resources.Global.CaseStatusNew;
                case CaseStatus.Open:
                    return Resources.Global.CaseStatusOpen;
                default:
                    return Resources.Global.UnknownStatus;
            }
        }

        /// <summary>
        /// Fills the {x} placeholder of the chosen resource with replacementString; the default
        /// branch returns the unknown text without any substitution.
        /// </summary>
        public static string LocalizeWarrantyCaseStatusReplace(CaseStatus status, string replacementString)
        {
            switch (status)
            {
                case CaseStatus.Closed:
                    return Resources.Global.WarrantyCaseStatusClosedReplace.Replace("{x}", replacementString);
                case CaseStatus.Draft:
                    return Resources.Global.WarrantyCaseStatusDraftReplace.Replace("{x}", replacementString);
                case CaseStatus.New:
                    return Resources.Global.WarrantyCaseStatusNewReplace.Replace("{x}", replacementString);
                case CaseStatus.Open:
                    return Resources.Global.WarrantyCaseStatusOpenReplace.Replace("{x}", replacementString);
                default:
                    return Resources.Global.UnknownStatus;
            }
        }

        /// <summary>
        /// Builds a relative label from the whole days in currentTime - timestamp. TimeSpan.Days
        /// truncates, so 1 day 23 hours counts as 1, and 23 hours counts as 0 (today) even across
        /// midnight. The resources carry placeholders: {date} for over a week, {days_ago_count} for
        /// the days-ago text, and {time} in any of them.
        /// </summary>
        public static string GetRelativeTimestamp(DateTime timestamp, DateTime currentTime, string overAWeekResource,
            string oneDayResource, string daysAgoResource, string todayResource, bool currentTimeIsUtc = false,
            CultureInfo culture = null)
        {
            culture = culture ?? SettingsController.CurrentLanguageCultureInfo;

            string relative;

            // Only the displayed time is moved to local time. The delta below uses the raw
            // timestamp, so timestamp and currentTime must share the same time base.
            DateTime localTimestamp = currentTimeIsUtc ? timestamp.ToLocalTime() : timestamp;
            TimeSpan delta = currentTime - timestamp; //difference in days and time

            // Trace: 10 days gives the dated text, 5 days gives daysAgoResource with "5", 1 gives
            // oneDayResource and 0 gives todayResource. Exactly 7 still falls to the days-ago
            // text.
            if (delta.Days > 7)
            {
                var datePattern = GetLocalizedDateFormat(culture.ToString());
                // ToString(pattern) without a provider formats with the current thread culture, so
                // '/' becomes that culture's date separator and MMM its month name, which need not
                // match culture.
                relative = overAWeekResource.Replace("{date}", localTimestamp.ToString(datePattern));
            }
            else if (delta.Days == 1)
                relative = oneDayResource;
            else if (delta.Days == 0)
                relative = todayResource;
            else
                relative = daysAgoResource.Replace("{days_ago_count}",
                    delta.Days.ToString(CultureInfo.InvariantCulture));

            // Any "AM" or "PM" in the Korean short time text is swapped for the app's own resource
            // strings; other cultures use the culture's short time "t" output as is.
            if (culture.ToString().ToLowerInvariant().Equals("ko"))
                return relative.Replace("{time}",
                    localTimestamp.ToString("t", culture)
                        .Replace("AM", Resources.Global.AM)
                        .Replace("PM", Resources.Global.PM));

            return relative.Replace("{time}",
                localTimestamp.ToString("t", culture));
        }

        /// <summary>
        /// The relative label of a local timestamp against now, in the app's own texts.
        /// </summary>
        public static string GetRelativeTimestamp(DateTime timestamp)
        {
            return GetRelativeTimestamp(timestamp, DateTime.Now, Resources.Global.RelativeTimestampOverAWeek,
                Resources.Global.RelativeTimestampOneDay, Resources.Global.RelativeTimestampDaysAgo,
                Resources.Global.RelativeTimestampToday);
        }

        /// <summary>
        /// Formats only the date using the pattern for culture's name. As in GetRelativeTimestamp,
        /// the pattern is applied with the current thread culture, so separators and month names
        /// follow that culture.
        /// </summary>
        public static string GetLocalizedDisplayDate(DateTime datetime, CultureInfo culture = null)
        {
            culture = culture ?? SettingsController.CurrentLanguageCultureInfo;

            var datePattern = GetLocalizedDateFormat(culture.ToString());

            return datetime.ToString(datePattern);
        }

        /// <summary>
        /// Matches the lower-cased culture name exactly. "de" gives "dd.MM.yyyy", but "de-DE" or
        /// "pt-BR" fall to the default "MM/dd/yyyy". A null name throws on ToString.
        /// </summary>
        public static string GetLocalizedDateFormat(string culture)
        {
            switch (culture.ToString().ToLowerInvariant())
            {
                case "zh-cn":
                case "zh-tw":
                    return "yyyy年MM月dd日";
                case "ja":
                    return "yyyy/MM/dd";
                case "ko":
                    return "yyyy-MM-dd";
                case "ru":
                case "de":
                    return "dd.MM.yyyy";
                case "es":
                case "fr":
                case "it":
                    return "dd/MM/yyyy";
                case "pt":
                    return "dd-MMM-yyyy";
                default:
                    return "MM/dd/yyyy";
            }
        }

        /// <summary>
        /// A plain substring test on the stored string. The leading ';' and the ':Kind' suffix of
        /// each identifier keep ";4:Category" from matching inside ";42:Category", as long as ids
        /// contain neither ';' nor ':'.
        /// </summary>
        public static bool IsFavorite(string favoriteIdentifier)
        {
            return SettingsController.FavoritesList.Contains(favoriteIdentifier);
        }

        /// <summary>
        /// Defines the entry shape that GetFavorites and UpdateFavorites parse: an ArkId of 42
        /// gives ";42:Category", and the leading ';' is what the parsers split on.
        /// </summary>
        public static string GetFavoriteIdentifier(Category favorite)
        {
            return string.Format(";{0}:Category", favorite.ArkId);
        }

        public static string GetFavoriteIdentifier(SearchDataResultCodeName favorite)
        {
            return string.Format(";{0}:CodeName", favorite.CodeNameId);
        }

        public static string GetFavoriteIdentifier(SeriesProduct favorite)
        {
            return string.Format(";{0}:SeriesProduct", favorite.ProductId);
        }

        /// <summary>
        /// Appends the identifier to the stored string only when it is absent, so adding the same
        /// item twice leaves one entry; the two overloads below follow the same rule.
        /// </summary>
        static void AddToFavorites(Category favorite)
        {
            string identifier = GetFavoriteIdentifier(favorite);
            if (!IsFavorite(identifier))
            {
                SettingsController.FavoritesList += identifier;
            }
        }

        static void AddToFavorites(SearchDataResultCodeName favorite)
        {
            string identifier = GetFavoriteIdentifier(favorite);
            if (!IsFavorite(identifier))
            {
                SettingsController.FavoritesList += identifier;
            }
        }

        static void AddToFavorites(SeriesProduct favorite)
        {
            string identifier = GetFavoriteIdentifier(favorite);
            if (!IsFavorite(identifier))
            {
                SettingsController.FavoritesList += identifier;
            }
        }

        /// <summary>
        /// Each entry starts with ';', so the split yields an empty first piece that
        /// RemoveEmptyEntries drops. ";42:Category;7:CodeName" counts 2, and an empty list counts
        /// 0.
        /// </summary>
        public static int GetFavoritesCount()
        {
            return SettingsController.FavoritesList.Split(new char[] {';'},
                StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// Parses each stored entry: the text before the first ':' is the id, and the kind is found
        /// by a Contains test on the whole entry.
        /// </summary>
        public static List<Favorite> GetFavorites()
        {
            List<Favorite> favoritesList = new List<Favorite>();

            string favoriteCategories = "";
            List<int> favoriteCodeNameIds = new List<int>();
            string favoriteSeriesProducts = "";

            foreach (var favoriteId in SettingsController.FavoritesList.Split(new char[]
                {';'}, StringSplitOptions.RemoveEmptyEntries))
            {
                if (favoriteId.Contains("SeriesProduct"))
                {
                    int favoriteIndex = favoriteId.IndexOf(':');
                    // Series and category ids collect into comma-terminated lists, for example
                    // "42,7,".
                    favoriteSeriesProducts += favoriteId.Substring(0, favoriteIndex) + ",";
                    continue;
                }

                if (favoriteId.Contains("Category"))
                {
                    int favoriteIndex = favoriteId.IndexOf(':');
                    favoriteCategories += favoriteId.Substring(0, favoriteIndex) + ",";
                    continue;
                }

                if (favoriteId.Contains("CodeName"))
                {
                    int favoriteIndex = favoriteId.IndexOf(':');
                    // Code-name ids must be numeric; Convert.ToInt32 throws FormatException on any
                    // other text, and the exception leaves this method.
                    favoriteCodeNameIds.Add(Convert.ToInt32(favoriteId.Substring(0, favoriteIndex)));
                    continue;
                }
            }

            // Looked up in the product database: series products by id, categories by ARK id and
            // code names in the search cache. Entries it no longer has are not listed.
            try
            {
                if (favoriteSeriesProducts.Length > 0)
                {
                    foreach (var product in SqliteController.SharedInstance.GetProductsById(favoriteSeriesProducts.TrimEnd(','), true))
                    {
                        favoritesList.Add(new Favorite(new SeriesProduct(product) { TopLevelCategory = product.CategoryName }));
                    }
                }

                foreach (var arkId in favoriteCategories.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries))
                {
                    var category = SqliteController.SharedInstance.GetCategoryByArkId(arkId).FirstOrDefault();
                    if (category != null)
                    {
                        favoritesList.Add(new Favorite(category));
                    }
                }

                foreach (var codeNameId in favoriteCodeNameIds)
                {
                    var codeName = SqliteController.CodeNames.FirstOrDefault(c => c.CodeNameId == codeNameId);
                    if (codeName != null)
                    {
                        favoritesList.Add(new Favorite(codeName));
                    }
                }
            }
            catch (Exception ex)
            {
                ReportSilentError("GetFavorites:Failed to look up the favorites", ex);
            }

            return favoritesList;
        }

        public static bool IsCompareQueueFull()
        {
            return SettingsController.ProductCompareList.Count >= COMPARE_QUEUE_MAX;
        }

        /// <summary>
        /// The support API's record of a product from the specifications database: a product's ARK id
        /// is its EPM id there, and the answer brings the NodeId, name and IsEndLevel. Errors of the
        /// call reach the caller.
        /// </summary>
        public static async System.Threading.Tasks.Task<SalesforceProduct> ConvertProduct(SeriesProduct product)
        {
            return await new SalesforceApiController().GetProductByEpmId(product.ArkId.ToString());
        }

        /// <summary>
        /// Maps an enum name such as "MiniPc" to its translated label from the API translations.
        /// The comparison is exact and case-sensitive, and any other text is reported as a user
        /// error and shown as a fixed English string.
        /// </summary>
        public static string ConvertFromProductType(string productTypeAsString)
        {
            if (productTypeAsString == ProductType.Board.ToString())
            {
                return LocalizationController.ApiTranslations.ICS_CX_Board_or_Kit;
            }
            else if (productTypeAsString == ProductType.Memory.ToString())
            {
                return LocalizationController.ApiTranslations.ICS_CX_Memory_and_Storage;
            }
            else if (productTypeAsString == ProductType.MiniPc.ToString())
            {
                return LocalizationController.ApiTranslations.ICS_CX_Mini_PCs;
            }
            else if (productTypeAsString == ProductType.Other.ToString())
            {
                return LocalizationController.ApiTranslations.ICS_CX_Other_Intel_Product;
            }
            else if (productTypeAsString == ProductType.Processor.ToString())
            {
                return LocalizationController.ApiTranslations.ICS_CX_Processor;
            }

            HelperMethods.ReportUserError($"ConvertFromProductType: Unknown product type {productTypeAsString}");
            return "Unknown product type";
        }

        /// <summary>
        /// The reverse of ConvertFromProductType, matched against the translated labels currently
        /// loaded. A label from another language, or any unknown text, is reported silently and
        /// becomes Other.
        /// </summary>
        public static ProductType ConvertToProductType(string productTypeString)
        {
            if (productTypeString == LocalizationController.ApiTranslations.ICS_CX_Board_or_Kit)
            {
                return ProductType.Board;
            }
            else if (productTypeString == LocalizationController.ApiTranslations.ICS_CX_Memory_and_Storage)
            {
                return ProductType.Memory;
            }
            else if (productTypeString == LocalizationController.ApiTranslations.ICS_CX_Mini_PCs)
            {
                return ProductType.MiniPc;
            }
            else if (productTypeString == LocalizationController.ApiTranslations.ICS_CX_Other_Intel_Product)
            {
                return ProductType.Other;
            }
            else if (productTypeString == LocalizationController.ApiTranslations.ICS_CX_Processor)
            {
                return ProductType.Processor;
            }

            HelperMethods.ReportSilentError($"ConvertToProductType: Unknown product type {productTypeString}");
            return ProductType.Other;
        }

        /// <summary>
        /// The match is exact and case-sensitive on the app's language codes, so "EN" or "en-US" is
        /// reported silently and falls back to English.
        /// </summary>
        public static SalesforceLanguageCode LanguageToLanguageCode(string language)
        {
            switch (language)
            {
                case "en":
                    return SalesforceLanguageCode.English;
                case "zh-cn":
                    return SalesforceLanguageCode.ChineseSimplified;
                case "zh-tw":
                    return SalesforceLanguageCode.ChineseTraditional;
                case "es":
                    return SalesforceLanguageCode.Spanish;
                case "de":
                    return SalesforceLanguageCode.German;
                case "fr":
                    return SalesforceLanguageCode.French;
                case "it":
                    return SalesforceLanguageCode.Italian;
                case "ja":
                    return SalesforceLanguageCode.Japanese;
                case "ko":
                    return SalesforceLanguageCode.Korean;
                case "pt":
                    return SalesforceLanguageCode.Portuguese;
                case "ru":
                    return SalesforceLanguageCode.Russian;
                default:
                    ReportSilentError($"LanguageToLanguageCode: Unknown language {language}");
                    return SalesforceLanguageCode.English;
            }
        }

        /// <summary>
        /// Reads the current language from settings and splits the site address into a root host
        /// and a country/language path segment, such as "us/en" for "en" and "jp/ja" for "ja".
        /// Every branch sets both out values, and an unknown code is reported and gets the "en"
        /// values.
        /// </summary>
        public static void LanguageToUrlComponents(out string root, out string countryLocale)
        {
            String currentLanguageCode = SettingsController.CurrentLanguageCode;

            switch (currentLanguageCode)
            {
                case "en":
                    root = "https://www.vendor.example";
                    countryLocale = "us/en";
                    break;
                case "es":
                    root = "https://la.vendor.example";
                    countryLocale = "xl/es";
                    break;
                case "zh-cn":
                    root = "https://cn.vendor.example";
                    countryLocale = "cn/zh";
                    break;
                case "zh-tw":
                    root = "https://tw.vendor.example";
                    countryLocale = "tw/zh";
                    break;
                case "de":
                    root = "https://de.vendor.example";
                    countryLocale = "de/de";
                    break;
                case "fr":
                    root = "https://fr.vendor.example";
                    countryLocale = "fr/fr";
                    break;
                case "it":
                    root = "https://it.vendor.example";
                    countryLocale = "it/it";
                    break;
                case "ja":
                    root = "https://jp.vendor.example";
                    countryLocale = "jp/ja";
                    break;
                case "ko":
                    root = "https://kr.vendor.example";
                    countryLocale = "kr/ko";
                    break;
                case "pt":
                    root = "https://br.vendor.example";
                    countryLocale = "br/pt";
                    break;
                case "ru":
                    root = "https://ru.vendor.example";
                    countryLocale = "ru/ru";
                    break;
                default:
                    ReportSilentError($"LanguageToUrlComponents: Unknown language {currentLanguageCode}");
                    root = "https://www.vendor.example";
                    countryLocale = "us/en";
                    break;
            }
        }

        /// <summary>
        /// The property is expression-bodied, so each read builds a fresh dictionary. Changes made
        /// by a caller are lost, and an indexer lookup for a code not listed throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, string> UrlLanguageEndingDictionary => new Dictionary
            <string, string>()
        {
            {"en", "?lang=en-US"},
            {"es", "?lang=es-es"},
            {"zh-cn", "?lang=zh-cn"},
            {"zh-tw", "?lang=zh-tw"},
            {"de", "?lang=de-de"},
            {"fr", "?lang=fr-fr"},
            {"it", "?lang=it-it"},
            {"ja", "?lang=ja-jp"},
            {"ko", "?lang=ko-kr"},
            {"pt", "?lang=pt-br"},
            {"ru", "?lang=ru-ru"},
        };

        public static void DebugLog(string message)
        {
        }

        /// <summary>
        /// User and silent reports differ only in the Type property sent with the error.
        /// </summary>
        public static void ReportUserError(string message, Exception ex = null)
        {
            message = AddExceptionDetails(message, ex);
            ReportError(message, "User", ex);
        }

        public static void ReportSilentError(string message, Exception ex = null)
        {
            message = AddExceptionDetails(message, ex);
            ReportError(message, "Silent", ex);
        }

        /// <summary>
        /// Crashes.TrackError needs an exception, so a HelperMethodsException is made when the
        /// caller passed none. The message travels in the Description properties, and
        /// InnerExceptionMessage is "none" when there is no inner exception.
        /// </summary>
        static void ReportError(string message, string type, Exception ex)
        {
            var descriptions = CreateDescriptions(message);
            descriptions.Add("Type", type);
            descriptions.Add("InnerExceptionMessage", ex?.InnerException?.Message ?? "none");

            Crashes.TrackError(ex ?? new HelperMethodsException("NoException"), descriptions);

            // The full exception text is appended only to the DebugLog line, not to the tracked
            // properties.
            string exString = "";
            if (ex != null)
            {
                exString = $":{ex}";
            }

            DebugLog(message + exString);
        }

        /// <summary>
        /// Splits the message into 125-char values keyed Description1, Description2 and so on.
        /// Trace: 300 chars give 125, 125 and a final 50. A message of exactly 125 chars takes the
        /// else branch as a single value.
        /// </summary>
        static Dictionary<string, string> CreateDescriptions(string message)
        {
            var descriptions = new Dictionary<string, string>();

            if (message.Length > 125)
            {
                string remaining = message;
                int startIndex = 1;

                // Takes at most 18 chunks. Once startIndex reaches 19 the rest is dropped, so with
                // Type and InnerExceptionMessage at most 20 properties are sent.
                while (remaining.Length > 125 && startIndex <= 18)
                {
                    descriptions.Add($"Description{startIndex}", remaining.Substring(0, 125));
                    remaining = remaining.Substring(125);
                    startIndex++;
                }

                if (startIndex <= 18)
                {
                    descriptions.Add($"Description{startIndex}", remaining);
                }
            }
            else
            {
                descriptions.Add("Description1", message);
            }

            return descriptions;
        }

        /// <summary>
        /// For a SalesforceException, appends its Code and TraceId as ":code:traceId"; any other
        /// exception leaves the message unchanged.
        /// </summary>
        static string AddExceptionDetails(string message, Exception ex)
        {
            if (ex is SalesforceException sfEx)
            {
                message += $":{sfEx.Code}:{sfEx.TraceId}";
            }

            return message;
        }

        /// <summary>
        /// Flattens spec text for plain display. A value starting with an anchor returns only its
        /// first double-quoted text: &lt;a href="x/y"&gt;Text&lt;/a&gt; becomes "x/y"Text&lt;/a
        /// after the replaces, and the regex yields x/y. With no quotes, the stripped text is
        /// returned.
        /// </summary>
        public static string StripProdSpecsHtml(string value)
        {
            if (value == null)
            {
                return "";
            }

            if (value.StartsWith("<a href="))
            {
                value = value.Replace("<a href=", "").Replace(">", "");
                var m = Regex.Match(value, "\"([^\"]*)\"");
                if (m.Success)
                {
                    value = m.Groups[1].Value;
                }

                return value;
            }

            try
            {
                // Removes sub, sup and small tags and closing anchors, and turns the three br
                // spellings into Environment.NewLine.
                value = value.Replace("<sub>", "")
                    .Replace("</sub>", "")
                    .Replace("<br>", Environment.NewLine)
                    .Replace("<br />", Environment.NewLine)
                    .Replace("<br/>", Environment.NewLine)
                    .Replace("<sup>", "")
                    .Replace("</sup>", "")
                    .Replace("<small>", "")
                    .Replace("</small>", "")
                    .Replace("</a>", "");

                // Drops opening anchors whose data-product-id is a number in single quotes; all
                // other markup is kept.
                value = new Regex("<a data-product-id='[0-9]+'>").Replace(value, "");

                return value;
            }
            catch (Exception ex)
            {
                // The value returned here carries whatever replacements were already assigned
                // before the failure.
                DebugLog($"StripProdSpecsHtml failed {ex}");
                return value;
            }
        }

        /// <summary>
        /// True only for absolute URIs; a relative path such as "specs/1", or null, gives false.
        /// </summary>
        public static bool CheckIsURL(string value)
        {
            if (value == null)
            {
                return false;
            }

            try
            {
                if (Uri.TryCreate(value, UriKind.Absolute, out Uri resultURI))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                DebugLog($"StripProdSpecsHtml failed {ex}");
                return false;
            }
        }

        /// <summary>
        /// Non-iOS gives 75 in portrait and 45 in landscape. iOS gives 75 when IsIphoneX is true in
        /// portrait, otherwise 65 in portrait or 50 in landscape. DependencyService.Get returns
        /// null when no implementation is registered, which would throw here.
        /// </summary>
        public static GridLength GetTopLevelNavHeight()
        {
            double height;
            var isPortrait = DependencyService.Get<IDeviceOrientations>().GetOrientation() ==
                             DeviceOrientations.Portrait;

            height = isPortrait ? OtherHeaderHeight : OtherLandscapeHeaderHeight;

            if (Device.RuntimePlatform == "iOS")
            {
                height = DependencyService.Get<ISafeArea>().IsIphoneX() && isPortrait
                    ? IPhoneXHeaderHeight
                    : isPortrait
                        ? IPhoneHeaderHeight
                        : IPhoneLandscapeHeaderHeight;
            }

            return new GridLength(height, GridUnitType.Absolute);
        }

        /// <summary>
        /// Returns 55 by default, and 65 on iOS when IsIphoneX is true.
        /// </summary>
        public static GridLength GetBottomLevelNavHeight()
        {
            double height = OtherFooterHeight;

            // The && short-circuit means ISafeArea is resolved only on iOS.
            if (Device.RuntimePlatform == "iOS" && DependencyService.Get<ISafeArea>().IsIphoneX())
            {
                height = IPhoneXFooterHeight;
            }

            return new GridLength(height, GridUnitType.Absolute);
        }

        /// <summary>
        /// Adds 35 units of side padding only on iOS in landscape when IsIphoneX is true. The
        /// platform check comes first, so both services are resolved only on iOS.
        /// </summary>
        public static Thickness GetPaddingThickness()
        {
            if (Device.RuntimePlatform == "iOS" && DependencyService.Get<ISafeArea>().IsIphoneX() &&
                DependencyService.Get<IDeviceOrientations>().GetOrientation() == DeviceOrientations.Landscape)
            {
                return new Thickness(35, 0, 35, 0);
            }

            return new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Side margins stay at 30; the vertical margin tightens from 5 to 3 in the same iOS
        /// landscape case as GetPaddingThickness.
        /// </summary>
        public static Thickness GetMarginThicknessForCompare()
        {
            if (Device.RuntimePlatform == "iOS" && DependencyService.Get<ISafeArea>().IsIphoneX() &&
                DependencyService.Get<IDeviceOrientations>().GetOrientation() == DeviceOrientations.Landscape)
            {
                return new Thickness(30, 3, 30, 3);
            }

            return new Thickness(30, 5, 30, 5);
        }

        public static bool IsIOS()
        {
            return Device.RuntimePlatform == "iOS";
        }

        /// <summary>
        /// Cuts to the first length UTF-16 chars, which can split a surrogate pair. Null or empty
        /// input is returned as is, and a negative length on non-empty text makes Substring throw.
        /// </summary>
        public static string Truncate(string s, int length)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            if (s.Length > length)
            {
                return s.Substring(0, length);
            }

            return s;
        }

        /// <summary>
        /// Closed and Draft reuse the case status labels, so warranty and case lists show the same
        /// wording for them.
        /// </summary>
        public static string LocalizeWarrantyStatus(WarrantyStatus warrantyStatus)
        {
            switch (warrantyStatus)
            {
                case WarrantyStatus.InProgress:
                    return Resources.Global.WarrantyStatusInProgress;
                case WarrantyStatus.Cancelled:
                    return Resources.Global.WarrantyStatusCancelled;
                case WarrantyStatus.Closed:
                    return Resources.Global.CaseStatusClosed;
                case WarrantyStatus.Draft:
                    return Resources.Global.CaseStatusDraft;
                case WarrantyStatus.Rejected:
                    return Resources.Global.WarrantyStatusRejected;
                case WarrantyStatus.Unknown:
                default:
                    return Resources.Global.UnknownStatus;
            }
        }

        /// <summary>
        /// Maps return types to short codes. Unlike the other mappers there is no fallback, so any
        /// value not listed throws HelperMethodsException.
        /// </summary>
        public static string WarrantyReturnTypeAsString(WarrantyReturnType returnType)
        {
            switch (returnType)
            {
                case WarrantyReturnType.AdvancedWarrantyReturn:
                    return "AWR";
                case WarrantyReturnType.Fulfillment:
                    return "FUL";
                case WarrantyReturnType.SelfRecyclingReturn:
                    return "SRR";
                case WarrantyReturnType.StandardWarrantyReturn:
                    return "SWR";
                default:
                    throw new HelperMethodsException("Unknown WarrantyReturnType");
            }
        }

        /// <summary>
        /// Rebuilds the stored favorites: it parses the entries as GetFavorites does, then clears
        /// FavoritesList and re-adds items through AddToFavorites.
        /// </summary>
        public static void UpdateFavorites()
        {
            List<SearchDataResultCodeName> codeNames = new List<SearchDataResultCodeName>();
            IEnumerable<Category> categories = null;
            List<string> favoriteCategories = new List<string>();
            List<int> favoriteCodeNameIds = new List<int>();
            string favoriteSeriesProducts = "";

            foreach (var favoriteId in SettingsController.FavoritesList.Split(new char[]
                {';'}, StringSplitOptions.RemoveEmptyEntries))
            {
                if (favoriteId.Contains("SeriesProduct"))
                {
                    int favoriteIndex = favoriteId.IndexOf(':');
                    favoriteSeriesProducts += favoriteId.Substring(0, favoriteIndex) + ",";
                    continue;
                }

                if (favoriteId.Contains("Category"))
                {
                    int favoriteIndex = favoriteId.IndexOf(':');
                    favoriteCategories.Add(favoriteId.Substring(0, favoriteIndex));
                    continue;
                }

                if (favoriteId.Contains("CodeName"))
                {
                    int favoriteIndex = favoriteId.IndexOf(':');
                    favoriteCodeNameIds.Add(Convert.ToInt32(favoriteId.Substring(0, favoriteIndex)));
                    continue;
                }
            }

            List<string[]> favoriteCategoryIds = new List<string[]>();
            foreach (var favoriteCategory in favoriteCategories)
            {
                // Each category id text is split on ',' into its own array.
                favoriteCategoryIds.Add(favoriteCategory.Split(','));
            }

            // Looked up before the reset, so that a database that cannot answer (an exception)
            // leaves the stored list as it was. Older category entries hold the three ids
            // GetSeriesByIds takes; current ones hold the ARK id.
            categories = SqliteController.SharedInstance.GetSeriesByIds(favoriteCategoryIds.Where(ids => ids.Length == 3).ToList())
                .Concat(favoriteCategoryIds.Where(ids => ids.Length == 1).SelectMany(ids => SqliteController.SharedInstance.GetCategoryByArkId(ids[0])))
                .ToList();
            codeNames = favoriteCodeNameIds.Select(id => SqliteController.CodeNames.FirstOrDefault(c => c.CodeNameId == id))
                .Where(c => c != null).ToList();
            List<Product> seriesProducts = favoriteSeriesProducts.Length > 0
                ? SqliteController.SharedInstance.GetProductsById(favoriteSeriesProducts.TrimEnd(','), false).ToList()
                : new List<Product>();

            //reset to add the updated favorites
            SettingsController.FavoritesList = "";

            // FavoritesList is empty at this point, so the IsFavorite check in AddToFavorites only
            // skips duplicates within this rebuild, and entries not re-added below are gone from
            // settings.
            if (categories != null)
            {
                foreach (var category in categories)
                {
                    AddToFavorites(category);
                }
            }

            foreach (var codeName in codeNames)
            {
                AddToFavorites(codeName);
            }

            foreach (var product in seriesProducts)
            {
                AddToFavorites(new SeriesProduct(product));
            }
        }
    }
}

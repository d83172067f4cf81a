/*
 * Keeps the app's settings (language, tokens, data refresh, favorites, compare list and the
 * product-database state) in the platform settings store, and answers the values derived from them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;

namespace PrideRia.Core.Controllers
{
    /// <summary>
    /// Keeps every app setting in the platform settings store reached through AppSettings, under
    /// keys equal to the member names via nameof, and rebuilds typed values from it on each read;
    /// SelectedTab is the one value held only in memory. The chosen language passes through
    /// GetSupportedLanguageCode, which resolves it to one of the supported codes. Culture, query
    /// code, page links and the per-language database keys all start from that code. Product data
    /// state is kept once per language code. The compare list is stored as one ';'-joined string,
    /// so each change reads it, edits the copy, and writes it back whole.
    /// </summary>
    public static class SettingsController
    {
        #region Fields

        private const string DEFAULT_LANGUAGE = "default";
        /// <summary>
        /// Codes the app can show, without "default"; any other resolved code falls back to "en".
        /// The keys of Languages and LanguagePages and the DatabaseLastUpdated/DeviceDataBaseHash
        /// properties use these same codes, so a language added here needs entries in each.
        /// </summary>
        private static readonly string[] _supportedLanguageCodes = { "en", "es", "zh-cn", "zh-tw", "de", "fr", "it", "ja", "ko", "pt", "ru" };

        /// <summary>
        /// Resolved on every access rather than cached, so each getter and setter reaches the store
        /// through CrossSettings.Current.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        #endregion

        #region Language

        /// <summary>
        /// Display names in each language's own script, for a picker; "default" is the only key not
        /// in _supportedLanguageCodes and resolves to the device language.
        /// </summary>
        public static Dictionary<string, string> Languages { get; } = new Dictionary<string, string>
        {
            { DEFAULT_LANGUAGE, "Default" },
            { "en", "English" },
            { "es", "Español" },
            { "zh-cn", "简体中文" },
            { "zh-tw", "繁體中文" },
            { "de", "Deutsch" },
            { "fr", "Français" },
            { "it", "Italiano" },
            { "ja", "日本語" },
            { "ko", "한국어" },
            { "pt", "Português" },
            { "ru", "Русский" },
        };

        public static string Language
        {
            // Unset gives "default", so a fresh install follows the device culture.
            get => AppSettings.GetValueOrDefault(nameof(Language), DEFAULT_LANGUAGE);
            set => AppSettings.AddOrUpdateValue(nameof(Language), value);
        }

        /// <summary>
        /// Recomputed on each read, so with "default" chosen it tracks CultureInfo.CurrentUICulture
        /// as it is at that moment.
        /// </summary>
        public static string CurrentLanguageCode => GetSupportedLanguageCode();

        /// <summary>
        /// The code of the given language, or of the chosen one, among the languages the app has; the
        /// device's language stands for "default", and English for anything else.
        /// </summary>
        public static string GetSupportedLanguageCode(string languageCode = null)
        {
            // An argument wins over the stored choice; lowercasing lets "PT-BR" or "ZH-TW" match
            // the checks below.
            var code = (languageCode ?? Language ?? DEFAULT_LANGUAGE).ToLowerInvariant();
            if (code == DEFAULT_LANGUAGE)
            {
                var culture = CultureInfo.CurrentUICulture;
                // Culture names carry script or region, so the Chinese forms are folded into the
                // two supported codes: "zh-Hant-TW" or "zh-HK" gives "zh-tw", "zh-Hans-CN" or
                // "zh-SG" gives "zh-cn". A name such as "zh-CN" keeps its full form and matches
                // directly.
                code = culture.Name.ToLowerInvariant();
                // Non-Chinese cultures drop their region through TwoLetterISOLanguageName, e.g.
                // "fr-CA" gives "fr"; a Chinese name matched by none of these tests, such as bare
                // "zh", is left as is and ends as "en".
                if (code == "zh-hans" || code.StartsWith("zh-hans-") || code == "zh-sg") code = "zh-cn";
                else if (code.StartsWith("zh-hant") || code == "zh-hk" || code == "zh-mo") code = "zh-tw";
                else if (!code.StartsWith("zh")) code = culture.TwoLetterISOLanguageName;
            }
            // Also applies to an explicit "pt-BR" argument or stored value, which is not in the
            // supported list under that name.
            if (code == "pt-br") code = "pt";
            // Example: "sv-SE" becomes "sv", which is not listed, so the result is "en".
            return _supportedLanguageCodes.Contains(code) ? code : "en";
        }

        public static CultureInfo CurrentLanguageCultureInfo
        {
            get
            {
                // The two Chinese codes and "pt" get region cultures; every other supported code
                // is a neutral culture name, e.g. "ja".
                switch (CurrentLanguageCode)
                {
                    case "zh-cn": return new CultureInfo("zh-CN");
                    case "zh-tw": return new CultureInfo("zh-TW");
                    case "pt": return new CultureInfo("pt-BR");
                    default: return new CultureInfo(CurrentLanguageCode);
                }
            }
        }

        /// <summary>
        /// The language as the support-ticket site's "language" query value.
        /// </summary>
        public static string CurrentLanguageUrlCode
        {
            get
            {
                // Only English, both Chinese codes and Portuguese get a language_REGION form; the
                // rest pass through, e.g. "de" stays "de".
                switch (CurrentLanguageCode)
                {
                    case "en": return "en_US";
                    case "zh-cn": return "zh_CN";
                    case "zh-tw": return "zh_TW";
                    case "pt": return "pt_BR";
                    default: return CurrentLanguageCode;
                }
            }
        }

        public static Dictionary<string, string> ArkPageDictionary => LanguagePages("https://ark.{0}/content/www/{1}/ark.html");

        public static Dictionary<string, string> LanguagePrivacyPageDictionary => LanguagePages("https://www.{0}/content/www/{1}/privacy/privacy-notice.html");

        /// <summary>
        /// Each root holds "host|path"; the host fills {0} and the path {1} of the format. The
        /// result has one entry per supported code and none for "default", so callers index it with
        /// CurrentLanguageCode.
        /// </summary>
        private static Dictionary<string, string> LanguagePages(string format)
        {
            var roots = new Dictionary<string, string>
            {
                { "en", "vendor.example|us/en" }, { "es", "vendor-la.example|xl/es" }, { "zh-cn", "vendor-cn.example|cn/zh" },
                { "zh-tw", "vendor-tw.example|tw/zh" }, { "de", "vendor-de.example|de/de" }, { "fr", "vendor-fr.example|fr/fr" },
                { "it", "vendor-it.example|it/it" }, { "ja", "vendor-jp.example|jp/ja" }, { "ko", "vendor-kr.example|kr/ko" },
                { "pt", "vendor-br.example|br/pt" }, { "ru", "vendor-ru.example|ru/ru" },
            };
            // Example: the "es" entry splits into its host and "xl/es", which take the {0} and {1}
            // places of the format.
            return roots.ToDictionary(r => r.Key, r => string.Format(format, r.Value.Split('|')[0], r.Value.Split('|')[1]));
        }

        /// <summary>
        /// Puts the resource texts into the chosen language.
        /// </summary>
        public static void UpdateTranslations()
        {
            // Changes only lookups made after this call; text already placed on screen keeps its
            // old language.
            Resources.Global.Culture = CurrentLanguageCultureInfo;
        }

        public static DateTime DownloadedApiTranslationTimestamp
        {
            // DateTime.MinValue means no translation cache has been downloaded, which is earlier
            // than any built-in timestamp.
            get => AppSettings.GetValueOrDefault(nameof(DownloadedApiTranslationTimestamp), DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(nameof(DownloadedApiTranslationTimestamp), value);
        }

        /// <summary>
        /// When the built-in API translations (StaticApiTranslation) were last changed; a cache
        /// downloaded before this is replaced.
        /// </summary>
        public static DateTime StaticApiTranslationTimestamp { get; } = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        #endregion

        #region Environment and sign-in

        /// <summary>
        /// Fixed value; nothing here reads it from the settings store.
        /// </summary>
        public static DeploymentEnvironment Environment => DeploymentEnvironment.Prod;

        /// <summary>
        /// A server that takes the place of every remote host (scheme, host and port), e.g.
        /// "http://127.0.0.1:5080"; empty for the real hosts.
        /// </summary>
        public static string ServerUrl
        {
            get => AppSettings.GetValueOrDefault(nameof(ServerUrl), "");
            // Null is stored as "", so ApplyServerUrl sees no override.
            set => AppSettings.AddOrUpdateValue(nameof(ServerUrl), value ?? "");
        }

        /// <summary>
        /// The request URL with its scheme and host replaced by ServerUrl when one is set; path and
        /// query are kept.
        /// </summary>
        public static string ApplyServerUrl(string url)
        {
            // With no override the URL is returned untouched, not even parsed.
            if (string.IsNullOrEmpty(ServerUrl)) return url;
            // Needs an absolute URL; a relative one makes the Uri constructor throw.
            var uri = new Uri(url);
            // PathAndQuery starts with '/', so trimming the override's trailing '/' leaves one
            // slash at the join; any fragment of the original URL is dropped.
            return ServerUrl.TrimEnd('/') + uri.PathAndQuery;
        }

        public static string AccessToken
        {
            // "" when no token has been stored.
            get => AppSettings.GetValueOrDefault(nameof(AccessToken), "");
            set => AppSettings.AddOrUpdateValue(nameof(AccessToken), value);
        }

        public static string RefreshToken
        {
            get => AppSettings.GetValueOrDefault(nameof(RefreshToken), "");
            set => AppSettings.AddOrUpdateValue(nameof(RefreshToken), value);
        }

        public static DateTime AccessTokenExpiration
        {
            // DateTime.MinValue when no expiry has been stored.
            get => AppSettings.GetValueOrDefault(nameof(AccessTokenExpiration), DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(nameof(AccessTokenExpiration), value);
        }

        /// <summary>
        /// The signed-in user as JSON (SalesforceApiController.User), or empty.
        /// </summary>
        public static string SignedInUser
        {
            get => AppSettings.GetValueOrDefault(nameof(SignedInUser), "");
            set => AppSettings.AddOrUpdateValue(nameof(SignedInUser), value);
        }

        #endregion

        #region Product data

        public static SettingsRefreshDataType RefreshData
        {
            // Stored as the enum name; an unset or unparsable value reads as Automatically.
            get => ParseSettingsRefreshDataType(AppSettings.GetValueOrDefault(nameof(RefreshData), ""), SettingsRefreshDataType.Automatically);
            set => AppSettings.AddOrUpdateValue(nameof(RefreshData), value.ToString());
        }

        public static SettingsRefreshDataType ParseSettingsRefreshDataType(string value, SettingsRefreshDataType defaultValue)
        {
            // Enum.TryParse here is case-sensitive, so only names written by the setter's
            // ToString() match exactly.
            return Enum.TryParse(value, out SettingsRefreshDataType result) ? result : defaultValue;
        }

        public static DateTime LastDataRefresh
        {
            // DateTime.MinValue before the first refresh, so the Daily and Weekly checks are true
            // on first run.
            get => AppSettings.GetValueOrDefault(nameof(LastDataRefresh), DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(nameof(LastDataRefresh), value);
        }

        /// <summary>
        /// Whether the refresh-data setting asks for a look at the server's product data now.
        /// </summary>
        public static bool NeedToCheckForNewData()
        {
            // Checked case by case: Never blocks, the WiFi-only setting follows the connection,
            // Daily and Weekly compare elapsed time, and any other value, Automatically among
            // them, always checks.
            switch (RefreshData)
            {
                case SettingsRefreshDataType.Never:
                    return false;
                case SettingsRefreshDataType.AutomaticallyWiFiOnly:
                    return NetworkController.SharedInstance.WiFiConnected;
                case SettingsRefreshDataType.Daily:
                    // Example: last refresh 23 hours ago gives false, 24 hours or more gives true.
                    return DateTime.UtcNow - LastDataRefresh >= TimeSpan.FromDays(1);
                case SettingsRefreshDataType.Weekly:
                    return DateTime.UtcNow - LastDataRefresh >= TimeSpan.FromDays(7);
                default:
                    return true;
            }
        }

        public static DateTime DatabaseLastUpdated()
        {
            // The key is "DatabaseLastUpdated" plus the current code's suffix, so it reads the
            // same entry as the matching DatabaseLastUpdatedXx property, e.g. "ja" reads
            // DatabaseLastUpdatedJa.
            return AppSettings.GetValueOrDefault(nameof(DatabaseLastUpdated) + LanguageSuffix(GetSupportedLanguageCode()), DateTime.MinValue);
        }

        private static string LanguageSuffix(string code)
        {
            // Capitalises the first letter of each '-' part: "zh-cn" gives "ZhCn", "ru" gives
            // "Ru"; "pt" is special-cased to "PtBr" to match the property names below. Called only
            // with supported codes.
            return code == "pt" ? "PtBr" : string.Concat(code.Split('-').Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1)));
        }

        /// <summary>
        /// Shared readers and writers for the per-language properties; missing dates read as
        /// MinValue and missing text as "".
        /// </summary>
        private static DateTime GetDate(string key) => AppSettings.GetValueOrDefault(key, DateTime.MinValue);
        private static void SetDate(string key, DateTime value) => AppSettings.AddOrUpdateValue(key, value);
        private static string GetText(string key) => AppSettings.GetValueOrDefault(key, "");
        private static void SetText(string key, string value) => AppSettings.AddOrUpdateValue(key, value);

        /// <summary>
        /// One last-updated date per supported language, keyed by the property name;
        /// DatabaseLastUpdated() reads the current language's entry.
        /// </summary>
        public static DateTime DatabaseLastUpdatedEn { get => GetDate(nameof(DatabaseLastUpdatedEn)); set => SetDate(nameof(DatabaseLastUpdatedEn), value); }
        public static DateTime DatabaseLastUpdatedEs { get => GetDate(nameof(DatabaseLastUpdatedEs)); set => SetDate(nameof(DatabaseLastUpdatedEs), value); }
        public static DateTime DatabaseLastUpdatedZhCn { get => GetDate(nameof(DatabaseLastUpdatedZhCn)); set => SetDate(nameof(DatabaseLastUpdatedZhCn), value); }
        public static DateTime DatabaseLastUpdatedZhTw { get => GetDate(nameof(DatabaseLastUpdatedZhTw)); set => SetDate(nameof(DatabaseLastUpdatedZhTw), value); }
        public static DateTime DatabaseLastUpdatedDe { get => GetDate(nameof(DatabaseLastUpdatedDe)); set => SetDate(nameof(DatabaseLastUpdatedDe), value); }
        public static DateTime DatabaseLastUpdatedFr { get => GetDate(nameof(DatabaseLastUpdatedFr)); set => SetDate(nameof(DatabaseLastUpdatedFr), value); }
        public static DateTime DatabaseLastUpdatedIt { get => GetDate(nameof(DatabaseLastUpdatedIt)); set => SetDate(nameof(DatabaseLastUpdatedIt), value); }
        public static DateTime DatabaseLastUpdatedJa { get => GetDate(nameof(DatabaseLastUpdatedJa)); set => SetDate(nameof(DatabaseLastUpdatedJa), value); }
        public static DateTime DatabaseLastUpdatedKo { get => GetDate(nameof(DatabaseLastUpdatedKo)); set => SetDate(nameof(DatabaseLastUpdatedKo), value); }
        public static DateTime DatabaseLastUpdatedPtBr { get => GetDate(nameof(DatabaseLastUpdatedPtBr)); set => SetDate(nameof(DatabaseLastUpdatedPtBr), value); }
        public static DateTime DatabaseLastUpdatedRu { get => GetDate(nameof(DatabaseLastUpdatedRu)); set => SetDate(nameof(DatabaseLastUpdatedRu), value); }

        /// <summary>
        /// One stored text per supported language, keyed by the property name; missing entries read
        /// as "".
        /// </summary>
        public static string DeviceDataBaseHashEn { get => GetText(nameof(DeviceDataBaseHashEn)); set => SetText(nameof(DeviceDataBaseHashEn), value); }
        public static string DeviceDataBaseHashEs { get => GetText(nameof(DeviceDataBaseHashEs)); set => SetText(nameof(DeviceDataBaseHashEs), value); }
        public static string DeviceDataBaseHashZhCn { get => GetText(nameof(DeviceDataBaseHashZhCn)); set => SetText(nameof(DeviceDataBaseHashZhCn), value); }
        public static string DeviceDataBaseHashZhTw { get => GetText(nameof(DeviceDataBaseHashZhTw)); set => SetText(nameof(DeviceDataBaseHashZhTw), value); }
        public static string DeviceDataBaseHashDe { get => GetText(nameof(DeviceDataBaseHashDe)); set => SetText(nameof(DeviceDataBaseHashDe), value); }
        public static string DeviceDataBaseHashFr { get => GetText(nameof(DeviceDataBaseHashFr)); set => SetText(nameof(DeviceDataBaseHashFr), value); }
        public static string DeviceDataBaseHashIt { get => GetText(nameof(DeviceDataBaseHashIt)); set => SetText(nameof(DeviceDataBaseHashIt), value); }
        public static string DeviceDataBaseHashJa { get => GetText(nameof(DeviceDataBaseHashJa)); set => SetText(nameof(DeviceDataBaseHashJa), value); }
        public static string DeviceDataBaseHashKo { get => GetText(nameof(DeviceDataBaseHashKo)); set => SetText(nameof(DeviceDataBaseHashKo), value); }
        public static string DeviceDataBaseHashPtBr { get => GetText(nameof(DeviceDataBaseHashPtBr)); set => SetText(nameof(DeviceDataBaseHashPtBr), value); }
        public static string DeviceDataBaseHashRu { get => GetText(nameof(DeviceDataBaseHashRu)); set => SetText(nameof(DeviceDataBaseHashRu), value); }

        #endregion

        #region UI state

        public static SettingInitialViewType InitialView
        {
            // Stored as the enum name; unset or unparsable reads as MyIntel.
            get => ParseSettingInitialViewType(AppSettings.GetValueOrDefault(nameof(InitialView), ""), SettingInitialViewType.MyIntel);
            set => AppSettings.AddOrUpdateValue(nameof(InitialView), value.ToString());
        }

        public static SettingInitialViewType ParseSettingInitialViewType(string value, SettingInitialViewType defaultValue)
        {
            return Enum.TryParse(value, out SettingInitialViewType result) ? result : defaultValue;
        }

        /// <summary>
        /// Held in memory only, not in the store, so it starts as Home on every launch.
        /// </summary>
        public static SelectedTab SelectedTab { get; set; } = SelectedTab.Home;

        public static bool HasUpdatedFavorites
        {
            get => AppSettings.GetValueOrDefault(nameof(HasUpdatedFavorites), false);
            set => AppSettings.AddOrUpdateValue(nameof(HasUpdatedFavorites), value);
        }

        public static string FavoritesList
        {
            // Kept as one raw string; "" when nothing has been stored.
            get => AppSettings.GetValueOrDefault(nameof(FavoritesList), "");
            set => AppSettings.AddOrUpdateValue(nameof(FavoritesList), value);
        }

        #endregion

        #region Compare list

        /// <summary>
        /// The product ids chosen for comparison, in the order they were added.
        /// </summary>
        public static List<string> ProductCompareList
        {
            // Each read builds a new list from the stored string, so changes to it are lost unless
            // assigned back. An empty string gives an empty list, and "12;;34" gives ["12", "34"].
            get => GetText(nameof(ProductCompareList)).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Private so that all changes go through the add, remove and update methods below.
            private set => SetText(nameof(ProductCompareList), string.Join(";", value));
        }

        /// <summary>
        /// Drops the compared products that the current product database no longer has.
        /// </summary>
        public static void UpdateCompareList()
        {
            // With no product table loaded the list is left as it is rather than emptied.
            if (SqliteController.Products == null) return;
            // Ids are compared as strings, the form they are stored in; surviving ids keep their
            // order.
            ProductCompareList = ProductCompareList.Where(id => SqliteController.Products.Any(p => Convert.ToString(p.ProductId) == id)).ToList();
        }

        /// <summary>
        /// A null product gives a null id and so false.
        /// </summary>
        public static bool IsInCompareList(SeriesProduct product) => IsIdInCompareList(product?.ProductId);

        public static bool IsInCompareList(SearchDataResultProduct product) => IsIdInCompareList(product?.ProductId);

        public static bool IsInCompareList(SearchDataResultGraphicsSocket product) => IsIdInCompareList(product?.ProductId);

        public static bool IsInCompareList(SearchDataResult result) => IsIdInCompareList(CompareId(result));

        /// <summary>
        /// Adds the product at the end of the list; false when it is there already or the list is full.
        /// </summary>
        public static bool AddProductToCompare(SeriesProduct product) => AddIdToCompare(product?.ProductId);

        public static bool AddProductToCompare(SearchDataResult result) => AddIdToCompare(CompareId(result));

        public static bool RemoveProductFromCompare(SeriesProduct product) => RemoveIdFromCompare(product?.ProductId);

        public static bool RemoveProductFromCompare(SearchDataResult result) => RemoveIdFromCompare(CompareId(result));

        /// <summary>
        /// A search result compares as the product it found; a code name has none.
        /// </summary>
        private static int? CompareId(SearchDataResult result) => result?.Product?.ProductId ?? result?.GraphicsSocket?.ProductId;

        /// <summary>
        /// Null means nothing to compare, so the answer is false without reading the store.
        /// </summary>
        private static bool IsIdInCompareList(int? productId) => productId != null && ProductCompareList.Contains(productId.ToString());

        private static bool AddIdToCompare(int? productId)
        {
            var list = ProductCompareList;
            // The checks run in order: a null id or an id already listed returns false before the
            // queue-full check is made.
            if (productId == null || list.Contains(productId.ToString()) || HelperMethods.IsCompareQueueFull()) return false;
            // Appended last, which keeps the list in the order products were added.
            list.Add(productId.ToString());
            // Writes the edited copy back; without this the addition would not be kept.
            ProductCompareList = list;
            return true;
        }

        private static bool RemoveIdFromCompare(int? productId)
        {
            var list = ProductCompareList;
            // List.Remove returns false when the id is absent, and then nothing is written.
            if (productId == null || !list.Remove(productId.ToString())) return false;
            ProductCompareList = list;
            return true;
        }

        #endregion
    }
}

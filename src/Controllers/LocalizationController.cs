/*
 * Keeps per-language dictionaries of label translations in one static map, fills that map from the
 * API or from a cached JSON file, and answers label lookups for the current language.
 * DownloadTranslations requests every property name of the nested ApiTranslations class, builds a
 * label-to-value dictionary and swaps it into the map. LoadTranslations wraps that download in a
 * timeout. CacheTranslations and LoadCachedTranslations write one language's dictionary to a file
 * through FileHelper and read it back. GetTranslation reads SettingsController.CurrentLanguageCode
 * on every call, and each ApiTranslations property is simply a lookup of its own name. One lock
 * guards the map and the list of downloaded languages, and a second lock guards the flag that lets
 * only one download run at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PrideRia.Core.Helpers;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace PrideRia.Core.Controllers
{
    /// <summary>
    ///     Holds dictionaries of translations per language and provides label translations for the current language.
    /// </summary>
    public class LocalizationController
    {
        /// <summary>
        /// Map from language code to that language's label-to-value dictionary. It is taken once
        /// from StaticApiTranslation.StaticTranslations, so a lookup can find a label before any
        /// download or cache load. Every later replacement writes into that same object. Reads and
        /// writes are done under _translationLock.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> _translations = StaticApiTranslation.StaticTranslations;

        /// <summary>
        /// Label keys sent to the API, built by reflection from the public properties of
        /// ApiTranslations. Adding a property there adds its name to every download request with no
        /// other change. The list is built once, when the class is first used.
        /// </summary>
        private static readonly List<string> _translationLabels = typeof(ApiTranslations).GetProperties().Select(label => label.Name).ToList();

        /// <summary>
        /// Languages whose translations were downloaded successfully during this run. Only
        /// DownloadTranslations adds entries here, so a language loaded from the cache or from the
        /// static seed is still downloaded the first time DownloadTranslations asks for it.
        /// </summary>
        private static readonly List<string> _translationsDownloaded = new List<string>();

        /// <summary>
        /// Guards _loading. It is kept separate from _translationLock, so lookups are never blocked
        /// by a caller that is only checking whether a download is in progress.
        /// </summary>
        private static readonly object _loadingLock = new object();
        /// <summary>
        /// Guards _translations and _translationsDownloaded. Every read or write of either one,
        /// except in CacheTranslations, happens inside this lock.
        /// </summary>
        private static readonly object _translationLock = new object();
        /// <summary>
        /// True while a download is in progress. It is set and cleared only under _loadingLock and
        /// ensures at most one download at a time.
        /// </summary>
        private static          bool   _loading;

        /// <summary>
        ///     Downloads the translations of the current language, registers them and marks that language as loaded.
        /// </summary>
        public static async Task<bool> DownloadTranslations()
        {
            // The language is read once, before any await. If the current language changes during
            // the download, the results are still stored under the language that was current when
            // the call began.
            var language = SettingsController.CurrentLanguageCode;

            // Fast path: a language already downloaded in this run returns true at once, without a
            // network call.
            lock (_translationLock)
            {
                //if translations have previously been downloaded return true
                if(_translationsDownloaded.Contains(language))
                    return true;
            }

            // A caller that finds a download already in progress gets false at once and does not
            // wait for that download. LoadTranslations then finishes without throwing, even though
            // this call loaded nothing.
            lock (_loadingLock)
            {
                if (!_loading)
                    _loading = true;
                else
                    return false;
            }

            // The finally block clears _loading even when the API call or the dictionary building
            // throws. Without it, one failure would block every later download. On failure the
            // exception reaches the caller and the language is not marked as downloaded, so a
            // later call tries again.
            try
            {
                // The API receives the converted code, but the map key stays the settings language
                // code. GetTranslation looks up that same settings value.
                var languageCode = HelperMethods.LanguageToLanguageCode(language);
                // Requests values for every name in _translationLabels in a single call.
                var translations = await new SalesforceApiController().Localization(languageCode, _translationLabels);

                //create the dictionary of translations
                var languageDict = new Dictionary<string, string>();
                // The indexer assignment means a label that comes back more than once keeps its
                // last value instead of throwing, as Add would.
                foreach (var translation in translations)
                {
                    languageDict[translation.Label] = translation.Value;
                }

                //clear out and replace with dictionary
                lock (_translationLock)
                {
                    // The whole dictionary for the language is replaced, not merged. For example,
                    // if the static seed had labels A and B and the API returns only A, label B is
                    // gone afterwards and GetTranslation("B") returns the placeholder.
                    if (_translations.ContainsKey(language))
                        _translations[language] = languageDict;
                    else
                        _translations.Add(language, languageDict);
                    // Marking the language here, only after the new dictionary is stored, means
                    // the fast path never reports success for a download that failed.
                    _translationsDownloaded.Add(language);
                }
            }
            finally
            {
                lock (_loadingLock)
                {
                    _loading = false;
                }
            }

            // Reached both after a successful download and never otherwise. A false result only
            // comes from the concurrency check above.
            return true;
        }

        /// <summary>
        ///     Downloads the current language's translations, giving up with a TimeoutException after the given seconds.
        /// </summary>
        public static async Task LoadTranslations(int timeoutSeconds)
        {
            // The download starts before the timer, so the timeout covers the whole download.
            var download = DownloadTranslations();
            // WhenAny completes with whichever task finishes first, and this compares that task
            // with the download by reference. For example, with timeoutSeconds 10 and a download
            // that takes 12 seconds, the delay wins and the method throws after 10 seconds. The
            // download keeps running, stores its results when it ends, and then clears _loading.
            if (await Task.WhenAny(download, Task.Delay(TimeSpan.FromSeconds(timeoutSeconds))) != download)
            {
                throw new TimeoutException("LoadTranslations: no answer within " + timeoutSeconds + " seconds");
            }
            // WhenAny does not pass on a failure of the winning task, so the download is awaited
            // again to rethrow its exception here. Its bool result is discarded, so a false
            // return, meaning another download is running, looks the same as success to the
            // caller.
            await download;
        }

        /// <summary>
        ///     Save a language version of translations to a PCL file.
        /// </summary>
        public static async Task CacheTranslations(string language)
        {
            //convert to json and save
            try
            {
                // Serializes the language's dictionary as a JSON object of label to value. A
                // language missing from the map throws KeyNotFoundException, which the catch below
                // reports.
                var translationItems = JsonConvert.SerializeObject(_translations[language]);
                var fileHelper       = new FileHelper();
                // FileHelper decides where the text for this language is stored.
                // GetCachedTranslations reads it back for the same language.
                await fileHelper.SaveTranslations(language, translationItems);
            }
            catch (Exception ex)
            {
                // Failures are reported but not rethrown, so the returned task always completes
                // normally and the caller cannot tell whether the file was written.
                HelperMethods.ReportSilentError("CacheTranslations:Failed to cache translations for " + language,ex);
            }
        }

        /// <summary>
        ///     Load a language-specific dictionary of translations into memory from PCL files
        /// </summary>
        public static async Task LoadCachedTranslations(string language)
        {
            // Any failure from reading the file or parsing the JSON is caught below, so the app
            // can fall back on the static seed or a later download.
            try
            {
                var fileHelper   = new FileHelper();
                var translations = await fileHelper.GetCachedTranslations(language);
                // A null or empty read leaves the map unchanged, so whatever dictionary the
                // language already had, from the seed or a download, stays in use.
                if (!string.IsNullOrEmpty(translations))
                {
                    //Deserialize
                    var translationItems = JsonConvert.DeserializeObject<Dictionary<string, string>>(translations);

                    //clear out and replace with dictionary
                    lock (_translationLock)
                    {
                        // This replaces the whole dictionary, like DownloadTranslations does, but
                        // does not add the language to _translationsDownloaded. A later
                        // DownloadTranslations call still fetches fresh values and overwrites
                        // these.
                        if (_translations.ContainsKey(language))
                            _translations[language] = translationItems;
                        else
                            _translations.Add(language, translationItems);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is reported silently and the task completes normally, so a missing or
                // corrupt cache file never stops startup.
                HelperMethods.ReportSilentError("LoadCachedTranslations:Failed to load cached translations for " + language,
                    ex);
            }
        }

        /// <summary>
        ///     Get a label translation for the current language.
        /// </summary>
        public static string GetTranslation(string key)
        {
            // The language is read on every call, so the result changes when the setting changes.
            // No reload is needed as long as that language is already in the map.
            var language = SettingsController.CurrentLanguageCode;
            lock (_translationLock)
            {
                // The lookup has two levels, language and then label, and it runs inside the lock
                // so a download or cache load cannot swap a dictionary in the middle.
                if (_translations.ContainsKey(language))
                {
                    var languageDict = _translations[language];
                    if (languageDict.ContainsKey(key))
                        return languageDict[key];
                }
            }

            // Reached when either the language or the label is missing. For example, if the
            // current language was never seeded, cached or downloaded, every lookup lands here.
            // The report is made outside the lock, so error handling never holds _translationLock.
            HelperMethods.ReportUserError("Key " + key + " was not found in API translations for language " + language + ".", null);
            return "Missing translation";
        }

        /// <summary>
        ///     API-provided translatable labels.
        /// </summary>
        public class ApiTranslations
        {
            /// <summary>
            /// Each property passes its own name as the key and is evaluated on every read, so it
            /// always reflects the current language and the latest loaded dictionary. Because
            /// _translationLabels is built from these property names, the API is asked for exactly
            /// these keys. The string passed to GetTranslation must stay identical to the property
            /// name, or the app would request one label and read another.
            /// </summary>
            public static string ICS_CX_1_I_need_help_with => GetTranslation("ICS_CX_1_I_need_help_with");
            public static string ICS_CX_Processor_Legal_Notice => GetTranslation("ICS_CX_Processor_Legal_Notice");
            public static string ICS_CX_2_How_would_you_like_to_find_your_product_or_service => GetTranslation("ICS_CX_2_How_would_you_like_to_find_your_product_or_service");
            public static string ICS_CX_3_Find_your_product_or_service => GetTranslation("ICS_CX_3_Find_your_product_or_service");
            public static string ICS_CX_3_I_don_t_know_my_product_or_service => GetTranslation("ICS_CX_3_I_don_t_know_my_product_or_service");
            public static string ICS_CX_3_Identify_your_product => GetTranslation("ICS_CX_3_Identify_your_product");
            public static string ICS_CX_A_product_or_service_I_already_own_or_use => GetTranslation("ICS_CX_A_product_or_service_I_already_own_or_use");

            /// <summary>
            /// Longer names are split over two lines, but the behaviour is the same: a lookup of
            /// the property's own name each time it is read.
            /// </summary>
            public static string ICS_CX_A_product_or_service_I_m_considering_purchasing_or_using =>
                GetTranslation("ICS_CX_A_product_or_service_I_m_considering_purchasing_or_using");

            public static string ICS_CX_A_summary_of_your_request_will_be_emailed_to => GetTranslation("ICS_CX_A_summary_of_your_request_will_be_emailed_to");
            public static string ICS_CX_Access_Warranty_Information => GetTranslation("ICS_CX_Access_Warranty_Information");
            public static string ICS_CX_Additional_Details => GetTranslation("ICS_CX_Additional_Details");
            public static string ICS_CX_Additional_Details_Subtext => GetTranslation("ICS_CX_Additional_Details_Subtext");
            public static string ICS_CX_Additional_Details_Subtext1 => GetTranslation("ICS_CX_Additional_Details_Subtext1");
            public static string ICS_CX_AdditionalEmailAddress => GetTranslation("ICS_CX_AdditionalEmailAddress");
            public static string ICS_CX_Address_1 => GetTranslation("ICS_CX_Address_1");
            public static string ICS_CX_Address_2 => GetTranslation("ICS_CX_Address_2");
            public static string ICS_CX_Address_3 => GetTranslation("ICS_CX_Address_3");
            public static string ICS_CX_Advanced_warranty_replacement_AWR => GetTranslation("ICS_CX_Advanced_warranty_replacement_AWR");
            public static string ICS_CX_Advanced_Warranty_Return_Error_Message => GetTranslation("ICS_CX_Advanced_Warranty_Return_Error_Message");

            public static string ICS_CX_Answer_the_questions_below_to_help_us_identify_your_product_or_service =>
                GetTranslation("ICS_CX_Answer_the_questions_below_to_help_us_identify_your_product_or_service");

            public static string ICS_CX_Attachments => GetTranslation("ICS_CX_Attachments");
            public static string ICS_CX_Board_or_Kit => GetTranslation("ICS_CX_Board_or_Kit");

            public static string ICS_CX_Batch_Number_FPO_has_been_updated_due_to_inavalid_Batch_Serial_Number =>
                GetTranslation("ICS_CX_Batch_Number_FPO_has_been_updated_due_to_inavalid_Batch_Serial_Number");

            public static string ICS_CX_Check_product => GetTranslation("ICS_CX_Check_product");
            public static string ICS_CX_Check_Warranty_ATPO_Serial_Number => GetTranslation("ICS_CX_Check_Warranty_ATPO_Serial_Number");

            public static string ICS_CX_Check_Warranty_Before_requesting_warranty_service =>
                GetTranslation("ICS_CX_Check_Warranty_Before_requesting_warranty_service");

            public static string ICS_CX_Check_Warranty_Estimated_Warranty_Expiration => GetTranslation("ICS_CX_Check_Warranty_Estimated_Warranty_Expiration");
            public static string ICS_CX_Check_Warranty_Expiration => GetTranslation("ICS_CX_Check_Warranty_Expiration");

            public static string ICS_CX_Check_Warranty_Find_top_troubleshooting_information_for_processors_graph =>
                GetTranslation("ICS_CX_Check_Warranty_Find_top_troubleshooting_information_for_processors_graph");

            public static string ICS_CX_Check_Warranty_Follow_the_steps_below_to_verify_and_request_warranty =>
                GetTranslation("ICS_CX_Check_Warranty_Follow_the_steps_below_to_verify_and_request_warranty");

            public static string ICS_CX_Check_Warranty_FPO_Number => GetTranslation("ICS_CX_Check_Warranty_FPO_Number");

            public static string ICS_CX_Check_Warranty_Frequently_Asked_Questions =>
                GetTranslation("ICS_CX_Check_Warranty_Frequently_Asked_Questions");

            public static string ICS_CX_Check_Warranty_Need_help_locating_or_identifying_the_markings_on_your_Int =>
                GetTranslation("ICS_CX_Check_Warranty_Need_help_locating_or_identifying_the_markings_on_your_Int");

            public static string ICS_CX_Check_Warranty_Note => GetTranslation("ICS_CX_Check_Warranty_Note");
            public static string ICS_CX_Check_Warranty_or_Serial_Number_on_box => GetTranslation("ICS_CX_Check_Warranty_or_Serial_Number_on_box");
            public static string ICS_CX_Check_Warranty_or_Serial_Number_on_drive => GetTranslation("ICS_CX_Check_Warranty_or_Serial_Number_on_drive");

            public static string ICS_CX_Check_Warranty_Please_provide_both_the_serial_number_and_stocking_ID_Part =>
                GetTranslation("ICS_CX_Check_Warranty_Please_provide_both_the_serial_number_and_stocking_ID_Part");

            public static string ICS_CX_Check_Warranty_Please_provide_the_ISN_or_the_serial_number_on_your_Memory =>
                GetTranslation("ICS_CX_Check_Warranty_Please_provide_the_ISN_or_the_serial_number_on_your_Memory");

            public static string ICS_CX_Check_Warranty_SA_or_AA => GetTranslation("ICS_CX_Check_Warranty_SA_or_AA");
            public static string ICS_CX_Check_Warranty_Serial_Number => GetTranslation("ICS_CX_Check_Warranty_Serial_Number");
            public static string ICS_CX_Check_Warranty_Stocking_ID_Part => GetTranslation("ICS_CX_Check_Warranty_Stocking_ID_Part");
            public static string ICS_CX_Check_Warranty_Product_ID => GetTranslation("ICS_CX_Check_Warranty_Product_ID");

            public static string ICS_CX_Check_Warranty_View_and_download_the_appropriate_warranty_for_your_Intel =>
                GetTranslation("ICS_CX_Check_Warranty_View_and_download_the_appropriate_warranty_for_your_Intel");

            public static string ICS_CX_Check_your_warranty_coverage => GetTranslation("ICS_CX_Check_your_warranty_coverage");
            public static string ICS_CX_Choose_from_a_list => GetTranslation("ICS_CX_Choose_from_a_list");

            public static string ICS_CX_Choose_your_product_type_below_and_enter_the_requested_information =>
                GetTranslation("ICS_CX_Choose_your_product_type_below_and_enter_the_requested_information");

            public static string ICS_CX_Choose_your_shipping_address_and_details => GetTranslation("ICS_CX_Choose_your_shipping_address_and_details");
            public static string ICS_CX_City => GetTranslation("ICS_CX_City");
            public static string ICS_CX_Closed => GetTranslation("ICS_CX_Closed");
            public static string ICS_CX_Confirmation => GetTranslation("ICS_CX_Confirmation");
            public static string ICS_CX_Confirmation_Text => GetTranslation("ICS_CX_Confirmation_Text");
            public static string ICS_CX_Contact_support => GetTranslation("ICS_CX_Contact_support");
            public static string ICS_CX_Country => GetTranslation("ICS_CX_Country");
            public static string ICS_CX_Contact_System_Manufacturer => GetTranslation("ICS_CX_Contact_System_Manufacturer");

            public static string ICS_CX_Customer_draft_has_not_been_submitted_to_Intel_for_action =>
                GetTranslation("ICS_CX_Customer_draft_has_not_been_submitted_to_Intel_for_action");

            public static string ICS_CX_Customer_Reference_Number => GetTranslation("ICS_CX_Customer_Reference_Number");
            public static string ICS_CX_Date_Shipped => GetTranslation("ICS_CX_Date_Shipped");
            public static string ICS_CX_Depot_Shipment => GetTranslation("ICS_CX_Depot_Shipment");
            public static string ICS_CX_Draft => GetTranslation("ICS_CX_Draft");
            public static string ICS_CX_Edit_Address => GetTranslation("ICS_CX_Edit_Address");
            public static string ICS_CX_Edit_product_details => GetTranslation("ICS_CX_Edit_product_details");
            public static string ICS_CX_Environment_Details => GetTranslation("ICS_CX_Environment_Details");
            public static string ICS_CX_Finally_give_us_some_details_about => GetTranslation("ICS_CX_Finally_give_us_some_details_about");

            public static string ICS_CX_Find_answers_to_your_membership_technical_support_and_warranty =>
                GetTranslation("ICS_CX_Find_answers_to_your_membership_technical_support_and_warranty");

            public static string ICS_CX_Fulfillment => GetTranslation("ICS_CX_Fulfillment");
            public static string ICS_CX_Fulfillment_Error_Message => GetTranslation("ICS_CX_Fulfillment_Error_Message");

            public static string ICS_CX_Help_me_find_my_Intel_processor_FPO_and_ATPO_numbers =>
                GetTranslation("ICS_CX_Help_me_find_my_Intel_processor_FPO_and_ATPO_numbers");

            public static string ICS_CX_Help_me_identify_my_Intel_board_or_kit => GetTranslation("ICS_CX_Help_me_identify_my_Intel_board_or_kit");
            public static string ICS_CX_Help_me_identify_my_Intel_Memory => GetTranslation("ICS_CX_Help_me_identify_my_Intel_Memory");
            public static string ICS_CX_Help_me_identify_my_Intel_product => GetTranslation("ICS_CX_Help_me_identify_my_Intel_product");
            public static string ICS_CX_Help_me_identify_my_Mini_PC => GetTranslation("ICS_CX_Help_me_identify_my_Mini_PC");

            public static string ICS_CX_Help_us_identify_your_product_by_answering_the_questions_below =>
                GetTranslation("ICS_CX_Help_us_identify_your_product_by_answering_the_questions_below");

            public static string ICS_CX_I_don_t_know_what_product_or_service_I_have_or_I_can_t_find_it =>
                GetTranslation("ICS_CX_I_don_t_know_what_product_or_service_I_have_or_I_can_t_find_it");

            public static string ICS_CX_Identify_by_part_number_stocking_ID_or_serial_number =>
                GetTranslation("ICS_CX_Identify_by_part_number_stocking_ID_or_serial_number");

            public static string ICS_CX_Intel_Support_Team => GetTranslation("ICS_CX_Intel_Support_Team");
            public static string ICS_CX_Memory_and_Storage => GetTranslation("ICS_CX_Memory_and_Storage");
            public static string ICS_CX_Mini_PCs => GetTranslation("ICS_CX_Mini_PCs");
            public static string ICS_CX_Multiple_matching_products_found => GetTranslation("ICS_CX_Multiple_matching_products_found");

            public static string ICS_CX_Need_help_locating_or_identifying_the_markings_on_your_Intel_products =>
                GetTranslation("ICS_CX_Need_help_locating_or_identifying_the_markings_on_your_Intel_products");

            public static string ICS_CX_New => GetTranslation("ICS_CX_New");
            public static string ICS_CX_New_Warranty_Return => GetTranslation("ICS_CX_New_Warranty_Return");
            public static string ICS_CX_Next_Steps => GetTranslation("ICS_CX_Next_Steps");
            public static string ICS_CX_Not_sure_what_to_choose_Learn_more_by_reading_our => GetTranslation("ICS_CX_Not_sure_what_to_choose_Learn_more_by_reading_our");
            public static string ICS_CX_of => GetTranslation("ICS_CX_of");

            /// <summary>
            /// As with every property here, the name and key are used exactly as written and must
            /// match the label key returned by the API for the lookup to succeed.
            /// </summary>
            public static string ICS_CX_Online_Warranty_and_Suline_Warranty_and_Support_for_Intel_Technology =>
                GetTranslation("ICS_CX_Online_Warranty_and_Suline_Warranty_and_Support_for_Intel_Technology");

            public static string ICS_CX_Open => GetTranslation("ICS_CX_Open");
            public static string ICS_CX_Other_Intel_Product => GetTranslation("ICS_CX_Other_Intel_Product");
            public static string ICS_CX_place_of_purchase_for_information_about_your_warranty_options => GetTranslation("ICS_CX_place_of_purchase_for_information_about_your_warranty_options");
            public static string ICS_CX_Please_Contact_Support => GetTranslation("ICS_CX_Please_Contact_Support");
            public static string ICS_CX_POP_Fulfillment => GetTranslation("ICS_CX_POP_Fulfillment");
            public static string ICS_CX_Postal_Code => GetTranslation("ICS_CX_Postal_Code");
            public static string ICS_CX_Processor => GetTranslation("ICS_CX_Processor");
            public static string ICS_CX_Processors_Read_More => GetTranslation("ICS_CX_Processors_Read_More");
            public static string ICS_CX_Product_cannot_be_returned_via_web => GetTranslation("ICS_CX_Product_cannot_be_returned_via_web");
            public static string ICS_CX_ProductDetails => GetTranslation("ICS_CX_ProductDetails");
            public static string ICS_CX_Regards => GetTranslation("ICS_CX_Regards");
            public static string ICS_CX_remaining_lowercase => GetTranslation("ICS_CX_remaining_lowercase");
            public static string ICS_CX_Request => GetTranslation("ICS_CX_Request");
            public static string ICS_CX_Request_is_closed => GetTranslation("ICS_CX_Request_is_closed");

            public static string ICS_CX_Request_is_new_and_has_not_be_viewed_by_Intel_Support =>
                GetTranslation("ICS_CX_Request_is_new_and_has_not_be_viewed_by_Intel_Support");

            public static string ICS_CX_Request_is_open_and_is_being_worked_by_Intel_Support =>
                GetTranslation("ICS_CX_Request_is_open_and_is_being_worked_by_Intel_Support");

            public static string ICS_CX_Review_the_top_questions_and_answers_from_Intel_support =>
                GetTranslation("ICS_CX_Review_the_top_questions_and_answers_from_Intel_support");

            public static string ICS_CX_Search_for_a_product_or_service_by_name => GetTranslation("ICS_CX_Search_for_a_product_or_service_by_name");
            public static string ICS_CX_Select_your_product => GetTranslation("ICS_CX_Select_your_product");
            public static string ICS_CX_Self_recycling_replacement_SRR => GetTranslation("ICS_CX_Self_recycling_replacement_SRR");
            public static string ICS_CX_Self_Recycling_Return_Error_Message => GetTranslation("ICS_CX_Self_Recycling_Return_Error_Message");
            public static string ICS_CX_Shipped_by => GetTranslation("ICS_CX_Shipped_by");
            public static string ICS_CX_Shipping_Address_Text => GetTranslation("ICS_CX_Shipping_Address_Text");
            public static string ICS_CX_Shipping_Information => GetTranslation("ICS_CX_Shipping_Information");
            public static string ICS_CX_SRR_Description => GetTranslation("ICS_CX_SRR_Description");
            public static string ICS_CX_Standard_warranty_replacement_SWR => GetTranslation("ICS_CX_Standard_warranty_replacement_SWR");
            public static string ICS_CX_Standard_Warranty_Return_Error_Message => GetTranslation("ICS_CX_Standard_Warranty_Return_Error_Message");
            public static string ICS_CX_State_or_Province => GetTranslation("ICS_CX_State_or_Province");
            public static string ICS_CX_Step_1_I_Don_t_Know_Sub_Text => GetTranslation("ICS_CX_Step_1_I_Don_t_Know_Sub_Text");
            public static string ICS_CX_Submit_products_for_warranty_replacement => GetTranslation("ICS_CX_Submit_products_for_warranty_replacement");
            public static string ICS_CX_Support_request_confirmation_sub_title => GetTranslation("ICS_CX_Support_request_confirmation_sub_title");
            public static string ICS_CX_Support_request_confirmation_title => GetTranslation("ICS_CX_Support_request_confirmation_title");
            public static string ICS_CX_SupportApp_Downtime_Message => GetTranslation("ICS_CX_SupportApp_Downtime_Message");
            public static string ICS_CX_SWR_Description => GetTranslation("ICS_CX_SWR_Description");
            public static string ICS_CX_Tax_and_Customs_Information => GetTranslation("ICS_CX_Tax_and_Customs_Information");
            public static string ICS_CX_Tell_us_about_your_issue_or_question => GetTranslation("ICS_CX_Tell_us_about_your_issue_or_question");

            public static string ICS_CX_Thank_you_Your_request_has_been_submitted =>
                GetTranslation("ICS_CX_Thank_you_Your_request_has_been_submitted");

            public static string ICS_CX_to_process_warranty_requests_for_High_Performance_Compute_Block_server =>
                GetTranslation("ICS_CX_to_process_warranty_requests_for_High_Performance_Compute_Block_server");

            public static string ICS_CX_Tell_us_what_products_you_would_like_to_return => GetTranslation("ICS_CX_Tell_us_what_products_you_would_like_to_return");
            public static string ICS_CX_Tracking => GetTranslation("ICS_CX_Tracking");
            public static string ICS_CX_Tray_Processor_Message1 => GetTranslation("ICS_CX_Tray_Processor_Message1");
            public static string ICS_CX_Tray_Processor_Message2 => GetTranslation("ICS_CX_Tray_Processor_Message2");
            public static string ICS_CX_Tray_Processor_Message3 => GetTranslation("ICS_CX_Tray_Processor_Message3");
            public static string ICS_CX_Tray_Processor_Message4 => GetTranslation("ICS_CX_Tray_Processor_Message4");
            public static string ICS_CX_Tray_Processor_Message5 => GetTranslation("ICS_CX_Tray_Processor_Message5");
            public static string ICS_CX_Troubleshooting_Details => GetTranslation("ICS_CX_Troubleshooting_Details");
            public static string ICS_CX_Troubleshooting_Tips => GetTranslation("ICS_CX_Troubleshooting_Tips");

            public static string ICS_CX_Verify_the_information_you_entered_and_try_your_search_again =>
                GetTranslation("ICS_CX_Verify_the_information_you_entered_and_try_your_search_again");

            public static string ICS_CX_Verify_your_coverage_and_request_warranty_support => GetTranslation("ICS_CX_Verify_your_coverage_and_request_warranty_support");
            public static string ICS_CX_Warranty_Coverage_Processor_Text => GetTranslation("ICS_CX_Warranty_Coverage_Processor_Text");
            public static string ICS_CX_Warranty_date_shown_is_based_on_FPO_only => GetTranslation("ICS_CX_Warranty_date_shown_is_based_on_FPO_only");
            public static string ICS_CX_Warranty_Entitlement => GetTranslation("ICS_CX_Warranty_Entitlement");
            public static string ICS_CX_Warranty_FAQs => GetTranslation("ICS_CX_Warranty_FAQs");
            public static string ICS_CX_Warranty_How_To_Guide => GetTranslation("ICS_CX_Warranty_How_To_Guide");
            public static string ICS_CX_Warranty_returns => GetTranslation("ICS_CX_Warranty_returns");
            public static string ICS_CX_Warranty_Support_Title => GetTranslation("ICS_CX_Warranty_Support_Title");
            public static string ICS_CX_Warranty_Terms_and_Conditions => GetTranslation("ICS_CX_Warranty_Terms_and_Conditions");
            public static string ICS_CX_WarrantyType => GetTranslation("ICS_CX_WarrantyType");

            public static string ICS_CX_Watch_this_video_to_learn_about_the_warranty_options_available_from_Intel =>
                GetTranslation("ICS_CX_Watch_this_video_to_learn_about_the_warranty_options_available_from_Intel");

            public static string ICS_CX_What_product_or_service_do_you_need_support_for => GetTranslation("ICS_CX_What_product_or_service_do_you_need_support_for");

            public static string ICS_CX_What_steps_have_you_taken_to_troubleshoot_this_issue =>
                GetTranslation("ICS_CX_What_steps_have_you_taken_to_troubleshoot_this_issue");

            public static string ICS_CX_What_type_of_warranty_return_would_you_like_to_create =>
                GetTranslation("ICS_CX_What_type_of_warranty_return_would_you_like_to_create");

            public static string ICS_CX_Your_product_could_not_be_located => GetTranslation("ICS_CX_Your_product_could_not_be_located");
            /// <summary>
            /// A label that the API does not return for the current language yields "Missing
            /// translation" from this property and triggers a user error report on each read.
            /// </summary>
            public static string ICS_CX_Your_Support_request_number_is => GetTranslation("ICS_CX_Your_Support_request_number_is");
        }
    }
}

/*
 * Keeps a per-language SQLite product database on the device in step with a remote OData service.
 * DatabaseNotUpToDate fetches only the remote checksum and compares it with the hash stored in
 * SettingsController for the current language. UpdateDatabaseIfOutOfDate calls UpdateDatabase when
 * the two differ. UpdateDatabase downloads the full JSON record, decodes its base64 data_bin,
 * writes it to ArkDatabase/<lang>/ark.sqlite, stores the new checksum and time, refreshes the
 * SQLite connection and announces the result through MessagingCenter. The static DatabaseUpdating
 * flag is raised while an update or delete runs.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using PrideRia.Core.Helpers;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Net.Http;

namespace PrideRia.Core.Controllers
{
    public class ODataController
    {
        #region Constants

        private const string ANALYTICS_NAME = "odata";

        #endregion
        #region Properties

        /// <summary>
        /// Builds a new dictionary on every get. Subscribers must listen for exactly these strings,
        /// because UpdateDatabase sends them as MessagingCenter message names.
        /// </summary>
        public static Dictionary<MessageKeys, string> MessagesDictionary
        {
            get
            {
                var dictionary = new Dictionary<MessageKeys, string>();
                dictionary.Add(MessageKeys.DatabaseDoneUpdating, "DatabaseDoneUpdating");
                dictionary.Add(MessageKeys.DatabaseUpdateFailed, "DatabaseUpdateFailed");
                return dictionary;
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance. UpdateDatabase resets it on both its success
        /// and failure paths.
        /// </summary>
        public static bool DatabaseUpdating { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true when the remote checksum differs from the stored hash for the current
        /// language. For example, a stored "abc" and a remote "abd" give true. A stored hash that
        /// was never set also differs from any returned checksum.
        /// </summary>
        public static async Task<bool> DatabaseNotUpToDate()
        {
            try
            {
                // Only the checksum is fetched here, so this check stays small compared with
                // downloading the database.
                string dbHash = await ODataController.GetOdataDatabaseHash();

                //check hash
                switch (SettingsController.GetSupportedLanguageCode(null))
                {
                    case "en":
                        return !string.Equals(SettingsController.DeviceDataBaseHashEn, dbHash);
                    case "es":
                        return !string.Equals(SettingsController.DeviceDataBaseHashEs, dbHash);
                    case "zh-cn":
                        return !string.Equals(SettingsController.DeviceDataBaseHashZhCn, dbHash);
                    case "zh-tw":
                        return !string.Equals(SettingsController.DeviceDataBaseHashZhTw, dbHash);
                    case "de":
                        return !string.Equals(SettingsController.DeviceDataBaseHashDe, dbHash);
                    case "fr":
                        return !string.Equals(SettingsController.DeviceDataBaseHashFr, dbHash);
                    case "it":
                        return !string.Equals(SettingsController.DeviceDataBaseHashIt, dbHash);
                    case "ja":
                        return !string.Equals(SettingsController.DeviceDataBaseHashJa, dbHash);
                    case "ko":
                        return !string.Equals(SettingsController.DeviceDataBaseHashKo, dbHash);
                    case "pt":
                        return !string.Equals(SettingsController.DeviceDataBaseHashPtBr, dbHash);
                    case "ru":
                        return !string.Equals(SettingsController.DeviceDataBaseHashRu, dbHash);
                    // Languages not listed above are compared against the English hash, matching
                    // the English fallback used when saving.
                    default:
                        return !string.Equals(SettingsController.DeviceDataBaseHashEn, dbHash);
                }

            }
            catch (Exception ex)
            {
                // Any failure, whether network, JSON or a missing "d" field, ends up here.
                HelperMethods.ReportSilentError("DatabaseNotUpToDate:Failed to determine if db is current", ex);
                //failed to retreive hash...go ahead andd fail over and attempt to download the database
                return true;
            }
        }

        /// <summary>
        /// This method will update the sqlite database on disk if the hash of the on disk and odata sqlite
        /// databases don't match.
        /// </summary>
        /// <returns></returns>
        public static async Task UpdateDatabaseIfOutOfDate()
        {
            //Check to see if we need to download from odata...compare hashes
            if (await ODataController.DatabaseNotUpToDate())
            {
                // UpdateDatabase is an instance method only because MessagingCenter needs a sender
                // object.
                var controller = new ODataController();
                await controller.UpdateDatabase();
            }

            // Set whether or not an update ran or succeeded, because UpdateDatabase reports
            // failure through its return value and this method ignores it.
            SettingsController.LastDataRefresh = DateTime.UtcNow;
        }

        /// <summary>
        /// This method Updates the sqlite database on disk.
        /// * Downloads encoded database from Odata
        /// * Decodes database
        /// * Writes database with decoded data at the correct file-system location.
        /// * Upon completion, saves the new database hash in the SettingsController.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> UpdateDatabase()
        {
            try
            {
                // Raised first, so other code can see that the database is being replaced.
                DatabaseUpdating = true;

                //create database folder
                var databaseFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("ArkDatabase", CreationCollisionOption.OpenIfExists);

                // Download encoded database from Odata
                string odataResponse = await ODataController.GetOdataDatabase();
                // The response is expected to hold an object "d" with "language", "data_bin" and
                // "checksum" fields. A missing field throws here or below and ends in the catch.
                var json = JObject.Parse(odataResponse);
                // The service reports Portuguese as "pt-br", but folders and hash keys use "pt",
                // so the value is mapped back.
                string lang = (string)json.GetValue("d")["language"] == "pt-br" ? "pt": (string)json.GetValue("d")["language"];
                // Base64 text of the whole SQLite file.
                string dataBin = (string)json.GetValue("d")["data_bin"];

                // decoded before the file is replaced, so a payload that fails to decode keeps the old database
                byte[] decodedDbBytes = ODataController.DecodeBase64(dataBin);
                // Opens or creates the language subfolder, replaces any existing ark.sqlite with
                // an empty file, and opens it for writing.
                using (Stream downloadedDbStream = await (await (await databaseFolder.CreateFolderAsync(lang, CreationCollisionOption.OpenIfExists)).CreateFileAsync("ark.sqlite", CreationCollisionOption.ReplaceExisting)).OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {
                    // The using block disposes the stream before RefreshConnection reopens the
                    // database.
                    downloadedDbStream.Write(decodedDbBytes, 0, decodedDbBytes.Length);
                }

                //save new hash 
                string hash = (string)json.GetValue("d")["checksum"];
                // The hash is saved under the language the server reported, not the device
                // setting, so DatabaseNotUpToDate compares against the same key on the next check.
                switch (lang)
                {
                    case "en":
                        SettingsController.DeviceDataBaseHashEn = hash;
                        SettingsController.DatabaseLastUpdatedEn = DateTime.UtcNow;
                        break;
                    case "es":
                        SettingsController.DeviceDataBaseHashEs = hash;
                        SettingsController.DatabaseLastUpdatedEs = DateTime.UtcNow;
                        break;
                    case "zh-cn":
                        SettingsController.DeviceDataBaseHashZhCn = hash;
                        SettingsController.DatabaseLastUpdatedZhCn = DateTime.UtcNow;
                        break;
                    case "zh-tw":
                        SettingsController.DeviceDataBaseHashZhTw = hash;
                        SettingsController.DatabaseLastUpdatedZhTw = DateTime.UtcNow;
                        break;
                    case "de":
                        SettingsController.DeviceDataBaseHashDe = hash;
                        SettingsController.DatabaseLastUpdatedDe = DateTime.UtcNow;
                        break;
                    case "fr":
                        SettingsController.DeviceDataBaseHashFr = hash;
                        SettingsController.DatabaseLastUpdatedFr = DateTime.UtcNow;
                        break;
                    case "it":
                        SettingsController.DeviceDataBaseHashIt = hash;
                        SettingsController.DatabaseLastUpdatedIt = DateTime.UtcNow;
                        break;
                    case "ja":
                        SettingsController.DeviceDataBaseHashJa = hash;
                        SettingsController.DatabaseLastUpdatedJa = DateTime.UtcNow;
                        break;
                    case "ko":
                        SettingsController.DeviceDataBaseHashKo = hash;
                        SettingsController.DatabaseLastUpdatedKo = DateTime.UtcNow;
                        break;
                    case "pt":
                        SettingsController.DeviceDataBaseHashPtBr = hash;
                        SettingsController.DatabaseLastUpdatedPtBr = DateTime.UtcNow;
                        break;
                    case "ru":
                        SettingsController.DeviceDataBaseHashRu = hash;
                        SettingsController.DatabaseLastUpdatedRu = DateTime.UtcNow;
                        break;
                    // Unlisted languages store their hash and time in the English slots.
                    default:
                        SettingsController.DeviceDataBaseHashEn = hash;
                        SettingsController.DatabaseLastUpdatedEn = DateTime.UtcNow;
                        break;
                }

                //reload database connection
                SqliteController.RefreshConnection();
                // Written here as well as in UpdateDatabaseIfOutOfDate, because UpdateDatabase can
                // be called directly.
                SettingsController.LastDataRefresh = DateTime.UtcNow;
                DatabaseUpdating = false;

                // Sent only after the file, hash and connection are all in place.
                MessagingCenter.Send<ODataController>(this, MessagesDictionary[MessageKeys.DatabaseDoneUpdating]);

                return true;
            }
            catch (Exception ex)
            {
                HelperMethods.ReportSilentError("UpdateDate: Failed to update database", ex);
                // The connection is reopened on failure too, so later queries get a fresh
                // connection whatever state the file was left in.
                SqliteController.RefreshConnection();
                DatabaseUpdating = false;

                // A failure is reported to subscribers rather than thrown. Callers see it through
                // the false return value and this message.
                MessagingCenter.Send<ODataController>(this, MessagesDictionary[MessageKeys.DatabaseUpdateFailed]);

                return false;
            }
        }
        /// <summary>
        /// Removes the whole ArkDatabase folder, including every language's ark.sqlite. Stored
        /// hashes are left unchanged.
        /// </summary>
        public async Task<bool> DeleteDatabase()
        {
            //check the udpating token
            DatabaseUpdating = true;

            //create database folder
            var databaseFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("ArkDatabase", CreationCollisionOption.OpenIfExists);

            // The folder is created first if needed, so the delete always has a target.
            await databaseFolder.DeleteAsync();

            DatabaseUpdating = false;

            return true;
        }

        /// <summary>
        /// Decodes long strings in chunks of 16384 characters. Since 16384 is a multiple of 4, each
        /// chunk holds whole base64 groups and decodes on its own, and padding can only appear in
        /// the final chunk.
        /// </summary>
        private static byte[] DecodeBase64(string base64)
        {
            var base64Len = base64.Length;
            // Upper estimate of the decoded size. For a 40000-character string it is 30000 bytes.
            var retVal = new byte[(base64Len / 4) * 3];

            //if the base64 string is small, just decode it
            if (base64Len < 16384)
            {
                // In this branch the estimate above is discarded and replaced by the decoder's own
                // array.
                retVal = Convert.FromBase64String(base64);
            }
            else
            {
                //Decode the Base64 for the full string to get the Databse byte []...therefore i need to breakup the decode into multiple calls on 16k size chunks
                var index = 0;
                var position = 0;
                while (position < base64Len)
                {
                    try
                    {
                        // For 40000 characters the chunks are 16384, 16384 and 7232. They decode
                        // to 12288, 12288 and 5424 bytes, 30000 bytes in total, or 29998 if the
                        // input ends in "==".
                        var workChunk = ((position + 16384) > base64Len) ? base64Len - position : 16384;
                        var dbBatch = Convert.FromBase64String(base64.Substring(position, workChunk));
                        // index tracks where the next decoded batch goes in the output.
                        Array.Copy(dbBatch, 0, retVal, index, dbBatch.Length);
                        index += dbBatch.Length;
                        position += workChunk;
                    }
                    catch (Exception ex)
                    {
                        HelperMethods.ReportSilentError("DecodeBase64:Failed", ex);
                        throw;
                    }
                }
                // the padding of the last chunk decodes to fewer bytes than the estimate
                Array.Resize(ref retVal, index);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the raw JSON text of the full database record for the current language.
        /// </summary>
        private static async Task<string> GetOdataDatabase()
        {
            var uri = ODataController.GetOdataDatabaseUrl();

            var start = DateTime.UtcNow;
            var retVal = await ODataController.DownloadString(uri);
            // The logged duration covers only the download, in milliseconds, truncated to int.
            DependencyService.Get<IAnalytics>().LogTiming("api", (int)(DateTime.UtcNow - start).TotalMilliseconds,
                ODataController.ANALYTICS_NAME, "public_mobile_data database");

            return retVal;
        }

        /// <summary>
        /// Returns the "checksum" field of the "d" object. A missing field gives null.
        /// </summary>
        private static async Task<string> GetOdataDatabaseHash()
        {
            var uri = ODataController.GetOdataDatabaseHashUrl();

            var start = DateTime.UtcNow;
            var json = await ODataController.DownloadString(uri);

            DependencyService.Get<IAnalytics>().LogTiming("api", (int)(DateTime.UtcNow - start).TotalMilliseconds, ODataController.ANALYTICS_NAME, "public_mobile_data checksum");

            // The checksum URL adds $select=checksum, so the response carries only this field.
            return (string)JObject.Parse(json).GetValue("d")["checksum"];
        }

        /// <summary>
        /// The URL is passed through SettingsController.ApplyServerUrl before the request. The
        /// debug log shows the URL as it was before that call.
        /// </summary>
        private static async Task<string> DownloadString(string url)
        {
            HelperMethods.DebugLog($"REQUEST: {url}");

            // GetStringAsync throws when the response status is not a success, which the callers'
            // catch blocks handle.
            return await new HttpClient().GetStringAsync(SettingsController.ApplyServerUrl(url));
        }

        /// <summary>
        /// Builds the full-record URL for the current language. The tick count appended last makes
        /// each request URL differ from the one before.
        /// </summary>
        private static string GetOdataDatabaseUrl()
        {
            string retVal;
            var lang = SettingsController.GetSupportedLanguageCode(null);

            //the rest api doesn't adhere to standard lang codes, it expects pt-br for pt
            if (lang == "pt")
            {
                // Same URL shape as the else branch, with the language fixed to "pt-br".
                retVal = string.Format("https://products-data.example/API/v1_0/Products/public_mobile_data('pt-br')?api_key={0}&$format=json&{1}", "YOUR_API_KEY", DateTime.UtcNow.Ticks);
            }
            else
            {
                retVal = string.Format("https://products-data.example/API/v1_0/Products/public_mobile_data('{0}')?api_key={1}&$format=json&{2}", lang, "YOUR_API_KEY", DateTime.UtcNow.Ticks);
            }

            return retVal;
        }

        /// <summary>
        /// Same address as GetOdataDatabaseUrl with the same "pt" to "pt-br" mapping, plus
        /// $select=checksum.
        /// </summary>
        private static string GetOdataDatabaseHashUrl()
        {
            var lang = SettingsController.GetSupportedLanguageCode(null);
            if (lang == "pt")
            {
                lang = "pt-br";
            }

            // The tick count makes each request URL differ from the previous one.
            return string.Format("https://products-data.example/API/v1_0/Products/public_mobile_data('{0}')?api_key={1}&$format=json&$select=checksum&{2}", lang, "YOUR_API_KEY", DateTime.UtcNow.Ticks);
        }

        #endregion
    }
}

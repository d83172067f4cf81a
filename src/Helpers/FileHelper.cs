/*
 * Stores and finds files under the app's local storage through PCLStorage, in three trees:
 * attachments nested by case and comment, cached translations per language, and flat JSON files,
 * plus a check for a per-language SQLite database. The save methods create missing folders with
 * OpenIfExists and replace the target file with ReplaceExisting, so saving the same name again
 * overwrites earlier content. Most lookups walk the tree one level at a time, checking existence
 * before each GetFolderAsync, and return null or false at the first missing level. No instance
 * state is kept, and every call starts again from FileSystem.Current.LocalStorage.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using PrideRia.Core.Controllers;
using PCLStorage;

namespace PrideRia.Core.Helpers
{
    public class FileHelper
    {
        /// <summary>
        /// Chunk size for the attachment write loop, which writes the content in slices of at most
        /// this many bytes.
        /// </summary>
        const int WRITE_BUFFER_SIZE = 4096;

        /// <summary>
        /// Folder names directly under local storage; attachments end up at
        /// Attachments/caseNumber/commentId/filename.
        /// </summary>
        const string ATTACHMENTS_FOLDER = "Attachments";
        const string JSON_FOLDER = "JSON";
        const string TRANSLATIONS_FOLDER = "Translations";
        /// <summary>
        /// Each language gets its own folder under Translations holding one file with this name.
        /// </summary>
        const string TRANSLATIONS_FILE = "CachedTranslations.json";

        /// <summary>
        /// Saves attachment with filename and byte content. Returns path
        /// of the saved file.
        /// </summary>
        /// <returns>The attachment.</returns>
        /// <param name="caseNumber">Case number used as folder name</param>
        /// <param name="commentId">Comment identifier used as a subfolder</param>
        /// <param name="filename">Filename.</param>
        /// <param name="content">Content.</param>
        public async Task<string> SaveCaseAttachment(
            string caseNumber,
            string commentId,
            string filename,
            byte[] content
        )
        {
            // Each of the three names becomes a folder or file name, so each must be a single path
            // segment; this keeps the file exactly three levels below Attachments.
            if (!IsSinglePathSegment(caseNumber))
            {
                throw new ArgumentException("Invalid case number", "caseNumber");
            }

            if (!IsSinglePathSegment(commentId))
            {
                throw new ArgumentException("Invalid comment identifier", "commentId");
            }

            if (!IsSinglePathSegment(filename))
            {
                throw new ArgumentException("Invalid filename", "filename");
            }

            IFolder folder = await FileSystem.Current.LocalStorage.CreateFolderAsync(ATTACHMENTS_FOLDER, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
            IFolder caseFolder = await folder.CreateFolderAsync(caseNumber, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
            IFolder commentFolder = await caseFolder.CreateFolderAsync(commentId, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
            // ReplaceExisting means saving the same filename under the same case and comment
            // overwrites the earlier bytes.
            IFile file = await commentFolder.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
            
            using (Stream s = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite).ConfigureAwait(false))
            {
                // The first slice is the smaller of the content length and 4096. Empty content
                // gives 0, so the loop never runs and an empty file is left.
                int writeSize = content.Length < WRITE_BUFFER_SIZE ? content.Length : WRITE_BUFFER_SIZE;
                int i = 0;

                while (writeSize > 0)
                {
                    await s.WriteAsync(content, i, writeSize).ConfigureAwait(false);

                    i += writeSize;

                    // For 10000 bytes: write 4096 at 0, then 4096 at 4096 because 8192 is not past
                    // 10000, then 1808 at 8192, then writeSize becomes 0 and the loop ends. For
                    // exactly 8192 bytes the second check gives 0 and the loop ends after two full
                    // slices.
                    if (i + WRITE_BUFFER_SIZE > content.Length)
                    {
                        writeSize = content.Length - i;
                    }
                    else
                    {
                        writeSize = WRITE_BUFFER_SIZE;
                    }
                }
            }
            
            // Logs the full content length, not the size of the last slice.
            HelperMethods.DebugLog(string.Format("Wrote {0} bytes to {1}", content.Length, file.Path));

            return file.Path;
        }

        /// <summary>
        /// Queries for the existence of a filepath in /Attachments/$caseNumber/$commentId
        /// </summary>
        /// <returns>The attachment exists.</returns>
        /// <param name="caseNumber">Case number.</param>
        /// <param name="filename">Filename.</param>
        public async Task<string> CaseAttachmentExists(string caseNumber, string commentId, string filename)
        {
            // Invalid names give null here rather than an exception, so a caller cannot tell a bad
            // name from a missing file.
            if (!IsSinglePathSegment(caseNumber) || !IsSinglePathSegment(commentId) || !IsSinglePathSegment(filename))
            {
                return null;
            }

            IFolder localFolder = FileSystem.Current.LocalStorage;
            ExistenceCheckResult existence = await localFolder.CheckExistsAsync(ATTACHMENTS_FOLDER).ConfigureAwait(false);

            // Only FolderExists lets the walk continue, so a file with the folder's name also
            // counts as missing.
            if (existence != ExistenceCheckResult.FolderExists)
            {
                return null;
            }

            IFolder folder = await localFolder.GetFolderAsync(ATTACHMENTS_FOLDER).ConfigureAwait(false);
            existence = await folder.CheckExistsAsync(caseNumber).ConfigureAwait(false);

            if (existence != ExistenceCheckResult.FolderExists)
            {
                return null;
            }

            IFolder caseFolder = await folder.GetFolderAsync(caseNumber).ConfigureAwait(false);
            existence = await caseFolder.CheckExistsAsync(commentId).ConfigureAwait(false);

            if (existence != ExistenceCheckResult.FolderExists)
            {
                return null;
            }

            IFolder commentFolder = await caseFolder.GetFolderAsync(commentId).ConfigureAwait(false);
            existence = await commentFolder.CheckExistsAsync(filename).ConfigureAwait(false);

            // Builds the path from the comment folder, matching the layout that SaveCaseAttachment
            // writes to; any result other than FileExists gives null.
            return existence != ExistenceCheckResult.FileExists ? null : Path.Combine(commentFolder.Path, filename);
        }

        /// <summary>
        /// True only for non-empty names without '/' or '\' that are not "." or "..". For example
        /// "a.pdf" and "..." pass, while "x/a.pdf" and ".." fail.
        /// </summary>
        private static bool IsSinglePathSegment(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name != "."
                && name != ".."
                && name.IndexOfAny(new[] { '/', '\\' }) < 0;
        }

        /// <summary>
        /// Walks Translations, then the language folder, then the cached file, returning false at
        /// the first missing level. The language is not checked as a single path segment.
        /// </summary>
        public async Task<bool> CachedTranslationsExists(string language)
        {
            IFolder localFolder = FileSystem.Current.LocalStorage;
            ExistenceCheckResult existence = await localFolder.CheckExistsAsync(TRANSLATIONS_FOLDER).ConfigureAwait(false);

            if (existence != ExistenceCheckResult.FolderExists)
            {
                return false;
            }

            IFolder folder = await localFolder.GetFolderAsync(TRANSLATIONS_FOLDER).ConfigureAwait(false);
            existence = await folder.CheckExistsAsync(language).ConfigureAwait(false);

            if (existence != ExistenceCheckResult.FolderExists)
            {
                return false;
            }

            IFolder languageFolder = await folder.GetFolderAsync(language).ConfigureAwait(false);

            existence = await languageFolder.CheckExistsAsync(TRANSLATIONS_FILE).ConfigureAwait(false);
            return existence == ExistenceCheckResult.FileExists;
        }

        /// <summary>
        /// Any failure while creating the folders or writing is passed to ReportSilentError and
        /// swallowed, so the caller cannot tell a failed save from a successful one.
        /// </summary>
        public async Task SaveTranslations(string language, string content)
        {
            try
            {
                IFolder topFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync(TRANSLATIONS_FOLDER, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
                IFolder folder = await topFolder.CreateFolderAsync(language, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
                IFile file = await folder.CreateFileAsync(TRANSLATIONS_FILE, CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
                await file.WriteAllTextAsync(content).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("SaveTranslations:Failed to write translations for " + language, e);
            }
        }

        /// <summary>
        /// Only the file's existence is checked. The two GetFolderAsync calls are not guarded and
        /// sit outside the try, so whatever they do on a missing folder reaches the caller.
        /// </summary>
        public async Task<string> GetCachedTranslations(string language)
        {
            IFolder localFolder = FileSystem.Current.LocalStorage;
            IFolder folder = await localFolder.GetFolderAsync(TRANSLATIONS_FOLDER).ConfigureAwait(false);
            IFolder languageFolder = await folder.GetFolderAsync(language).ConfigureAwait(false);
            ExistenceCheckResult existence = await languageFolder.CheckExistsAsync(TRANSLATIONS_FILE).ConfigureAwait(false);

            if (existence != ExistenceCheckResult.FileExists)
            {
                return null;
            }

            try
            {
                IFile file = await languageFolder.GetFileAsync(TRANSLATIONS_FILE).ConfigureAwait(false);
                return await file.ReadAllTextAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // A read failure is reported as a user error and mapped to null, the same result
                // as a missing file.
                HelperMethods.ReportUserError("ReadJson:Failed to read cached translations for language " + language, e);
                return null;
            }
        }

        /// <summary>
        /// Files sit flat in the JSON folder under the given name, which is not validated. Errors
        /// are reported silently and not rethrown.
        /// </summary>
        public async Task SaveJson(string filename, string content)
        {
            try
            {
                IFolder folder = await FileSystem.Current.LocalStorage.CreateFolderAsync(JSON_FOLDER, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
                IFile file = await folder.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
                await file.WriteAllTextAsync(content).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("SaveJson:Failed to write " + filename, e);
            }
        }

        /// <summary>
        /// Returns null when the JSON folder or the file is missing, or when the read fails.
        /// Callers therefore see all three cases alike.
        /// </summary>
        public async Task<string> ReadJson(string filename)
        {
            IFolder localFolder = FileSystem.Current.LocalStorage;
            if (await localFolder.CheckExistsAsync(JSON_FOLDER).ConfigureAwait(false) != ExistenceCheckResult.FolderExists)
            {
                return null;
            }

            IFolder folder = await localFolder.GetFolderAsync(JSON_FOLDER).ConfigureAwait(false);
            ExistenceCheckResult existence = await folder.CheckExistsAsync(filename).ConfigureAwait(false);

            if (existence != ExistenceCheckResult.FileExists)
            {
                return null;
            }

            try
            {
                IFile file = await folder.GetFileAsync(filename).ConfigureAwait(false);
                return await file.ReadAllTextAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HelperMethods.ReportUserError("ReadJson:Failed to read " + filename, e);
                return null;
            }
        }

        /// <summary>
        /// Looks for ark.sqlite under ArkDatabase, first in the folder for the current language
        /// code, then in "en", then in "default", and stops at the first one found.
        /// </summary>
        public async Task<bool> DoesDatabaseFileExist()
        {
            string currentLanguage = SettingsController.CurrentLanguageCode;
            ExistenceCheckResult existence = ExistenceCheckResult.NotFound;
            IFolder folder = PCLStorage.FileSystem.Current.LocalStorage;

            IFolder databaseFolder;

            // The checks in this method compare with NotFound rather than FolderExists or
            // FileExists, so any other result counts as present.
            if (await folder.CheckExistsAsync("ArkDatabase").ConfigureAwait(false) == ExistenceCheckResult.NotFound)
            {
                return false;
            }

            databaseFolder = await folder.GetFolderAsync("ArkDatabase").ConfigureAwait(false);

            IFolder langFolder;

            if (await databaseFolder.CheckExistsAsync(currentLanguage).ConfigureAwait(false) != ExistenceCheckResult.NotFound)
            {
                langFolder = await databaseFolder.GetFolderAsync(currentLanguage).ConfigureAwait(false);
                existence = await langFolder.CheckExistsAsync("ark.sqlite").ConfigureAwait(false);
            }

            // The fallback runs only while nothing has been found. For example, if the language is
            // "de" and only en/ark.sqlite exists, the first block leaves NotFound, this block
            // finds the file, and the "default" check is skipped.
            if (existence == ExistenceCheckResult.NotFound
                && await databaseFolder.CheckExistsAsync("en").ConfigureAwait(false) != ExistenceCheckResult.NotFound)
            {
                langFolder = await databaseFolder.GetFolderAsync("en").ConfigureAwait(false);
                existence = await langFolder.CheckExistsAsync("ark.sqlite").ConfigureAwait(false);
            }

            if (existence == ExistenceCheckResult.NotFound
                && await databaseFolder.CheckExistsAsync("default").ConfigureAwait(false) != ExistenceCheckResult.NotFound)
            {
                langFolder = await databaseFolder.GetFolderAsync("default").ConfigureAwait(false);
                existence = await langFolder.CheckExistsAsync("ark.sqlite").ConfigureAwait(false);
            }
            
            // True when any of the three candidate folders held an entry named ark.sqlite.
            return existence != ExistenceCheckResult.NotFound;
        }
    }
}

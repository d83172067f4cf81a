/*
 * Lets the user pick one file for a support request and returns the result in an
 * AttachmentWrapper. InitializeFileAttachment answers whether the media picker started and can
 * pick, and answers false, with a silent error report, when it throws. AttachFile reads the whole
 * picked file into memory and rejects it above SalesforceApiController.MaxFileUploadSize. Any
 * exception goes to HelperMethods.ReportUserError and yields the FailedToAddAttachment message.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using PrideRia.Core.Controllers;
using PrideRia.Core.Models;

namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// Picks a file on the device (through the media picker) to attach to a support request.
    /// </summary>
    public static class AttachmentHelpers
    {
        /// <summary>
        /// Whether files can be picked on this device.
        /// </summary>
        public static async Task<bool> InitializeFileAttachment()
        {
            try
            {
                // The && skips reading IsPickPhotoSupported when Initialize returns false.
                return await CrossMedia.Current.Initialize() && CrossMedia.Current.IsPickPhotoSupported;
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("AttachmentHelpers:Failed to initialize the media picker", e);
                return false;
            }
        }

        /// <summary>
        /// Lets the user pick a file and reads it. A cancelled pick is no success and no error.
        /// </summary>
        public static async Task<AttachmentWrapper> AttachFile()
        {
            var wrapper = new AttachmentWrapper();
            try
            {
                // The using block disposes the picked file on every return path, the early ones
                // included.
                using (var file = await CrossMedia.Current.PickPhotoAsync())
                {
                    if (file == null)
                    {
                        return wrapper;
                    }

                    byte[] buffer;
                    using (var stream = file.GetStream())
                    using (var memory = new MemoryStream())
                    {
                        // The size check needs the full byte count, so the whole stream is copied
                        // out before it is closed.
                        await stream.CopyToAsync(memory);
                        buffer = memory.ToArray();
                    }

                    // A file exactly at the limit passes; one byte more sets the message and
                    // leaves Success false.
                    if (buffer.Length > SalesforceApiController.MaxFileUploadSize)
                    {
                        wrapper.ErrorMessage = Resources.Global.MaxAttachmentSize;
                        return wrapper;
                    }

                    // For a path ending in "photo.jpg", FileTitle is "photo" and FileType is
                    // "jpg", so Attachment.FileName gives back "photo.jpg".
                    wrapper.Attachment = new Attachment
                    {
                        Buffer = buffer,
                        FileTitle = Path.GetFileNameWithoutExtension(file.Path),
                        FileType = Path.GetExtension(file.Path).TrimStart('.')
                    };
                    wrapper.Success = true;
                }
            }
            catch (Exception e)
            {
                HelperMethods.ReportUserError("AttachmentHelpers:Failed to attach a file", e);
                wrapper.ErrorMessage = Resources.Global.FailedToAddAttachment;
            }

            return wrapper;
        }
    }

    public class AttachmentWrapper
    {
        public bool Success { get; set; }
        public Attachment Attachment { get; set; }
        public string ErrorMessage { get; set; }
    }
}

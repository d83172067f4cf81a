// Stand-in for Xam.Plugin.Media (namespaces Plugin.Media and Plugin.Media.Abstractions): picking a photo gives
// the file that the person at the stand-in phone names. The host (or a test) sets CrossMedia.PickFile.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> PickPhotoAsync();
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new NamedFileMedia();

        /// <summary>
        /// Asks the person at the stand-in phone for a file path; null or empty means they cancelled.
        /// </summary>
        public static Func<Task<string>> PickFile { get; set; }
    }

    internal class NamedFileMedia : IMedia
    {
        public bool IsPickPhotoSupported
        {
            get { return CrossMedia.PickFile != null; }
        }

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public async Task<MediaFile> PickPhotoAsync()
        {
            Func<Task<string>> pickFile = CrossMedia.PickFile;
            string path = pickFile == null ? null : await pickFile();

            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            path = System.IO.Path.GetFullPath(path);

            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No such file: " + path, path);
            }

            return new MediaFile(path);
        }
    }
}

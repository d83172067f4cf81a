// Stand-in for the PCLStorage package: FileSystem.Current.LocalStorage is StandIn.DataFolder, and the folders and
// files under it are plain System.IO directories and files. Work runs on the thread pool, as the package does.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    /// <summary>
    /// PCLStorage's CreationCollisionOption also has GenerateUniqueName and FailIfExists, and its
    /// members have other numeric values; this stub has only these two.
    /// </summary>
    public enum CreationCollisionOption
    {
        ReplaceExisting,
        OpenIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    /// <summary>
    /// PCLStorage's IFolder also has Name, GetFilesAsync and GetFoldersAsync, and its methods take
    /// an optional CancellationToken; this stub has none of these.
    /// </summary>
    public interface IFolder
    {
        string Path { get; }
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFolder> GetFolderAsync(string name);
        Task<IFile> GetFileAsync(string name);
        Task DeleteAsync();
    }

    /// <summary>
    /// PCLStorage's IFile also has Name, DeleteAsync, RenameAsync and MoveAsync, and gives
    /// WriteAllTextAsync and ReadAllTextAsync as extension methods, not interface members.
    /// </summary>
    public interface IFile
    {
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
        Task WriteAllTextAsync(string contents);
        Task<string> ReadAllTextAsync();
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();

        private class LocalFileSystem : IFileSystem
        {
            public IFolder LocalStorage
            {
                get { return new LocalFolder(StandIn.DataFolder.Ensure(), false); }
            }
        }
    }

    public static class PortablePath
    {
        public static string Combine(params string[] paths)
        {
            return System.IO.Path.Combine(paths);
        }
    }

    internal class LocalFolder : IFolder
    {
        private readonly bool _canDelete;

        public LocalFolder(string path, bool canDelete)
        {
            Path = path;
            _canDelete = canDelete;
        }

        public string Path { get; }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            return Task.Run<IFolder>(() =>
            {
                string path = Child(desiredName);

                if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }

                Directory.CreateDirectory(path);
                return new LocalFolder(path, true);
            });
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            return Task.Run<IFile>(() =>
            {
                string path = Child(desiredName);

                using (new FileStream(path, option == CreationCollisionOption.ReplaceExisting ? FileMode.Create : FileMode.OpenOrCreate))
                {
                }

                return new LocalFile(path);
            });
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            return Task.Run(() =>
            {
                string path = Child(name);

                if (File.Exists(path))
                {
                    return ExistenceCheckResult.FileExists;
                }

                return Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound;
            });
        }

        public Task<IFolder> GetFolderAsync(string name)
        {
            return Task.Run<IFolder>(() =>
            {
                string path = Child(name);

                if (!Directory.Exists(path))
                {
                    throw new DirectoryNotFoundException("Directory does not exist: " + path);
                }

                return new LocalFolder(path, true);
            });
        }

        public Task<IFile> GetFileAsync(string name)
        {
            return Task.Run<IFile>(() =>
            {
                string path = Child(name);

                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("File does not exist: " + path, path);
                }

                return new LocalFile(path);
            });
        }

        public Task DeleteAsync()
        {
            return Task.Run(() =>
            {
                if (!_canDelete)
                {
                    throw new IOException("The root folder can't be deleted.");
                }

                Directory.Delete(Path, true);
            });
        }

        private string Child(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A name is required.", nameof(name));
            }

            return System.IO.Path.Combine(Path, name);
        }
    }

    internal class LocalFile : IFile
    {
        public LocalFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            return Task.Run<Stream>(() => fileAccess == FileAccess.ReadAndWrite
                ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.Read)
                : new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read));
        }

        public Task WriteAllTextAsync(string contents)
        {
            return Task.Run(() => File.WriteAllText(Path, contents ?? string.Empty, new UTF8Encoding(false)));
        }

        public Task<string> ReadAllTextAsync()
        {
            return Task.Run(() => File.ReadAllText(Path));
        }
    }
}

// Stands in for PCLStorage: real files and folders under a root folder that the host sets (FileSystem.LocalStorageRoot).
using System;
using System.IO;
using System.Threading.Tasks;
using IOPath = System.IO.Path;

namespace PCLStorage
{
    /// <summary>
    /// Maps LocalStorage to real folders under LocalStorageRoot and runs every operation at once,
    /// handing back finished or faulted tasks. Unlike PCLStorage, whose CreationCollisionOption
    /// also offers GenerateUniqueName, ReplaceExisting and FailIfExists, only OpenIfExists exists
    /// here, and CreateFileAsync ignores the option, creating an empty file only when none is
    /// there.
    /// </summary>
    public enum CreationCollisionOption { OpenIfExists }

    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        Task<IFolder> GetFolderFromPathAsync(string path);
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFolder> GetFolderAsync(string name);
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task DeleteAsync();
    }

    public class FileSystem : IFileSystem
    {
        public static IFileSystem Current { get; } = new FileSystem();

        /// <summary>Folder that LocalStorage maps to; ALTATIX_STORAGE if set, else AltaTix under the temp folder.</summary>
        public static string LocalStorageRoot { get; set; } =
            Environment.GetEnvironmentVariable("ALTATIX_STORAGE") is string s && s.Length > 0 ? s : IOPath.Combine(IOPath.GetTempPath(), "AltaTix");

        public IFolder LocalStorage => new FileSystemFolder(Directory.CreateDirectory(LocalStorageRoot).FullName);

        public Task<IFolder> GetFolderFromPathAsync(string path) =>
            Do<IFolder>(() => Directory.Exists(path) ? new FileSystemFolder(IOPath.GetFullPath(path)) : null);

        /// <summary>Runs file work at once and hands back its result or failure as a task, as the async originals do.</summary>
        internal static Task<T> Do<T>(Func<T> work)
        {
            try { return Task.FromResult(work()); }
            catch (Exception e) { return Task.FromException<T>(e); }
        }
    }

    public class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path) { Path = path; }
        public string Name => IOPath.GetFileName(Path);
        public string Path { get; }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option) => FileSystem.Do<IFile>(() =>
        {
            var path = IOPath.Combine(Path, desiredName);
            if (!File.Exists(path)) File.WriteAllBytes(path, new byte[0]);
            return new FileSystemFile(path);
        });

        public Task<ExistenceCheckResult> CheckExistsAsync(string name) => FileSystem.Do(() =>
        {
            var path = IOPath.Combine(Path, name);
            return File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound;
        });

        public Task<IFolder> GetFolderAsync(string name) => FileSystem.Do<IFolder>(() =>
        {
            var path = IOPath.Combine(Path, name);
            if (!Directory.Exists(path)) throw new DirectoryNotFoundException("Folder not found: " + path);
            return new FileSystemFolder(path);
        });
    }

    public class FileSystemFile : IFile
    {
        public FileSystemFile(string path) { Path = path; }
        public string Name => IOPath.GetFileName(Path);
        public string Path { get; }

        public Task DeleteAsync() => FileSystem.Do(() =>
        {
            if (!File.Exists(Path)) throw new FileNotFoundException("File not found", Path);
            File.Delete(Path);
            return true;
        });
    }

    public static class FileExtensions
    {
        public static Task WriteAllTextAsync(this IFile file, string contents) => FileSystem.Do(() =>
        {
            File.WriteAllText(file.Path, contents);
            return true;
        });

        public static Task<string> ReadAllTextAsync(this IFile file) => FileSystem.Do(() => File.ReadAllText(file.Path));
    }
}

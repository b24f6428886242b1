/*
 * Saves objects as JSON text files, reads them back, deletes them and checks whether they exist,
 * all under the platform local storage. A name such as "cache/user.json" is split into folder
 * segments and a file name. GetFolder walks those folders from the local storage root, and GetFile
 * then opens or creates the file there. Save, read and delete run one at a time under lockObj.
 * They log failures with the file name and do not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PCLStorage;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Forms;
using AltaTix.Core.Helpers;

namespace AltaTix.Core.Services
{
    /// <inheritdoc />
    /// <seealso cref="IFileManager" />
    public class FileManager : IFileManager
    {
        /// <summary>
        /// Serializes SaveFile, ReadFromFile and DeleteFile; ExistsFile does not take it.
        /// </summary>
        private readonly AsyncLock lockObj;
        private readonly IFileSystem fileSystem;

        public FileManager(IFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
            lockObj = new AsyncLock();
        }

        public async Task SaveFile(object objectToSave,
                                   string fileName)
        {
            // A null object removes the file instead of writing "null".
            if (objectToSave == null)
            {
                await DeleteFile(fileName);
                return;
            }

            using (await lockObj.LockAsync())
            {
                try
                {
                    var file = await GetFile(fileName);
                    var json = JsonConvert.SerializeObject(objectToSave);
                    await file.WriteAllTextAsync(json);
                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed, so callers cannot tell a failed save from a
                    // successful one.
                    Forms.AltaTix.LogException(e, new Dictionary<string, string>
                    {
                        {"File name", fileName}
                    });
                    return;
                }
            }
        }

        public async Task<string> ReadFromFile(string fileName)
        {
            using (await lockObj.LockAsync())
            {
                try
                {
                    var file = await GetFile(fileName);
                    var str = await file.ReadAllTextAsync();
                    // An empty file reads as null, which is also what a file newly created by
                    // GetFile gives.
                    return string.IsNullOrEmpty(str)
                               ? null
                               : str;
                }
                catch (Exception e)
                {
                    Forms.AltaTix.LogException(e, new Dictionary<string, string>
                    {
                        {"File name", fileName}
                    });
                }
            }

            // Reached only when an exception was caught above.
            return null;
        }

        public async Task DeleteFile(string fileName)
        {
            using (await lockObj.LockAsync())
            {
                try
                {
                    // GetFile creates a missing file, so deleting a name that does not exist first
                    // creates it and then deletes it.
                    var file = await GetFile(fileName);
                    await file.DeleteAsync();
                }
                catch (Exception e)
                {
                    Forms.AltaTix.LogException(e, new Dictionary<string, string>
                    {
                        {"File name", fileName}
                    });
                    return;
                }
            }
        }

        public async Task<bool> ExistsFile(string fileName)
        {
            var fPaths = GetFileDirectory(fileName);
            var folder = await GetFolder(fPaths);

            if (fPaths.Any())
            {
                // With separators, only the last segment names the file; the earlier segments
                // chose the folder.
                fileName = fPaths.Last();
            }

            return await folder.CheckExistsAsync(fileName) == ExistenceCheckResult.FileExists;
        }

        private async Task<IFile> GetFile(string fileName)
        {
            var fPaths = GetFileDirectory(fileName);
            var folder = await GetFolder(fPaths);

            if (fPaths.Any())
            {
                fileName = fPaths.Last();
            }

            // OpenIfExists creates the file when it is missing, so reading an unknown name leaves
            // an empty file behind.
            return await folder.CreateFileAsync(fileName, CreationCollisionOption.OpenIfExists);
        }

        private static string[] GetFileDirectory(string fileName)
        {
            var path = new string[0];
            // '/' is tested first, so "a/b\c.json" splits only on '/', into "a" and "b\c.json".
            if (fileName.Contains("/"))
            {
                path = fileName.Split('/');
            }
            else if (fileName.Contains("\\"))
            {
                path = fileName.Split('\\');
            }

            // A name with no separator yields an empty array, meaning the local storage root and
            // the name unchanged.
            return path;
        }

        private async Task<IFolder> GetFolder(string[] fPaths)
        {
            IFolder folder = fileSystem.LocalStorage;

            // Walks every segment except the last; "data/cache/x.json" goes from local storage
            // into data and then into cache.
            for (var i = 0; i < fPaths.Length - 1; i++)
            {
                var s = fPaths[i];
                // If local storage is null, the first segment is opened as a path instead.
                if (folder == null)
                {
                    folder = await fileSystem.GetFolderFromPathAsync(s);
                    continue;
                }

                folder = await folder.GetFolderAsync(s);
            }

            return folder;
        }
    }
}

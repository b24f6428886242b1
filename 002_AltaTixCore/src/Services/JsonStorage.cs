using System.Threading.Tasks;
using Newtonsoft.Json;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces;

namespace AltaTix.Core.Services
{
    /// <summary>
    /// Класс для сохранения данных в файл в формате json
    /// </summary>
    /// <typeparam name="T">Тип данных</typeparam>
    /// <seealso cref="AltaTix.Core.Interfaces.IStorage{T}" />
    public abstract class JsonStorage<T> : IStorage<T> where T : class, new()
    {
        private readonly IFileManager fileManager;
        private readonly string filePath;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="JsonStorage{T}"/>.
        /// </summary>
        /// <param name="fileManager">Экземпляр класса, отвечающего за работу с файлами</param>
        /// <param name="filePath">Путь и имя файла для сохранения данных</param>
        public JsonStorage(IFileManager fileManager, string filePath)
        {
            this.fileManager = fileManager;
            this.filePath    = filePath;
        }

        /// <summary>
        /// Загрузить данные
        /// </summary>
        public async Task<T> Load()
        {
            // Missing, empty or unreadable files all arrive here as null, since the file manager
            // hides read errors.
            var json = await fileManager.ReadFromFile(filePath);

            if (string.IsNullOrEmpty(json))
            {
                // No stored data gives null, not a new T, even though T has a public parameterless
                // constructor.
                return null;
            }

            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Сохранить данные.
        /// </summary>
        /// <param name="data">Данные</param>
        public async Task Save(T data)
        {
            // Null clears the stored data by deleting the file, so the next Load returns null.
            if (data == null)
            {
                await fileManager.DeleteFile(filePath);
                return;
            }

            await fileManager.SaveFile(data, filePath);
        }
    }
}

using System.Threading.Tasks;

// Callers import this interface from UMS.Data.Api.Interfaces, so it keeps that namespace.
namespace UMS.Data.Api.Interfaces
{
    public interface IFileManager
    {
        Task SaveFile(object objectToSave, string fileName);

        Task<string> ReadFromFile(string fileName);

        Task DeleteFile(string fileName);

        Task<bool> ExistsFile(string fileName);
    }
}

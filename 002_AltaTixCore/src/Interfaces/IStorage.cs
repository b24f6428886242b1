/*
 * Loads and saves one stored value of type T asynchronously.
 */
using System.Threading.Tasks;

namespace AltaTix.Core.Interfaces
{
    public interface IStorage<T>
    {
        Task<T> Load();

        Task Save(T data);
    }
}

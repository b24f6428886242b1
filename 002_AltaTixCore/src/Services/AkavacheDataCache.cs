using System.Collections.Concurrent;
using AltaTix.Core.Interfaces;

namespace AltaTix.Core.Services
{
    /// <summary>
    /// The app's data cache: values kept in memory by key for the app's lifetime.
    /// </summary>
    public class AkavacheDataCache : ConcurrentDictionary<string, object>, IDataCache
    {
    }
}

using AltaTix.Core.Interfaces;

namespace AltaTix.Core.Services
{
    /// <summary>
    /// The app's data cache (IDataCache); no caller reads or writes through it.
    /// </summary>
    public class AkavacheDataCache : IDataCache
    {
    }
}

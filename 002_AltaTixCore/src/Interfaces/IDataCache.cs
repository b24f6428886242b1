namespace AltaTix.Core.Interfaces
{
    /// <summary>
    /// The app's data cache; callers only receive it, none reads or writes through it yet.
    /// </summary>
    public interface IDataCache
    {
    }
}

/*
 * Exposes the device screen's scale factor to shared code.
 */
namespace AltaTix.Core.Interfaces
{
    public interface IScreenInfo
    {
        float Scale { get; }
    }
}

/*
 * Resizes image bytes to a width and height and loads the logo.
 */
using System.Threading.Tasks;

namespace AltaTix.Core.Interfaces.Services
{
    public interface IImageService
    {
        Task<byte[]> ResizeImage(byte[] imageData, float width, float height);

        Task<byte[]> LoadLogo(float width, float height);
    }
}

using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;

namespace AltaTix.Core.Resources.Image
{
    public static class ImageHelper
    {
        /// <summary>
        /// The folder that image file names are prefixed with on the device: Windows keeps them in
        /// "Assets/", the other platforms at the root.
        /// </summary>
        public static string GetNativeFolderForAssets(IDeviceInfoService deviceInfo) =>
            deviceInfo?.OperatingSystem == OS.Windows10 ? "Assets/" : string.Empty;
    }
}

using System;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces.Services;
using ZXing;

namespace AltaTix.Core.Helpers
{
    /// <summary>
    /// Checks the request and turns a format that cannot encode the value into null; the platform
    /// draws the image.
    /// </summary>
    public abstract class BaseBarcodeGenerator : IBarcodeGenerator
    {
        protected BaseBarcodeGenerator(IAuthService authService)
        {
            AuthService = authService;
        }

        protected IAuthService AuthService { get; }

        public async Task<byte[]> CreateBarcode(string barcodeValue, BarcodeFormat format, int width, int height)
        {
            if (string.IsNullOrEmpty(barcodeValue) || width <= 0 || height <= 0)
                return null;

            try
            {
                return await GenerateImage(barcodeValue, width, height, format);
            }
            catch (Exception)
            {
                // ZXing throws for formats that cannot encode this value (or cannot be written at all).
                return null;
            }
        }

        protected abstract Task<byte[]> GenerateImage(string barcodeValue, int width, int height, BarcodeFormat format);
    }
}

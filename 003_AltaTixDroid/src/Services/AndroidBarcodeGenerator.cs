/*
 * Renders a barcode value into PNG bytes for the shared barcode generator base class, using
 * ZXing's Android writer. GenerateImage builds a bitmap of the requested size and format, encodes
 * it into a memory stream and returns the bytes.
 */
using System.IO;
using Android.Graphics;
using Android.OS;
using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;

namespace AltaTix.Droid.Services
{
    public class AndroidBarcodeGenerator : BaseBarcodeGenerator
    {
        public AndroidBarcodeGenerator(IAuthService authService) : base(authService)
        {
            
        }

        protected override Task<byte[]> GenerateImage(string barcodeValue, int width, int height, BarcodeFormat format)
        {
            var encodingOptions = new EncodingOptions
            {
                Width = width,
                Height = height,
                Margin = 2
            };

            var barcodeWriter = new BarcodeWriter
            {
                Format = format,
                Options = encodingOptions
            };

            // Create a Bitmap, released as soon as it is encoded
            MemoryStream stream = new MemoryStream();
            // The bitmap is disposed right after encoding, so only the PNG bytes stay in memory.
            using (Bitmap bitmap = barcodeWriter.Write(barcodeValue))
            {
                // PNG is lossless, so Android ignores the quality value of 100.
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            }
            stream.Seek(0, SeekOrigin.Begin);

            // All work is synchronous, so an already completed task carries the bytes.
            return Task.FromResult(stream.ToArray());
        }
    }
}

using System.Threading.Tasks;
using ZXing;

namespace AltaTix.Core.Interfaces.Services
{
    public interface IBarcodeGenerator
    {
        /// <summary>
        /// PNG bytes of the barcode, or null when the value cannot be drawn in that format.
        /// </summary>
        Task<byte[]> CreateBarcode(string barcodeValue, BarcodeFormat format, int width, int height);
    }
}

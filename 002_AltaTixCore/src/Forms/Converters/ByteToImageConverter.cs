using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>Image bytes (e.g. a user's picture) to an image; no bytes give no image.</summary>
    public class ByteToImageConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is byte[] bytes && bytes.Length > 0 ? ImageSource.FromStream(() => new MemoryStream(bytes)) : null;
    }
}

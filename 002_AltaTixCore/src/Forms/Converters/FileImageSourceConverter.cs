using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>
    /// An image file name, given as parameter (XAML) or as value (code), to a FileImageSource,
    /// which Page.Icon and ToolbarItem.Icon require.
    /// </summary>
    public class FileImageSourceConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var file = (parameter ?? value) as string;
            if (string.IsNullOrEmpty(file))
                return null;

            return (FileImageSource)ImageSource.FromFile(file);
        }
    }
}

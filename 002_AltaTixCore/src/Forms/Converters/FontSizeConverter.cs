using System;
using System.Globalization;
using AltaTix.Core.Interfaces;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>
    /// Screen info (value) and a NamedSize (parameter) to a font size in screen pixels: the named
    /// label size times the screen scale.
    /// </summary>
    public class FontSizeConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var size = Device.GetNamedSize(parameter is NamedSize named ? named : NamedSize.Default, typeof(Label));
            return size * ((value as IScreenInfo)?.Scale ?? 1);
        }
    }
}

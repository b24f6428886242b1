// One-way converter base: derived converters only turn model values into view values.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    public abstract class BaseConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

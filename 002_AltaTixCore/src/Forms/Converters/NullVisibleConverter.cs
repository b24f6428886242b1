using System;
using System.Globalization;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>True when the value is not null.</summary>
    public class NullVisibleConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;
    }
}

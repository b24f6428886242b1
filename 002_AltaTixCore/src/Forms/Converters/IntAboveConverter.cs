using System;
using System.Globalization;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>True when the number is above the parameter (zero when none is given).</summary>
    public class IntAboveConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value != null && System.Convert.ToInt64(value, culture) > (parameter == null ? 0 : System.Convert.ToInt64(parameter, culture));
    }
}

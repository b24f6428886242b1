/*
 * Upper-cases strings with the binding culture, or the current culture when none is given;
 * non-strings give null.
 */
using System;
using System.Globalization;

namespace AltaTix.Core.Forms.Converters
{
    public class AllCapsConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            (value as string)?.ToUpper(culture ?? CultureInfo.CurrentCulture);
    }
}

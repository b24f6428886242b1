/*
 * Negates a bool; null or non-bool values count as false and give true.
 */
using System;
using System.Globalization;

namespace AltaTix.Core.Forms.Converters
{
    public class InverseBoolConverter : BaseConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }
}

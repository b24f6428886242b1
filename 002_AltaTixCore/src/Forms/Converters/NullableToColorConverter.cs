using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>bool? to TrueValue or FalseValue; null gives the default colour.</summary>
    public class NullableToColorConverter : BaseConverter
    {
        public Color TrueValue { get; set; }

        public Color FalseValue { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b ? (b ? TrueValue : FalseValue) : Color.Default;
    }
}

using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>A state (enum or text) named Warning or Error to that colour; any other state to Default.</summary>
    public class StateToColorConverter : BaseConverter
    {
        public Color Default { get; set; } = Color.Default;

        public Color Warning { get; set; }

        public Color Error { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value?.ToString())
            {
                case nameof(Warning): return Warning;
                case nameof(Error): return Error;
                default: return Default;
            }
        }
    }
}

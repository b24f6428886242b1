using System;
using System.Globalization;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>
    /// An HTML fragment to a web view page. When BackgroundColor is set the page takes that
    /// background and the text colour ContrastConverter gives for it.
    /// </summary>
    public class StringToHtmlSourceConverter : BaseConverter
    {
        public Color BackgroundColor { get; set; } = Color.Default;

        public IValueConverter ContrastConverter { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var body = "margin:8px;font-family:sans-serif;word-wrap:break-word";
            if (BackgroundColor != Color.Default)
            {
                body += ";background-color:" + Css(BackgroundColor);
                if (ContrastConverter?.Convert(BackgroundColor, typeof(Color), null, culture) is Color text)
                    body += ";color:" + Css(text);
            }

            return new HtmlWebViewSource
            {
                Html = "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"/>" +
                       $"<style>body{{{body}}}img{{max-width:100%}}</style></head><body>{value}</body></html>"
            };
        }

        private static string Css(Color c) =>
            FormattableString.Invariant($"rgba({(int)(c.R * 255)},{(int)(c.G * 255)},{(int)(c.B * 255)},{c.A:0.##})");
    }
}

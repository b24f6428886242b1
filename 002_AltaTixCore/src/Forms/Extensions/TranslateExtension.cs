// {ext:Translate Key} / {ext:Translate Key=..., Converter=...}: the key's text in the current
// language through the app's Translator converter, then through Converter if one is given.
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Extensions
{
    [ContentProperty(nameof(Key))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Key { get; set; }

        public IValueConverter Converter { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            object text = Key;
            if (Application.Current?.Resources.TryGetValue("Translator", out var translator) == true && translator is IValueConverter converter)
                text = converter.Convert(null, typeof(string), Key, CultureInfo.CurrentUICulture);

            return (Converter == null ? text : Converter.Convert(text, typeof(string), null, CultureInfo.CurrentUICulture)) as string;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

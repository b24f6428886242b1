using System;
using System.Globalization;
using AltaTix.Core.Interfaces;

namespace AltaTix.Core.Forms.Converters
{
    /// <summary>
    /// A key (parameter, else value) to its text in the current language. AltaTix.xaml names it
    /// Translator; the app hands it the translator at start. Before that the key itself is shown.
    /// </summary>
    public class TranslatorConverter : BaseConverter
    {
        private ITranslator translator;

        public void Initialize(ITranslator translator)
        {
            this.translator = translator;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = (parameter ?? value) as string;
            return translator == null ? key : translator.GetText(key);
        }
    }
}

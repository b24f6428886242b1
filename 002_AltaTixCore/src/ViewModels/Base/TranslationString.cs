using AltaTix.Core.Interfaces;

namespace AltaTix.Core.ViewModels.Base
{
    /// <summary>
    /// A text key to translate, or (raw) a text to show as it is.
    /// </summary>
    public class TranslationString
    {
        private readonly string text;
        private readonly bool isRaw;

        public TranslationString(string text, bool isRaw = false)
        {
            this.text = text;
            this.isRaw = isRaw;
        }

        public static implicit operator TranslationString(string key) => key == null ? null : new TranslationString(key);

        public string Translate(ITranslator translator) => isRaw || translator == null ? text : translator.GetText(text);
    }
}

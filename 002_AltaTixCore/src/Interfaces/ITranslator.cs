/*
 * Gives translated text by key for the current language, with server overrides.
 */
using System;
using System.Globalization;
using UMS.Data.Models.Localization;

namespace AltaTix.Core.Interfaces
{
    public interface ITranslator
    {
        event EventHandler LanguageChanged;

        Translation[] Overrides { get; set; }

        CultureInfo Language { get; set; }

        string GetText(string key);
    }
}

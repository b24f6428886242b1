/*
 * Resolves text keys to strings in the current language, checking per-culture override tables
 * before the embedded resources; changing Language updates default thread cultures and raises
 * LanguageChanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Resources;
using UMS.Data.Models.Localization;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Resources;

namespace AltaTix.Core.Services
{
    public class Translator : ITranslator
    {
        readonly ResourceManager resourceManager;
        CultureInfo language;

        public Translator()
        {
            resourceManager = LocalizationResources.Strings.ResourceManager;
            // The last translator constructed becomes the static Instance.
            Instance = this;
        }

        public event EventHandler LanguageChanged;

        public Translation[] Overrides { get; set; }

        public CultureInfo Language
        {
            get => language ?? (language = CultureInfoHelper.GetCultureInfo());
            set
            {
                // Assigning the same CultureInfo instance again returns early, so no event fires.
                if (language == value)
                    return;

                language = value;

                CultureInfo.DefaultThreadCurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;

                LanguageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public static ITranslator Instance { get; private set; }

        public string GetText(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;

            // Only the first override whose Culture equals Language.Name, ignoring case, is
            // consulted.
            var translation = Overrides?.FirstOrDefault(t => t.Culture.Equals(Language.Name, StringComparison.InvariantCultureIgnoreCase));
            
            // Keys missing from that override fall back to the resources; a null result becomes an
            // empty string.
            return ((translation != null && translation.Entries.ContainsKey(key)) ?
                translation.Entries[key]
                : resourceManager.GetString(key, Language)) 
                ?? string.Empty;
        }
    }
}

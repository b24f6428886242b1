// Stands in for the maker's UMS.Data.Models.Localization.Translation: server text overrides for one culture.
using System.Collections.Generic;

namespace UMS.Data.Models.Localization
{
    public class Translation
    {
        public string Culture { get; set; }
        public Dictionary<string, string> Entries { get; set; } = new Dictionary<string, string>();
    }
}

using System.Globalization;

namespace AltaTix.Core.Resources
{
    public static class CultureInfoHelper
    {
        /// <summary>
        /// The device's UI culture.
        /// </summary>
        public static CultureInfo GetCultureInfo() => CultureInfo.CurrentUICulture;
    }
}

using Xamarin.Forms;

namespace AltaTix.Core.Helpers
{
    public static class ColorHelper
    {
        /// <summary>
        /// True when dark text reads better on the colour (perceived brightness above one half).
        /// </summary>
        public static bool IsBrightColor(Color color) =>
            0.299 * color.R + 0.587 * color.G + 0.114 * color.B > 0.5;
    }
}

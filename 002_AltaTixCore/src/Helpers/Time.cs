using System;

namespace AltaTix.Core.Helpers
{
    /// <summary>
    /// The app's clock; tests and the device's SetTime hook replace <see cref="NowGetter"/>.
    /// </summary>
    public static class Time
    {
        public static Func<DateTime> NowGetter { get; set; } = () => DateTime.Now;

        public static DateTime Now => NowGetter();
    }
}

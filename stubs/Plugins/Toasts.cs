// Stands in for Plugin.Toasts (the 2.x API): keeps each shown toast in a list a host can read.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public enum ToastNotificationType { Info, Success, Error, Warning }

    public class ShownToast
    {
        public ToastNotificationType Type { get; internal set; }
        public string Title { get; internal set; }
        public string Description { get; internal set; }
    }

    /// <summary>Shows toasts; the Android stand-in adds its Init through ToastNotificatorImplementation, which derives from this.</summary>
    public class ToastNotificator
    {
        public static readonly List<ShownToast> Shown = new List<ShownToast>();

        /// <summary>Answers whether the toast was tapped once its time runs out; nothing on this phone taps a toast.</summary>
        public async Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, bool clickable = true)
        {
            lock (Shown) Shown.Add(new ShownToast { Type = type, Title = title, Description = description });
            await Task.Delay(duration);
            return false;
        }
    }
}

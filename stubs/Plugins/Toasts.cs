// Stands in for Plugin.Toasts (the 2.x API): keeps each shown toast in a list a host can print and tap.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public enum ToastNotificationType { Info, Success, Error, Warning }

    public interface IToastNotificator
    {
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, bool clickable = true);
    }

    public class ShownToast
    {
        internal readonly TaskCompletionSource<bool> Tapped = new TaskCompletionSource<bool>();
        public ToastNotificationType Type { get; internal set; }
        public string Title { get; internal set; }
        public string Description { get; internal set; }
        public DateTime Time { get; internal set; }
        public TimeSpan Duration { get; internal set; }
        public bool Clickable { get; internal set; }
        public bool IsShowing => !Tapped.Task.IsCompleted && DateTime.Now < Time + Duration;

        /// <summary>The user taps the toast: Notify answers true if it is clickable and still showing.</summary>
        public bool Tap() => Clickable && IsShowing && Tapped.TrySetResult(true);
    }

    /// <summary>Shows toasts; the Android stand-in adds its Init through ToastNotificatorImplementation, which derives from this.</summary>
    public class ToastNotificator : IToastNotificator
    {
        public static readonly List<ShownToast> Shown = new List<ShownToast>();

        /// <summary>Answers true when the toast is tapped, false when its time runs out.</summary>
        public async Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, bool clickable = true)
        {
            var toast = new ShownToast { Type = type, Title = title, Description = description, Time = DateTime.Now, Duration = duration, Clickable = clickable };
            lock (Shown) Shown.Add(toast);
            return await Task.WhenAny(toast.Tapped.Task, Task.Delay(duration)) == toast.Tapped.Task;
        }
    }
}

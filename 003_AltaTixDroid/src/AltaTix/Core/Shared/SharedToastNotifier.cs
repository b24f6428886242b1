/*
 * Shows toast notifications through the Plugin.Toasts notificator created in the constructor.
 * ShowNotification maps the app's ToastLevel onto the plugin's notification type and awaits the
 * plugin's Notify call.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Base;
using Plugin.Toasts;

namespace AltaTix.Core.Shared
{
    public class SharedToastNotifier : IToastNotifier
    {
        private ToastNotificatorImplementation notificator;

        public SharedToastNotifier()
        {
            notificator = new ToastNotificatorImplementation();
        }
        public async Task ShowNotification(string title, string message, TimeSpan duration, ToastLevel level)
        {
            // Info is the starting value, so a ToastLevel that matches none of the cases below is
            // shown as an info toast.
            ToastNotificationType type = ToastNotificationType.Info;
            switch (level)
            {
                case ToastLevel.Info:
                    type = ToastNotificationType.Info;
                    break;
                case ToastLevel.Success:
                    type = ToastNotificationType.Success;
                    break;
                case ToastLevel.Error:
                    type = ToastNotificationType.Error;
                    break;
                case ToastLevel.Warning:
                    type = ToastNotificationType.Warning;
                    break;
            }
            // The call is awaited, so the returned task completes only when the plugin's Notify
            // task does.
            await notificator.Notify(type, title, message, duration, null, true);
        }
    }
}

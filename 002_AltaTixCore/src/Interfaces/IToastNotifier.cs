/*
 * Shows a titled notification for a duration at a given toast level.
 */
using System;
using System.Threading.Tasks;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.Interfaces
{
    public interface IToastNotifier
    {
        Task ShowNotification(string title, string message, TimeSpan duration, ToastLevel level);
    }
}

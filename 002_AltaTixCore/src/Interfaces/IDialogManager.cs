/*
 * Dialogs, toasts and the loading popup that view models show; callers treat a null answer from
 * the time and input dialogs as cancelled.
 */
using System;
using System.Threading.Tasks;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.Interfaces
{
    public interface IDialogManager
    {
        IDisposable ShowToast(string message, TimeSpan duration, ToastLevel level);

        Task<bool> ShowDialog(string title, string message, string okButton, string cancelButton = null);

        Task<string> ShowActionSheet(string title, string cancel, params string[] buttons);

        /// <summary>
        /// Returns the chosen number between min and max, or null when cancelled.
        /// </summary>
        Task<int?> ShowTimeDialog(string title, string cancel, int min, int max);

        Task<string> ShowInputDialog(string title, string message, string okButton, string cancelButton, string placeholder, string text);

        void HideLoading();

        void ShowLoading(string loadingText);
    }
}

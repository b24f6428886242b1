/*
 * Shows toasts, alerts, action sheets, a minute picker, a text-input popup and a modal loading
 * popup for the app. Alerts and action sheets go through the current main page, while the input
 * and loading dialogs are pushed onto the Rg.Plugins.Popup stack. ShowLoading and HideLoading
 * first move themselves onto the main thread, then do their push or pop and the isLoading update
 * inside lockLoading, so a show and a hide never interleave.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using AltaTix.Core.Forms.Dialogs;
using AltaTix.Core.General;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Base;
using Xamarin.Forms;

namespace AltaTix.Core.Services
{
    /// <summary>
    ///     Implements the popup.
    /// </summary>
    /// <seealso cref="IDialogManager" />
    public class DialogManager : IDialogManager
    {
        private readonly IToastNotifier notifier;
        /// <summary>
        /// True while a loading popup pushed by ShowLoading is shown; changed only inside
        /// lockLoading, though ShowLoading also reads it once before taking the lock.
        /// </summary>
        private bool isLoading;
        private readonly AsyncLock lockLoading = new AsyncLock();

        public DialogManager(IToastNotifier notifier)
        {
            this.notifier = notifier;
        }

        public IDisposable ShowToast(string message, TimeSpan duration,
                                     ToastLevel level)
        {
            // The enum member name from format "G" is the translation key, so ToastLevel.Error
            // looks up the text "Error".
            var title = Translator.Instance.GetText(level.ToString("G"));
            notifier.ShowNotification(title, message, duration, level);

            return new DisposableAction(() =>
            {
            });
        }


        public async Task<bool> ShowDialog(string title,
                                           string message,
                                           string okButton,
                                           string cancelButton = null)
        {
            // With no cancel button the alert can only be confirmed, so the result is always true.
            if (string.IsNullOrEmpty(cancelButton))
            {
                await Application.Current.MainPage.DisplayAlert(title, message, okButton);
                return true;
            }
            else
            {
                return await Application.Current.MainPage
                                       .DisplayAlert(title, message, okButton, cancelButton);
            }
        }

        public Task<string> ShowActionSheet(string title,
                                            string cancel,
                                            params string[] buttons)
        {
            // The null argument leaves out the destructive button.
            return Application.Current.MainPage
                            .DisplayActionSheet(title, cancel, null, buttons);
        }

        public async Task<int?> ShowTimeDialog(string title, string cancel, int min, int max)
        {
            // After these two lines min is never above max; for min 5 and max 3 both become 5,
            // giving a single choice.
            max = Math.Max(max, min);
            min = Math.Min(min, max);

            var pattern = Translator.Instance.GetText("TimeDialogMinutesSelector");

            // Makes max - min + 1 choices; min 5 and max 7 give "5 …", "6 …" and "7 …" with the
            // translated suffix.
            var items = Enumerable.Range(min, max - min + 1)
                                  .Select(i => Tuple.Create(i, $"{i} {pattern}"))
                                  .ToArray();

            string result;
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:

                    var buttons = items.Select(t => t.Item2)
                                       .ToList();
                    // On UWP the cancel text is also added as the first button, so picking it
                    // returns the same string as cancel and is mapped to null below.
                    buttons.Insert(0, cancel);


                    result = await Application.Current.MainPage.DisplayActionSheet(title, cancel, null,
                                                                                   buttons.ToArray());
                    break;
                default:
                    result = await ShowActionSheet(title, cancel, items.Select(t => t.Item2)
                                                                       .ToArray());
                    break;
            }

            // A cancel tap returns the cancel text, which is reported as no selection.
            if (result == cancel)
            {
                return null;
            }

            // The chosen label is mapped back to its minute value, so "6 …" gives 6; a result that
            // matches no label gives null.
            return items.FirstOrDefault(t => t.Item2 == result)
                      ?.Item1;
        }

        public async Task<string> ShowInputDialog(string title,
                                                  string message,
                                                  string okButton,
                                                  string cancelButton,
                                                  string placeholder,
                                                  string text)
        {
            var dialog = new InputDialog
                         {
                             Title = title,
                             Message = message,
                             OkButton = okButton,
                             CancelButton = cancelButton,
                             Placeholder = placeholder,
                             Text = text
                         };

            await PopupNavigation.Instance.PushAsync(dialog);
            // The popup stays open until the dialog completes Dismiss; true returns the edited
            // text, and any other result returns null.
            var result = await dialog.Dismiss.Task;
            return result ? dialog.Text : null;
        }

        public async void HideLoading()
        {
            // The method is async void and re-posts itself onto the main thread, returning at
            // once, so the hide runs only there.
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(HideLoading);
                return;
            }

            await HideLoadingAsync();
        }

        private async Task HideLoadingAsync()
        {
            using (await lockLoading.LockAsync())
            {
                // Does nothing when no loading popup is shown, so a second hide does not pop
                // again.
                if (!isLoading)
                {
                    return;
                }

                // PopAllAsync removes every popup on the stack, including an open input dialog,
                // not only the loading popup.
                await PopupNavigation.Instance.PopAllAsync();
                await Task.Delay(50); // навсякий случай
                isLoading = false;
            }
        }

        public async void ShowLoading(string loadingText)
        {
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(() => ShowLoading(loadingText));
                return;
            }

            // If a loading popup is already shown, it is hidden first, so a new call replaces it
            // with the new text.
            if (isLoading)
            {
                await HideLoadingAsync();
            }

            using (await lockLoading.LockAsync())
            {
                // Checked again under the lock because another ShowLoading may have pushed a popup
                // between the hide and taking the lock.
                if (isLoading)
                {
                    return;
                }

                var dialog = new LoadingDialog
                             {
                                 Message = loadingText
                             };

                await PopupNavigation.Instance.PushAsync(dialog);
                await Task.Delay(50); // навсякий случай
                isLoading = true;
            }
        }
    }
}

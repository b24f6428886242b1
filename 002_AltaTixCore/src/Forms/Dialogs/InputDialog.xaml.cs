/*
 * Shows a one-line text prompt whose caller sets the texts, shows the popup and awaits
 * Dismiss.Task for the answer. The first completion wins, whether it comes from a button through
 * Close or from OnDisappearing. Setting Message or CancelButton to null or empty hides that label
 * or button.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Dialogs
{
    /// <summary>
    /// Asks for one line of text. Dismiss completes with true on OK; Cancel, back and any other
    /// close complete it with false.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputDialog : PopupPage
    {
        public InputDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created with the page, so an instance can complete only once; a reused dialog keeps its
        /// first result.
        /// </summary>
        public TaskCompletionSource<bool> Dismiss { get; } = new TaskCompletionSource<bool>();

        public string Message
        {
            get => LblMessage.Text;
            set { LblMessage.Text = value; LblMessage.IsVisible = !string.IsNullOrEmpty(value); }
        }

        public string OkButton { get => BtnOk.Text; set => BtnOk.Text = value; }

        public string CancelButton
        {
            get => BtnCancel.Text;
            set { BtnCancel.Text = value; BtnCancel.IsVisible = !string.IsNullOrEmpty(value); }
        }

        public string Placeholder { get => EntryText.Placeholder; set => EntryText.Placeholder = value; }

        public string Text { get => EntryText.Text; set => EntryText.Text = value; }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // TrySetResult ignores a later completion, so after OK has set true this call leaves
            // that result in place.
            Dismiss.TrySetResult(false);
        }

        private void BtnOk_OnClicked(object sender, EventArgs e) => Close(true);

        private void BtnCancel_OnClicked(object sender, EventArgs e) => Close(false);

        private async void Close(bool ok)
        {
            // Only the call that completes Dismiss removes the popup, so a double tap does not
            // remove it twice; the stack check skips removal if the popup is already gone.
            if (Dismiss.TrySetResult(ok) && PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}

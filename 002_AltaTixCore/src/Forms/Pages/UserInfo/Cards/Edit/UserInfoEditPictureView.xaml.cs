/*
 * Re-raises the click handled by BtnChangePhoto_OnClicked as the ChangePhoto event, leaving
 * subscribers to react.
 */
using System;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.UserInfo.Cards.Edit
{
    public partial class UserInfoEditPictureView : ContentView
    {
        public UserInfoEditPictureView()
        {
            InitializeComponent();
        }

        public event EventHandler ChangePhoto;

        private void BtnChangePhoto_OnClicked(object sender, EventArgs e)
        {
            // Passes the original sender and args through; with no subscribers, the click is
            // ignored.
            ChangePhoto?.Invoke(sender, e);
        }
    }
}

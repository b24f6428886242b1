namespace AltaTix.Core.Forms.Pages.UserInfo.Cards.Edit {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class UserInfoEditPictureView : global::Xamarin.Forms.ContentView {
        
        public UserInfoEditPictureView() {
            this.InitializeComponent();
        }
        
        public event global::System.EventHandler ChangePhoto;
        
        private void BtnChangePhoto_OnClicked(object sender, global::System.EventArgs e) {
            // Passes the button, not this view, as sender; does nothing when no handler is
            // subscribed.
            this.ChangePhoto?.Invoke(sender, e);
        }
    }
}

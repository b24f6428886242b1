using System;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.ChangePassword;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.ChangePassword
{
    /// <summary>
    /// The current password and the new one twice. Opened from the menu (as the root page) or
    /// pushed by the login page; a pushed page returns to the login after a change.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : BaseContentPage
    {
        public ChangePasswordPage(IResolver resolver)
        {
            InitializeComponent();
            BindingContext = resolver.Get<ChangePasswordViewModel>();

            SectionOldPassword.TextField.AutomationId = "OldPassword";
            SectionNewPassword.TextField.AutomationId = "NewPassword";
            SectionRepeatPassword.TextField.AutomationId = "RepeatPassword";
            SectionOldPassword.TextField.Completed += (s, e) => SectionNewPassword.TextField.Focus();
            SectionNewPassword.TextField.Completed += (s, e) => SectionRepeatPassword.TextField.Focus();
            SectionRepeatPassword.TextField.Completed += BtnChangePassword_OnClicked;
        }

        public ChangePasswordViewModel ViewModel => BindingContext as ChangePasswordViewModel;

        private async void BtnChangePassword_OnClicked(object sender, EventArgs e)
        {
            BtnChangePassword.IsEnabled = false;
            if (await ViewModel.ChangePassword() && Navigation.NavigationStack.Count > 1)
                await Navigation.PopAsync();
            BtnChangePassword.IsEnabled = true;
        }
    }
}

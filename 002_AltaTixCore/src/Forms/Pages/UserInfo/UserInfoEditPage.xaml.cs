/*
 * Binds a view model resolved through the injected resolver, forwards picture and privacy button
 * events to it, and closes itself only after a successful save.
 */
using AltaTix.Core.Forms.Pages;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.UserInfo;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.UserInfo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserInfoEditPage : BaseContentPage
	{
		public UserInfoEditPage(IResolver resolver)
		{
			InitializeComponent();
			BindingContext = resolver.Get<UserInfoEditViewModel>();
		}

		/// <summary>
		/// Returns null if BindingContext is replaced with another type, so the handlers below
		/// would throw.
		/// </summary>
		public UserInfoEditViewModel ViewModel => BindingContext as UserInfoEditViewModel;

		private async void UserInfoEditPictureView_OnChangePhoto(object sender, System.EventArgs e) => await ViewModel.EditProfilePicture();

		private async void BtnPicturePrivacy_OnClick(object sender, System.EventArgs e) => await ViewModel.ChangePicturePrivacy();

		private async void BtnSave_OnClicked(object sender, System.EventArgs e)
		{
			if (await ViewModel.SaveUserInfo())
			{
				// Waits half a second before popping the page with animation.
				await System.Threading.Tasks.Task.Delay(500);
				await Navigation.PopAsync(true);
			}
		}
	}
}

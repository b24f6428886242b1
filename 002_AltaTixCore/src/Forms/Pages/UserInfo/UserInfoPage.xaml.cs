/*
 * Builds a profile page whose view model comes from the resolver, and on each appearance it
 * initializes that view model and then rebuilds the list of course cards. The edit button pushes a
 * resolved edit page and hands it the current user info and settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AltaTix.Core.Forms.Pages.UserInfo.Cards;
using AltaTix.Core.ViewModels.UserInfo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.Interfaces;

namespace AltaTix.Core.Forms.Pages.UserInfo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserInfoPage : BaseContentPage
	{
		private readonly IResolver resolver;
		public UserInfoPage(IResolver resolver)
		{
			this.resolver = resolver;
			InitializeComponent();
			BindingContext = resolver.Get<UserInfoViewModel>();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// Refresh waits for Initialize so that UserCourses is filled before cards are built.
			await ViewModel.Initialize();
			RefreshCourses();
		}

		private void RefreshCourses()
		{
			// Clearing first keeps repeated appearances from stacking duplicate cards.
			if (StackUserInfoContent.Children.Any())
			{
				StackUserInfoContent.Children.Clear();
			}
			List<UserInfoCourseWrapper> courses = ViewModel.UserCourses;
			for (var i = 0; i < courses.Count; i++)
			{
				var card = new UserInfoTextView
				{
					BindingContext = courses[i]
				};
				// Each card binds to its course wrapper: Text shows Title and the card's Title
				// shows Duration.
				card.SetBinding(UserInfoTextView.TextProperty, "Title");
				card.SetBinding(UserInfoTextView.TitleProperty, "Duration");

				StackUserInfoContent.Children.Add(card);

				// Separators go only between cards, so three courses give card, separator, card,
				// separator, card.
				if (i < courses.Count - 1)
				{
					StackUserInfoContent.Children.Add(new Controls.SeparatorView());
				}
			}
		}

		public UserInfoViewModel ViewModel => BindingContext as UserInfoViewModel;

		private async void BtnEditInfo_OnClicked(object sender, EventArgs e)
		{
			AltaTix.LogAnalytic("UserInfo EditButton clicked", new Dictionary<string, string>());
			UserInfoEditPage page = resolver.Get<UserInfoEditPage>();
			await Navigation.PushAsync(page);
			// The edit page is already pushed when its view model receives the data.
			await page.ViewModel.Init(ViewModel.MyUserInfoItem, ViewModel.MyUserInfoSettings);
		}
	}
}

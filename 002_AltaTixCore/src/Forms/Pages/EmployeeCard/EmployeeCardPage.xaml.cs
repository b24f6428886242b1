/*
 * Builds an employee card: the view model comes from the resolver, is initialized each time the
 * page appears, and then feeds a two-column grid of header and value sections for the username and
 * birthday, followed by a logo. Tapping the photo area opens a user info page resolved the same
 * way.
 */
using System;
using System.Collections.Generic;
using AltaTix.Core.Forms.Pages.StudentCard;
using AltaTix.Core.Forms.Pages.UserInfo;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels;
using AltaTix.Core.ViewModels.CardId;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.EmployeeCard
{
	public partial class EmployeeCardPage : BaseContentPage
	{
		/// <summary>
		/// Kept so the tap handler can resolve the next page.
		/// </summary>
		readonly IResolver resolver;

		public EmployeeCardPage(IResolver resolver)
		{
			this.resolver = resolver;
			InitializeComponent();

			BindingContext = resolver.Get<EmployeeCardViewModel>();
		}

		public EmployeeCardViewModel ViewModel => BindingContext as EmployeeCardViewModel;

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			// Items are built only after initialization, because they read the username and
			// birthday it provides.
			await ViewModel.Initialize();

			InitItems();
		}

		void InitItems()
		{
			var employeeItemList = new List<Tuple<string, string>>();

			if (!string.IsNullOrEmpty(ViewModel.Username))
			{
				employeeItemList.Add(Tuple.Create(ViewModel.TextSource.GetText("EmployeeCardViewModelTitle"), ViewModel.Username));
			}

			if (!string.IsNullOrEmpty(ViewModel.FormattedBirthday))
			{
				employeeItemList.Add(Tuple.Create(ViewModel.TextSource.GetText("BirthdayHeader"), ViewModel.FormattedBirthday));
			}

			//Clear before initializing.
			EmployeeGridItems.Children.Clear();
			// Appearing can happen more than once, so without this clear, rows and sections would
			// pile up.
			EmployeeGridItems.RowDefinitions.Clear();

			for (var i = 0; i < employeeItemList.Count; i++)
			{
				// Even indices fill column 0 and open a new row, and odd indices fill column 1 of
				// that row. For example, index 2 goes to column 0 of row 1.
				var isLeftView = i % 2 == 0;

				if (isLeftView)
				{
					EmployeeGridItems.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				}

				var item = new StudentCardSection
				{
					TextAlignment = isLeftView ? TextAlignment.Start : TextAlignment.End,
					Header = employeeItemList[i].Item1,
					Text = employeeItemList[i].Item2
				};

				EmployeeGridItems.Children.Add(item, isLeftView ? 0 : 1, i / 2);
			}

			// The child count equals the item count here, because the logo is added after it is
			// read. With an odd count, such as 1, the logo goes into the free right cell of the
			// last row, row 0. With an even count, such as 2, the logo gets a new row of its own,
			// row 1.
			int itemCount = EmployeeGridItems.Children.Count;
			int lastRow = itemCount / 2;

			if (itemCount % 2 == 0)
			{
				EmployeeGridItems.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			}

			// The cast requires the resource keyed "FileImageSource" to be this converter type.
			var fileImageSourceConverter = (Converters.FileImageSourceConverter)Application.Current.Resources["FileImageSource"];
			var logo = new Image
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 50,
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(4, 0),
				Aspect = Aspect.AspectFit,
				Source = (ImageSource)fileImageSourceConverter.Convert("logo.png", typeof(ImageSource), null,
					System.Globalization.CultureInfo.CurrentCulture)
			};

			EmployeeGridItems.Children.Add(logo, 1, lastRow);
		}

		async void UploadPhotoGrid_Tapped(object sender, EventArgs e)
		{
			var page = resolver.Get<UserInfoPage>();

			await Navigation.PushAsync(page);
		}
	}
}

/*
 * Shows a student card: the constructor gets its view model from the resolver and, when the
 * backside is off, removes the back frame and the first gesture recognizer of the root grid. Each
 * time the page appears, it awaits the view model's Initialize and then rebuilds a two-column grid
 * of header and value sections, with a logo at the end. Tap handlers open a barcode page in a
 * chosen format or the user info page. A flip animation swaps the front and back frames, guarded
 * by the flipped and flipping fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AltaTix.Core.Forms.Converters;
using AltaTix.Core.Forms.Pages.UserInfo;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Resources;
using AltaTix.Core.ViewModels.CardId;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace AltaTix.Core.Forms.Pages.StudentCard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StudentCardPage : BaseContentPage
	{
		private readonly IResolver resolver;

		public StudentCardPage(IResolver resolver)
		{
			this.resolver = resolver;
			InitializeComponent();

			BindingContext = resolver.Get<StudentCardViewModel>();

			// The front starts visible and the back hidden, because the flip animation assumes
			// this state on the first tap.
			FrameStudentId.Opacity      = 1;
			FrameStudentBackside.Opacity = 0;

			if (!ViewModel.ShowBackside)
			{
				GridRoot.Children.Remove(FrameStudentBackside);
				GridRoot.GestureRecognizers.RemoveAt(0);
			}
		}


		protected override async void OnAppearing()
		{
			base.OnAppearing();

			// Initialize is awaited first so that InitItems reads loaded values. OnAppearing runs
			// on every appearance, so the grid is cleared and rebuilt each time.
			await ViewModel.Initialize();

			InitItems();
		}


		public StudentCardViewModel ViewModel => BindingContext as StudentCardViewModel;


		void InitItems()
		{
			var itemTuples = new List<Tuple<string, string>>();
			var lang = ViewModel.TextSource;

			// Each entry is added only when its value is set, and a default DateTime counts as
			// unset. The order of these checks is the order in the grid.
			if (!string.IsNullOrEmpty(ViewModel.Username))
				itemTuples.Add(Tuple.Create(lang.GetText("StudentNumberHeader"), ViewModel.Username));
			if (ViewModel.VerifiedDate != default(DateTime))
				itemTuples.Add(Tuple.Create(lang.GetText("DateHeader"), ViewModel.VerifiedDate.ToString("d", CultureInfoHelper.GetCultureInfo())));
			if (!string.IsNullOrEmpty(ViewModel.FormattedBirthday))
				itemTuples.Add(Tuple.Create(lang.GetText("BirthdayHeader"), ViewModel.FormattedBirthday));
			if (ViewModel.ExpirationDate != default(DateTime))
				itemTuples.Add(Tuple.Create(lang.GetText("ExpiryDateHeader"), ViewModel.ExpirationDate.ToString("d", CultureInfoHelper.GetCultureInfo())));
			if (ViewModel.HasSchoolCommunity)
				itemTuples.Add(Tuple.Create(lang.GetText("SchoolCommunityHeader"), ViewModel.SchoolCommunityText));

			GridItems.Children.Clear();
			GridItems.RowDefinitions.Clear();

			// Even indexes start a new row in column 0, and odd indexes go to column 1 of row i /
			// 2. For example, index 3 lands at row 1, column 1.
			for (int i = 0; i < itemTuples.Count; i++)
			{
				var newRow    = i % 2 == 0;
				if (newRow)
					GridItems.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				var cardItem  = new StudentCardSection
				{
					TextAlignment = newRow ? TextAlignment.Start : TextAlignment.End,

					Header        = itemTuples[i].Item1,
					Text          = itemTuples[i].Item2
				};

				GridItems.Children.Add(cardItem, newRow ? 0 : 1, i / 2);
			}

			// The children were cleared above, so this count is only the items just added.
			var itemCount = GridItems.Children.Count;
			var     row   = itemCount / 2;

			// With an odd count, the last row has a free right column for the logo. For example, 5
			// items put item 4 at row 2, column 0, and the logo at row 2, column 1. With an even
			// count, the logo gets a new row of its own, row itemCount / 2.
			if (itemCount % 2 == 0)
			{
				GridItems.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			}

			var converter = (Converters.FileImageSourceConverter)Application.Current.Resources["FileImageSource"];

			var logo = new Image
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 50,
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(4, 0),
				Aspect = Aspect.AspectFit,
				Source = (ImageSource)converter.Convert("logo.png", typeof(ImageSource), null, System.Globalization.CultureInfo.CurrentCulture)
			};

			GridItems.Children.Add(logo, 1, row);
		}


		async void BtnValidate_OnClicked(object sender, EventArgs eventArgs)
		{
			await ViewModel.ApproveStudentCard();

			// The button is removed only when Validated is non-null after approval. If it stays
			// null, the button remains for another attempt.
			if (ToolbarItems.Contains(BtnValidate))
			{
				if (ViewModel.Validated != null)
					ToolbarItems.Remove(BtnValidate);
			}
		}


		async void ImgBarcode_OnTapped(object sender, EventArgs e)
		{
			var allBarCodeFormats = (BarcodeFormat[])Enum.GetValues(typeof(BarcodeFormat));

			var btnCancel = ViewModel.TextSource.GetText("Cancel");

			// The user's saved format goes first, then every other enum value in enum order. Each
			// format is listed once, with the saved one on top.
			var formats = new List<BarcodeFormat> { (BarcodeFormat)ViewModel.AuthService.CurrentUser.AppSettings.BarcodeFormat };
			formats.AddRange(allBarCodeFormats.Where(f => !formats.Contains(f)));

			var selection = await DisplayActionSheet("Select a barcode format", btnCancel, null, formats.Select(f => f.ToString("G")).ToArray());
			// Cancel, or dismissing the sheet (null), only closes it; no page is opened.
			if (selection == btnCancel || selection == null)
				return;

			// The choice is matched back by the same "G" name that the sheet displayed.
			var selectedBarCodeFormat = formats.First(f => f.ToString("G") == selection);

			var barcodePage = new BarcodePage(ViewModel, selectedBarCodeFormat);
			await Navigation.PushModalAsync(barcodePage, true);
		}


		async void UploadPhotoGrid_Tapped(object sender, EventArgs e)
		{
			var page = resolver.Get<UserInfoPage>();
			await Navigation.PushAsync(page, true);
		}


		async void StudentCard_Tapped(object sender, EventArgs e)
		{
			if (!ViewModel.ShowBackside)
				return;

			// flipping ignores taps while an animation runs. flipped is toggled before animating,
			// so it names the side being brought into view.
			if (flipping)
				return;

			flipped = !flipped;
			flipping = true;

			var easeIn  = Easing.CubicIn;
			var easeOut = Easing.CubicOut;

			// The current face shrinks to 0.85 and rotates edge-on to ±80 degrees, then it is
			// hidden. The other face starts at the mirrored angle and scale and animates back to 0
			// and 1. Values are set explicitly before and after, so each flip starts and ends from
			// fixed values.
			if (flipped)
			{
				FrameStudentId.RotationY = 0;
				FrameStudentId.Scale = 1;
				await FrameStudentId.ScaleTo(0.85, 125, easeIn);
				await FrameStudentId.RotateYTo(80, 250, easeIn);
				FrameStudentId.Opacity = 0;

				FrameStudentBackside.Scale = 0.85;
				FrameStudentBackside.RotationY = -80;
				FrameStudentBackside.Opacity = 1;
				await FrameStudentBackside.RotateYTo(0, 250, easeOut);
				await FrameStudentBackside.ScaleTo(1, 125, easeOut);
				FrameStudentBackside.RotationY = 0;
				FrameStudentBackside.Scale = 1;
			}
			else
			{
				FrameStudentBackside.RotationY = 0;
				FrameStudentBackside.Scale = 1;
				await FrameStudentBackside.ScaleTo(0.85, 125, easeIn);
				await FrameStudentBackside.RotateYTo(-80, 250, easeIn);
				FrameStudentBackside.Opacity = 0;

				FrameStudentId.Scale = 0.85;
				FrameStudentId.RotationY = 80;
				FrameStudentId.Opacity = 1;
				await FrameStudentId.RotateYTo(0, 250, easeOut);
				await FrameStudentId.ScaleTo(1, 125, easeOut);
				FrameStudentId.RotationY = 0;
				FrameStudentId.Scale = 1;
			}

			flipping = false;

			// The side logged is the one now showing: "Back" after flipping to the backside.
			AltaTix.LogAnalytic("StudentCard Flipped", new Dictionary<string, string>
			{
				{ "Side", !flipped ? "Front" : "Back" }
			});
		}


		/// <summary>
		/// flipped is true while the backside faces the user. flipping is true during an animation.
		/// </summary>
		private bool flipped;
		private bool flipping;
	}
}

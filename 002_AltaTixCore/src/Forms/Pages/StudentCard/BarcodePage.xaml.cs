/*
 * Displays a barcode that the view model renders in the format given at construction, sized to the
 * image control, on a modal page. Rendering runs each time the page appears; a null result shows
 * an error alert and closes the page, and tapping the image also closes it.
 */
using System;
using System.IO;
using AltaTix.Core.ViewModels.CardId;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace AltaTix.Core.Forms.Pages.StudentCard
{
    public partial class BarcodePage : BaseContentPage
    {
        private readonly BarcodeFormat format;

        public BarcodePage(StudentCardViewModel viewModel, BarcodeFormat format)
        {
            InitializeComponent();

            BindingContext = viewModel;
            this.format = format;
        }

        public StudentCardViewModel ViewModel => BindingContext as StudentCardViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The control's current width and height are truncated to whole pixels for the
            // rendered image.
            byte[] img = await ViewModel.CreateBarcode(format, (int)ImgBarcode.Width, (int)ImgBarcode.Height);
            if (img == null)
            {
                await DisplayAlert(ViewModel.TextSource.GetText("Error"), ViewModel.TextSource.GetText("InvalidSelectedBarcodeFormat"), ViewModel.TextSource.GetText("Back"));
                // Returning after the pop keeps the image source from being set with null bytes.
                await Navigation.PopModalAsync();
                return;
            }
            
            // The factory wraps the same bytes in a new stream each time the source is read.
            ImgBarcode.Source = ImageSource.FromStream(() => new MemoryStream(img));
        }

        private async void ImgBarcode_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}

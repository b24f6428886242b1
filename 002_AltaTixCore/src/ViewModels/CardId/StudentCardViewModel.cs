using System;
using System.IO;
using System.Threading.Tasks;
using UMS.Data.Api;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using Xamarin.Forms;
using ZXing;

namespace AltaTix.Core.ViewModels.CardId
{
    /// <summary>
    /// The student's ID card: the card's data, its validation by the student, and its barcode.
    /// </summary>
    public class StudentCardViewModel : BaseCardViewModel
    {
        private readonly IBarcodeGenerator barcodeGenerator;
        private StudentCardItem card;

        public StudentCardViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache, IBarcodeGenerator barcodeGenerator, IScreenInfo screenInfo)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
            this.barcodeGenerator = barcodeGenerator;
            ScreenInfo = screenInfo;
        }

        public IScreenInfo ScreenInfo { get; }

        /// <summary>
        /// From the school's app settings, so the page knows it when it is built.
        /// </summary>
        public bool ShowBackside => AuthService.CurrentUser?.AppSettings?.StudentCardBackside == true;

        /// <summary>
        /// Null until the student has confirmed the card (the banner is hidden then).
        /// </summary>
        public bool? Validated => card?.Validated;

        public string ValidatedText => Validated == null ? null : Translate(Validated == true ? "StudentCardValidated" : "StudentCardNotValidated");

        public DateTime VerifiedDate => card?.VerifiedDate ?? default(DateTime);

        public DateTime ExpirationDate => card?.ExpirationDate ?? default(DateTime);

        public string SchoolCommunityText => card?.SchoolCommunity;

        public bool HasSchoolCommunity => !string.IsNullOrEmpty(SchoolCommunityText);

        public string BarcodeId => card?.BarcodeId;

        /// <summary>
        /// The barcode in the user's saved format.
        /// </summary>
        public ImageSource BarcodeImage { get; private set; }

        public string BacksideText => card?.BacksideText;

        protected override Task Init() => Load(WebService.GetStudentCard);

        public Task ApproveStudentCard() => Load(() => ShowLoadingFor(WebService.ApproveStudentCard, 300));

        /// <summary>
        /// PNG bytes of the barcode id in <paramref name="format"/>, or null if that format cannot
        /// draw it. A view that has no size yet gets a default one.
        /// </summary>
        public Task<byte[]> CreateBarcode(BarcodeFormat format, int width, int height) =>
            barcodeGenerator.CreateBarcode(BarcodeId, format, width > 0 ? width : 600, height > 0 ? height : 300);

        private async Task Load(Func<Task<UmsRawResponse>> call)
        {
            var loaded = await LoadCard<StudentCardItem>(call, c => (c.FullName, c.StudentNumber, c.Birthday));
            if (loaded == null)
                return;

            card = loaded;
            var png = await CreateBarcode((BarcodeFormat)(AuthService.CurrentUser?.AppSettings?.BarcodeFormat ?? 0), 600, 120);
            BarcodeImage = png == null ? null : ImageSource.FromStream(() => new MemoryStream(png));
            OnPropertyChanged(string.Empty);
        }
    }
}

using System;
using System.Threading.Tasks;
using UMS.Data.Api;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Resources;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.CardId
{
    /// <summary>
    /// What both ID cards show: the user's picture, name, user name (or number) and birthday.
    /// </summary>
    public abstract class BaseCardViewModel : BaseViewModel
    {
        protected BaseCardViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public byte[] PictureBytes { get; private set; }

        public bool HasPicture => PictureBytes?.Length > 0;

        public string FullName { get; private set; }

        public string Username { get; private set; }

        public string FormattedBirthday { get; private set; }

        /// <summary>
        /// Loads the card through <paramref name="loadCard"/>, then the picture, and tells the page
        /// that everything changed. A failed call is shown and leaves the card as it was.
        /// </summary>
        protected async Task<T> LoadCard<T>(Func<Task<UmsRawResponse>> loadCard, Func<T, (string fullName, string username, DateTime? birthday)> read)
        {
            var response = await loadCard();
            if (!await CheckResponse(response))
                return default(T);

            var card = response.GetModel<T>();
            var (fullName, username, birthday) = read(card);
            FullName = fullName;
            Username = username;
            FormattedBirthday = birthday?.ToString("d", CultureInfoHelper.GetCultureInfo());

            var picture = await WebService.GetUserPicture();
            if (LoadFirstStage(picture.StatusCode))
                PictureBytes = picture.GetModel<byte[]>();

            OnPropertyChanged(string.Empty);
            return card;
        }

        protected async Task<bool> CheckResponse(UmsRawResponse response)
        {
            if (LoadFirstStage(response.StatusCode))
                return true;

            await ShowDialogBox(new TranslationString(response.StatusCode.ToString("G"), true), "Error", "Ok");
            return false;
        }
    }
}

using System;
using System.Threading.Tasks;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;
using UMS;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Services;
using Xamarin.Forms;

namespace AltaTix.Core.ViewModels.Base
{
    /// <summary>
    /// Base of the page view models: loading in <see cref="Init"/>, focus, translation, dialogs,
    /// toasts and the loading popup.
    /// </summary>
    public abstract class BaseViewModel : ViewModel
    {
        private bool hasInitialized;

        protected BaseViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
        {
            DeviceInfo = deviceInfo;
            WebService = webService;
            Dialogs = dialogs;
            AuthService = authService;
        }

        /// <summary>
        /// The app's theme colours, copied from the app resources at start.
        /// </summary>
        public static Color ColorPrimary { get; set; }

        public static Color ColorSecondary { get; set; }

        public IWebService WebService { get; }

        public IAuthService AuthService { get; }

        public IDeviceInfoService DeviceInfo { get; }

        protected IDialogManager Dialogs { get; }

        public ITranslator TextSource => Translator.Instance;

        public bool HasInitialized
        {
            get => hasInitialized;
            protected set
            {
                if (hasInitialized == value) return;
                hasInitialized = value;
                OnPropertyChanged();
            }
        }

        public virtual bool ShowView => HasInitialized;

        public virtual bool ShowEmptyState => false;

        public bool IsFocused { get; private set; }

        public bool IsLoading { get; private set; }

        /// <summary>
        /// Page title; the text key is the class name plus "Title".
        /// </summary>
        public virtual string TitleTextSource => Translate(GetType().Name + "Title");

        public virtual string EmptyStateTextSource => Translate(GetType().Name + "EmptyStateMessage");

        public string Translate(string key) => TextSource?.GetText(key) ?? key;

        #region Lifecycle

        /// <summary>
        /// Loads the data; pages call it on every appearance, so it runs <see cref="Init"/> each time.
        /// </summary>
        public async Task Initialize()
        {
            await Init();
            HasInitialized = true;
            LoadFinalStage();
        }

        protected virtual Task Init() => Task.CompletedTask;

        /// <summary>
        /// Called after every resolve of this view model.
        /// </summary>
        public virtual void OnResolved()
        {
        }

        public virtual void Focused() => IsFocused = true;

        public virtual void Unfocused() => IsFocused = false;

        /// <summary>
        /// True when the server answered with a successful status.
        /// </summary>
        public bool LoadFirstStage(UMSExceptionCode statusCode) => statusCode.IsSuccessful();

        /// <summary>
        /// Tells the page that what it shows (list or empty state) may have changed.
        /// </summary>
        protected void LoadFinalStage()
        {
            OnPropertyChanged(nameof(ShowView));
            OnPropertyChanged(nameof(ShowEmptyState));
        }

        /// <summary>
        /// False while there is no signed-in user or no network, so no server call is made.
        /// </summary>
        protected bool ReadyToRunWebservice() =>
            !string.IsNullOrEmpty(AuthService?.Token) && DeviceInfo?.IsNetworkAvailable != false;

        #endregion

        #region Dialogs

        public Task<bool> ShowDialogBox(TranslationString message, TranslationString title, TranslationString ok, TranslationString cancel = null) =>
            Dialogs.ShowDialog(title?.Translate(TextSource), message?.Translate(TextSource), ok?.Translate(TextSource), cancel?.Translate(TextSource));

        /// <summary>
        /// The buttons are shown as given (already translated), and the chosen one is returned.
        /// </summary>
        public Task<string> ShowActionSheet(string title, string cancel, params string[] buttons) =>
            Dialogs.ShowActionSheet(title, cancel, buttons);

        public IDisposable ShowToast(string key, ToastLevel level) =>
            Dialogs.ShowToast(Translate(key), TimeSpan.FromSeconds(3), level);

        public void ShowLoading(string key = "Loading")
        {
            IsLoading = true;
            Dialogs.ShowLoading(Translate(key));
        }

        public void HideLoading()
        {
            IsLoading = false;
            Dialogs.HideLoading();
        }

        /// <summary>
        /// Runs the work and shows the loading popup only if it takes longer than <paramref name="delayMs"/>.
        /// </summary>
        protected Task<T> ShowLoadingFor<T>(Func<Task<T>> work, int delayMs = 0, string textKey = "Loading") =>
            TaskHelper.LongRunLoading(work(), this, delayMs, textKey);

        protected Task ShowLoadingFor(Action work, int delayMs = 0, string textKey = "Loading") =>
            ShowLoadingFor(() =>
            {
                work();
                return Task.FromResult(true);
            }, delayMs, textKey);

        #endregion
    }
}

namespace AltaTix.Core.ViewModels.Settings
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using UMS.Common.App;
    using UMS.Data.Api.Interfaces;
    using UMS.Data.Models.App;

    using AltaTix.Core.Events;
    using AltaTix.Core.Events.Commands;
    using AltaTix.Core.Helpers;
    using AltaTix.Core.Interfaces;
    using AltaTix.Core.Interfaces.Services;
    using AltaTix.Core.ViewModels.Base;

    /// <summary>
    /// The settings view model.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {

        /// <summary>
        /// The app tokens.
        /// </summary>
        private List<AppTokenItem> appTokens;

        /// <summary>
        /// The _menu service.
        /// </summary>
        private readonly IMenuService menuService;

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsViewModel"/> class.
        /// </summary>
        /// <param name="deviceInfo">
        /// The device info.
        /// </param>
        /// <param name="webService">
        /// The web service.
        /// </param>
        /// <param name="dialogs">
        /// The dialogs.
        /// </param>
        /// <param name="fileManager">
        /// The file manager.
        /// </param>
        /// <param name="menuService">
        /// The menu service.
        /// </param>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="authService">
        /// The auth service.
        /// </param>
        /// <param name="cache">
        /// The cache.
        /// </param>
        public SettingsViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IMenuService menuService, IEventAggregator eventAggregator, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
            this.menuService = menuService;
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The init.
        /// </summary>
        protected override async Task Init()
        {
            Forms.AltaTix.LogAnalytic("Settings viewed", new Dictionary<string, string>());
            var moduleResult = await this.WebService.GetAppTokens();
            var status = moduleResult.StatusCode;

            // The model is read before the status check, so appTokens may hold whatever GetModel
            // returns for a failed response.
            this.appTokens = moduleResult.GetModel<List<AppTokenItem>>();

            // When the first stage fails, the expiry filter is skipped.
            if (!this.LoadFirstStage(status))
            {
                return;
            }

            // Only tokens whose expiry is after the current time are kept.
            this.appTokens = this.appTokens.Where(i => i.ExpirationDate > Time.Now).ToList();
        }

        /// <summary>
        /// Gets a value indicating whether show feedback button.
        /// </summary>
        public bool ShowFeedbackButton 
        {
            get
            {
                var user = this.AuthService.CurrentUser;

                // The button shows unless the user's setting explicitly says false; a missing user
                // or missing settings still shows it.
                return user?.AppSettings?.AppMenuSettings?.Feedback != false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is analytics enabled.
        /// </summary>
        public bool IsAnalyticsEnabled
        {
            // A stored null counts as disabled.
            get { return Settings.CollectAnalytics == true; }

            set
            {
                // Comparing with the getter treats a stored null as false, so setting false on a
                // null value neither writes nor notifies.
                if (this.IsAnalyticsEnabled == value)
                {
                    return;
                }

                Settings.CollectAnalytics = value;
                this.OnPropertyChanged(nameof(this.IsAnalyticsEnabled));
            }
        }

        /// <summary>
        /// The open feedback dialog.
        /// </summary>
        public async Task OpenFeedbackDialog()
        {
            // The feedback screen opens only when the user confirms the dialog.
            if (await this.ShowDialogBox("FeedbackMessage", "Info", "Ok", "Cancel"))
            {
                this.DeviceInfo.HockeyAppFeedback();
            }
        }

        /// <summary>
        /// The get menu order items.
        /// </summary>
        public async Task<MenuType[]> GetMenuOrderItems()
        {
            return (await this.menuService.LoadItems()).ToArray();
        }

        /// <summary>
        /// The move menu item.
        /// </summary>
        /// <param name="srcIndex">
        /// The src index.
        /// </param>
        /// <param name="dstIndex">
        /// The dst index.
        /// </param>
        public async Task<MenuType[]> MoveMenuItem(int srcIndex, int dstIndex)
        {
            var mainMenuItems = (await this.menuService.LoadItems()).ToList();

            var item = mainMenuItems[srcIndex];
            mainMenuItems.RemoveAt(srcIndex);
            // The insert index applies after removal; moving index 1 to 3 in [A,B,C,D] gives
            // [A,C,D,B].
            mainMenuItems.Insert(dstIndex, item);

            var arr = mainMenuItems.ToArray();
            await this.menuService.SaveItems(arr);
            // The same list is announced after the array is saved, so listeners get the saved
            // order.
            this.eventAggregator.SendMessage(new MainMenuItemsChanged(mainMenuItems));
            return arr;
        }
    }
}

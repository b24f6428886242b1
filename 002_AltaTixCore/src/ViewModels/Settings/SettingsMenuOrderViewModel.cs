namespace AltaTix.Core.ViewModels.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;

    using UMS.Data.Api.Interfaces;

    using AltaTix.Core.Events;
    using AltaTix.Core.Events.Commands;
    using AltaTix.Core.Interfaces;
    using AltaTix.Core.Interfaces.Services;
    using AltaTix.Core.ViewModels.Base;

    using MenuType = UMS.Common.App.MenuType;

    /// <summary>
    /// The settings menu order view model.
    /// </summary>
    public class SettingsMenuOrderViewModel : BaseViewModel
    {
        /// <summary>
        /// The menu service.
        /// </summary>
        private readonly IMenuService menuService;

        /// <summary>
        /// The aggregator.
        /// </summary>
        private readonly IEventAggregator aggregator;

        public ObservableCollection<MainMenuOrderItem> Items { get; } = new ObservableCollection<MainMenuOrderItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsMenuOrderViewModel"/> class.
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
        /// <param name="authService">
        /// The auth service.
        /// </param>
        /// <param name="menuService">
        /// The menu service.
        /// </param>
        /// <param name="aggregator">
        /// The aggregator.
        /// </param>
        /// <param name="cache">
        /// The cache.
        /// </param>
        public SettingsMenuOrderViewModel(
            IDeviceInfoService deviceInfo,
            IWebService webService,
            IDialogManager dialogs,
            IFileManager fileManager,
            IAuthService authService,
            IMenuService menuService,
            IEventAggregator aggregator,
            IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
            this.menuService = menuService;
            this.aggregator = aggregator;
        }

        /// <summary>
        /// Gets the title text source.
        /// </summary>
        public override string TitleTextSource => this.Translate("SettingsViewModelTitle");

        /// <summary>
        /// The init.
        /// </summary>
        protected override async Task Init()
        {
            var mainMenuItems = await this.menuService.LoadItems();
            foreach (var item in mainMenuItems)
            {
                this.Items.Add(new MainMenuOrderItem(this, item));
            }

            // The handler is attached only after the initial items are added, so loading the
            // stored order does not save and announce it again.
            this.Items.CollectionChanged += this.ItemsOnCollectionChanged;
        }
        
        /// <summary>
        /// The items on collection changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private async void ItemsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The order is copied into an array before the save is awaited, so the saved and
            // announced order match even if the list changes meanwhile.
            var mainMenuItems = this.Items.Select(i => i.Item).ToArray();
            // Being async void, an exception from the save cannot be awaited by the caller and
            // reaches the synchronization context instead.
            await this.menuService.SaveItems(mainMenuItems);
            this.aggregator.SendMessage(new MainMenuItemsChanged(mainMenuItems.ToList()));
            Forms.AltaTix.LogAnalytic("Settings Menu order changed", new Dictionary<string, string>());
        }
    }
}

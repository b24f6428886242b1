/*
 * Feeds the side menu with the signed-in user's name and menu entries, and forwards pending push
 * notifications to the page through its own NotificationReceived event. The constructor attaches
 * three listeners: new notifications, menu-change messages that rebuild the entries, and auth
 * changes, which detach all three again. A pending notification is read from the notification
 * service and cleared there before it is raised.
 */
using System;
using System.Threading.Tasks;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Events;
using AltaTix.Core.Events.Commands;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.Menu
{
    /// <summary>
    /// The side menu: the user's name, the menu entries and the push notifications to act on.
    /// </summary>
    public class MenuViewModel : BaseViewModel
    {
        private readonly IMenuService menuService;
        private readonly INotificationService notificationService;
        /// <summary>
        /// Handle for the MainMenuItemsChanged subscription; disposing it ends menu reloads for
        /// this instance.
        /// </summary>
        private readonly IDisposable menuChanged;
        private string nameText;
        private MenuWrapper[] menuItems;

        public MenuViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache, IMenuService menuService,
            INotificationService notificationService, IEventAggregator aggregator)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
            this.menuService = menuService;
            this.notificationService = notificationService;
            notificationService.NotificationReceived += OnNotificationReceived;
            // The async lambda reloads the entries whenever the menu-change message is published.
            menuChanged = aggregator.Subscribe<MainMenuItemsChanged>(async m => await LoadMenu());
            authService.AuthChanged += OnAuthChanged;
        }

        public event EventHandler<BaseNotificationItem> NotificationReceived;

        public string NameText
        {
            get => nameText;
            private set
            {
                nameText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The menu entries, Settings and Log out last.
        /// </summary>
        public MenuWrapper[] MenuItems
        {
            get => menuItems;
            private set
            {
                menuItems = value;
                OnPropertyChanged();
            }
        }

        protected override async Task Init()
        {
            NameText = AuthService.Username;
            await LoadMenu();
            // A notification that came while no menu listened is handled now.
            OnNotificationReceived(this, EventArgs.Empty);
        }

        /// <summary>
        /// Completes synchronously; the Task return only suits callers that await it.
        /// </summary>
        public Task LogMeOut()
        {
            AuthService.Logout();
            return Task.CompletedTask;
        }

        private async Task LoadMenu() => MenuItems = await menuService.CreateMenuItems();

        private void OnNotificationReceived(object sender, EventArgs e)
        {
            var notification = notificationService.GetNotification();
            if (notification == null)
                return;

            // The notification is cleared before the event is raised, so it is handled once even
            // if Init drains it again later.
            notificationService.SetNotification(null);
            NotificationReceived?.Invoke(this, notification);
        }

        /// <summary>
        /// The app builds a new main page on every sign-in or sign-out, so this menu stops listening.
        /// </summary>
        private void OnAuthChanged(object sender, EventArgs e)
        {
            // All three handlers attached in the constructor are removed, so this instance no
            // longer reacts to notifications, menu changes or later auth changes.
            notificationService.NotificationReceived -= OnNotificationReceived;
            menuChanged.Dispose();
            AuthService.AuthChanged -= OnAuthChanged;
        }
    }
}

/*
 * Runs the side menu of the main flyout page: it opens the chosen menu entry in the detail area,
 * logs out for entries that have no page type, and sends incoming push notifications to the
 * matching screen. The constructor sets the resolved menu view model as binding context and
 * subscribes to its notification event, which is then dispatched by notification type. The news,
 * timetable and grades handlers first ask the injected validator whether that menu type is
 * allowed, and show a forbidden dialog if it is not. MainPage must be assigned before any
 * selection or notification arrives, since all navigation goes through it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UMS.Common;
using UMS.Common.App;
using UMS.Data.Api;
using UMS.Data.Models;
using UMS.Data.Models.App.Notifications;
using AltaTix.Core.Forms.Pages.News;
using AltaTix.Core.Forms.Pages.Grades;
using AltaTix.Core.Forms.Pages.TimeTable;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.Services;
using AltaTix.Core.ViewModels.Base;
using AltaTix.LocalizationResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Main
{
    public partial class SidebarPage : BaseContentPage
    {
        /// <summary>
        /// Set only around the preselection in OnAppearing, so that the ItemSelected event raised
        /// by that assignment returns before navigating.
        /// </summary>
        private bool programmaticChange;
        private readonly IMenuTypeValidatorService validator;
        private MainPage mainPage;

        public SidebarPage(IResolver resolver, IMenuTypeValidatorService validator)
        {
            this.validator = validator;
            InitializeComponent();

            // Init BindingContext
            BindingContext = resolver.Get<ViewModels.Menu.MenuViewModel>();
            ViewModel.NotificationReceived += PushNotificationReceived;
        }

        #region Logic

        private async void PushNotificationReceived(object sender, BaseNotificationItem notification)
        {
            // Only push notifications are handled, and other notification items are ignored with
            // no dialog.
            if (notification is PushNotificationItem item)
            {
                var model = item.PushNotification;
                AltaTix.LogAnalytic("Sidebar Handle push notification", new System.Collections.Generic.Dictionary<string, string>
                {
                    ["Type"] = model.Type.ToString(),
                });
                switch (model.Type)
                {
                    // This type ends handling with no navigation and no dialog.
                    case NotificationType.PUSH_INTROM:
                        return;

                    case NotificationType.PUSH_NEWS:
                        await HandleNewsNotification((NewsPushNotification)model);
                        return;

                    case NotificationType.PUSH_TIME_TABLE_CHANGED:
                        await HandleTimetableChangedNotification((TimetableChangedPushNotification)model);
                        return;

                    case NotificationType.PUSH_GRADES:
                        await HandleGradesNotification((GradesPushNotification)model);
                        return;

                    case NotificationType.PUSH_ALERT:
                        await HandleAlertNotification((AlertPushNotification)model);
                        return;
                }

                // Reached only when the type matches none of the cases above.
                await ViewModel.ShowDialogBox("UnknownPushMessage", "Info", "Ok");
            }
        }

        private async Task HandleNewsNotification(NewsPushNotification notification)
        {
            //Validate
            if (!validator.ValidMenuType(MenuType.News))
            {
                await ViewModel.ShowDialogBox("Forbidden", "Error", "Back");
                return;
            }

            // Work
            var response = await TaskHelper.LongRunLoading(ViewModel.WebService.GetNewsEntity(notification.NewsId), ViewModel, 400);
            // A false result from LoadFirstStage for the fetched status code stops the flow before
            // any page change.
            if (!ViewModel.LoadFirstStage(response.StatusCode))
            {
                await ViewModel.ShowDialogBox("InvalidNewsEntity", "Warning", "Ok");
                return;
            }

            // Make Action
            var model = response.GetModel<NewsItem>();
            // The detail area is switched to the news list first, and the 100 ms wait comes before
            // MainPage.Detail is read, so the details page is pushed onto that news page's stack.
            // The cast throws if Detail is not a NavigationPage.
            MainPage.ShowView(typeof(NewsPage));
            await Task.Delay(100);

            // Push new page
            var page = ((NavigationPage)MainPage.Detail).CurrentPage;
            var detailsPage = new NewsDetailsPage();
            detailsPage.Initialize(new ViewModels.News.NewsItemWrap(model));
            await page.Navigation.PushAsync(detailsPage);
        }

        private async Task HandleTimetableChangedNotification(TimetableChangedPushNotification notification)
        {
            if (!validator.ValidMenuType(MenuType.TimeTable))
            {
                await ViewModel.ShowDialogBox("Forbidden", "Error", "Back");
                return;
            }

            MainPage.ShowView(typeof(TimeTablePage));
        }

        private async Task HandleGradesNotification(GradesPushNotification notification)
        {
            if (!validator.ValidMenuType(MenuType.Grades))
            {
                await ViewModel.ShowDialogBox("Forbidden", "Error", "Back");
                return;
            }

            MainPage.ShowView(typeof(GradesTabbedPage));
        }

        private async Task HandleAlertNotification(AlertPushNotification notification)
        {
            // Alerts skip the permission check and only show the notification's own message.
            await ViewModel.ShowDialogBox(new TranslationString(notification.Message, true), "Alert", "Continue");
        }

        protected override async void OnAppearing()
        {
            Padding = new Thickness(0);
            base.OnAppearing();
            await ViewModel.Initialize();
            // This runs only on non-Android platforms when items exist and nothing is selected. It
            // highlights the first item, with the flag set so the selection handler does not open
            // it. Android is excluded because its handler clears the selection every time.
            if (Device.RuntimePlatform != Device.Android && ViewModel.MenuItems?.Any() == true && LstMenuItems.SelectedItem == null)
            {
                programmaticChange = true;
                LstMenuItems.SelectedItem = ViewModel.MenuItems[0];
                programmaticChange = false;
            }
        }

        #endregion

        #region Properties

        public ViewModels.Menu.MenuViewModel ViewModel => BindingContext as ViewModels.Menu.MenuViewModel;

        public MainPage MainPage
        {
            get => mainPage;
            set
            {
                // Assigning the same instance again raises no PropertyChanged.
                if (Equals(mainPage, value))
                    return;

                mainPage = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Events

        private async void LstMenuItems_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection, such as the one from the Android clear below, ends here.
            if (!(e.SelectedItem is ViewModels.Menu.MenuWrapper wrap))
                return;

            //Deselect
            if (Device.RuntimePlatform == Device.Android)
                LstMenuItems.SelectedItem = null;

            // The preselection from OnAppearing stops here, after Android has cleared it, so no
            // page is opened for it.
            if (programmaticChange)
                return;

            // The flyout is closed first, and the 100 ms wait comes before the detail or session
            // is changed.
            MainPage.IsPresented = false;
            await Task.Delay(100);
            // An entry with no page type is treated as logout, which is delayed a further 500 ms
            // before LogMeOut runs.
            if (wrap.PageType == null)
            {
                await Task.Delay(500);
                await ViewModel.LogMeOut();
            }
            else
                MainPage.ShowView(wrap.PageType);
        }

        #endregion
    }
}

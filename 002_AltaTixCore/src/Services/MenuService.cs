/*
 * Builds the side menu for the signed-in user by merging the server's menu order with a locally
 * saved order, keeping only the types the validator allows for this user. LoadFinalList produces
 * the merged, ordered list of MenuType values. CreateMenuItems turns each of those into a
 * MenuWrapper with an icon path and a page type, then appends Settings and Log out. LoadItems and
 * SaveItems let callers read the merged order and store a new local order, which later loads then
 * reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UMS.Common.App;
using AltaTix.Core.Forms.Pages.Absence;
using AltaTix.Core.Forms.Pages.CallInSick;
using AltaTix.Core.Forms.Pages.ChangePassword;
using AltaTix.Core.Forms.Pages.EmployeeCard;
using AltaTix.Core.Forms.Pages.Grades;
using AltaTix.Core.Forms.Pages.Homework;
using AltaTix.Core.Forms.Pages.Lending;
using AltaTix.Core.Forms.Pages.Links;
using AltaTix.Core.Forms.Pages.MyAbsence;
using AltaTix.Core.Forms.Pages.News;
using AltaTix.Core.Forms.Pages.Parking;
using AltaTix.Core.Forms.Pages.SchoolInfo;
using AltaTix.Core.Forms.Pages.Settings;
using AltaTix.Core.Forms.Pages.Sms;
using AltaTix.Core.Forms.Pages.SmsAlert;
using AltaTix.Core.Forms.Pages.StudentCard;
using AltaTix.Core.Forms.Pages.TimeTable;
using AltaTix.Core.Forms.Pages.UserInfo;
using AltaTix.Core.Forms.Pages.Vouchers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Resources.Image;
using AltaTix.Core.ViewModels.Menu;

namespace AltaTix.Core.Services
{
    public class MenuService : IMenuService
    {
        private readonly IAuthService authService;
        private readonly ILocalMenuService localMenuService;
        private readonly ITranslator translator;
        private readonly IDeviceInfoService deviceInfo;
        private readonly IMenuTypeValidatorService validator;

        public MenuService(
            IAuthService authService,
            ILocalMenuService localMenuService,
            ITranslator translator,
            IDeviceInfoService deviceInfo,
            IMenuTypeValidatorService validator)
        {
            this.authService = authService;
            this.localMenuService = localMenuService;
            this.translator = translator;
            this.deviceInfo = deviceInfo;
            this.validator = validator;
        }

        public async Task<MenuWrapper[]> CreateMenuItems()
        {
            var items = await LoadFinalList();

            // The platform-specific asset folder is a prefix, and each icon path is this prefix
            // followed by a file name.
            var folder = ImageHelper.GetNativeFolderForAssets(deviceInfo);

            var list = items
                .Select(CreateWrapper)
                .ToList();

            // Settings and Log out are added after the user's items, so they always stay at the
            // end and are never validated or reordered; Log out is given no page type.
            list.Add(new MenuWrapper(translator, "MenuSettings", $"{folder}settings.png", typeof(SettingsPage)));
            list.Add(new MenuWrapper(translator, "MenuLogOut", $"{folder}logout.png"));

            return list.ToArray();
        }

        /// <summary>
        /// Returns the menu types to show, in display order: the saved local order wins wherever it
        /// still matches what the server and the validator allow.
        /// </summary>
        private async Task<List<MenuType>> LoadFinalList()
        {
            // Throws when there is no current user or its AppSettings is null, so this needs a
            // completed sign-in.
            var appSettings = authService.CurrentUser?.AppSettings ?? throw new InvalidOperationException("Missing authenticated user");
            // Both lists are filtered through the validator and de-duplicated, so every later
            // comparison works on distinct, allowed types.
            var serverList = appSettings.AppMenuListOrder?.Where(validator.ValidMenuType).Distinct().ToList();
            var local = await localMenuService.LoadItems();
            var listFinal = (local ?? Array.Empty<MenuType>()).Where(validator.ValidMenuType).Distinct().ToList();

            // A missing or empty server order falls back to every MenuType value in ascending
            // numeric order, still filtered by the validator.
            if (serverList == null || !serverList.Any())
            {
                serverList = Enum.GetValues(typeof(MenuType)).OfType<MenuType>().OrderBy(t => (int)t).Where(validator.ValidMenuType).ToList();
            }

            if (listFinal.Any())
            {
                // Because both lists are distinct, equal counts plus every server type being
                // present locally means the two hold the same set, and the local order is then
                // kept untouched; only a real set difference triggers FixLocal.
                if (serverList.Count != listFinal.Count || serverList.Any(t => !listFinal.Contains(t)))
                {
                    listFinal = FixLocal(listFinal, serverList).ToList();
                }
            }
            else
            {
                // With no saved local order, the server order is used as is.
                listFinal = serverList.ToList();
            }

            return listFinal;
        }

        /// <summary>
        /// The translation key is "Menu" followed by the enum name, e.g. MenuType.News gives
        /// "MenuNews"; the type itself is also passed so the wrapper carries it.
        /// </summary>
        private MenuWrapper CreateWrapper(MenuType type) => new MenuWrapper(
            translator,
            $"Menu{type:G}",
            GetIconUri(type),
            GetPageType(type),
            type);

        private string GetIconUri(MenuType type)
        {
            var folder = ImageHelper.GetNativeFolderForAssets(deviceInfo);
            switch (type)
            {
                case MenuType.News:
                    return $"{folder}newspaper.png";

                case MenuType.Grades:
                    return $"{folder}menugrades.png";

                case MenuType.TimeTable:
                    return $"{folder}calendar.png";

                case MenuType.Homework:
                    return $"{folder}book.png";

                case MenuType.Absence:
                    return $"{folder}absence.png";

                case MenuType.StudentCard:
                    return $"{folder}creditcard.png";

                case MenuType.EmployeeCard:
                    return $"{folder}creditcard.png";

                case MenuType.Parking:
                    return $"{folder}parkzone.png";

                case MenuType.UserInfo:
                    return $"{folder}user.png";

                case MenuType.MyAbsence:
                    return $"{folder}absence.png";

                case MenuType.Links:
                    return $"{folder}link.png";

                case MenuType.Sms:
                    return $"{folder}smssend.png";

                case MenuType.ChangePassword:
                    return $"{folder}password.png";

                case MenuType.CallInSick:
                    return $"{folder}callinsick.png";

                case MenuType.SchoolInfo:
                    return $"{folder}info.png";

                case MenuType.SmsAlerts:
                    return $"{folder}alert.png";

                case MenuType.Lending:
                    return $"{folder}book.png";

                case MenuType.Vouchers:
                    return $"{folder}ticket.png";

                // LoadFinalList keeps only types the validator approves, and the validator's table
                // has exactly the eighteen types handled here, so this throwing branch is not
                // reached from CreateMenuItems.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        private Type GetPageType(MenuType type)
        {
            switch (type)
            {
                case MenuType.News:
                    return typeof(NewsPage);

                case MenuType.Grades:
                    return typeof(GradesTabbedPage);

                case MenuType.TimeTable:
                    return typeof(TimeTablePage);

                case MenuType.Homework:
                    return typeof(HomeworkPage);

                case MenuType.Absence:
                    return typeof(AbsenceDatesPage);

                case MenuType.StudentCard:
                    return typeof(StudentCardPage);

                case MenuType.EmployeeCard:
                    return typeof(EmployeeCardPage);

                case MenuType.Parking:
                    return typeof(ParkingPage);

                case MenuType.UserInfo:
                    return typeof(UserInfoPage);

                case MenuType.MyAbsence:
                    return typeof(MyAbsenceTabbedPage);

                case MenuType.Links:
                    return typeof(LinksPage);

                case MenuType.SmsAlerts:
                    return typeof(SmsAlertDepartmentPage);

                case MenuType.Sms:
                    return typeof(SmsTabbedPage);

                case MenuType.ChangePassword:
                    return typeof(ChangePasswordPage);

                case MenuType.CallInSick:
                    return typeof(CallInSickChoicePage);

                case MenuType.SchoolInfo:
                    return typeof(SchoolInfoTabbedPage);

                case MenuType.Lending:
                    return typeof(LendingPage);

                case MenuType.Vouchers:
                    return typeof(VouchersPage);

                // Unlike GetIconUri, an unhandled type yields null here instead of throwing.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Keeps the local order for types the server still lists, then appends server types
        /// missing locally in server order; e.g. local [Grades, News, Links] with server [News,
        /// TimeTable, Grades] gives [Grades, News, TimeTable].
        /// </summary>
        private static IEnumerable<MenuType> FixLocal(List<MenuType> local, List<MenuType> server)
        {
            foreach (var type in local)
            {
                if (server.Contains(type))
                {
                    yield return type;
                }
            }

            foreach (var type in server)
            {
                if (!local.Contains(type))
                {
                    yield return type;
                }
            }
        }

        /// <summary>
        /// Returns the same merged, validated order that CreateMenuItems uses, without building
        /// wrappers.
        /// </summary>
        public async Task<IEnumerable<MenuType>> LoadItems()
        {
            return await LoadFinalList();
        }

        /// <summary>
        /// The order is stored without validation; invalid or duplicate entries are dropped on the
        /// next LoadFinalList, and allowed server types missing from it are appended there by
        /// FixLocal.
        /// </summary>
        public async Task SaveItems(IEnumerable<MenuType> items)
        {
            await localMenuService.SaveItems(items.ToArray());
        }
    }
}

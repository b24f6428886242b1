/*
 * Loads and saves the user's ordering of menu entries as a JSON list of enum names, and keeps the
 * last loaded or saved array in memory. On first load it prefers the legacy file, whose older item
 * names are mapped to the current enum. The mapped list is written to the current file and the
 * legacy file is deleted. Saving replaces both the file and the cached array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UMS.Common.App;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.Resources.JsonParse;

namespace AltaTix.Core.Services
{
    public class LocalMenuService : ILocalMenuService
    {
        private readonly IFileManager fileManager;

        /// <summary>
        /// Cache. It stays null until a load finds a file or SaveItems runs.
        /// </summary>
        private MenuType[] items;

        public LocalMenuService(IFileManager fileManager)
        {
            this.fileManager = fileManager;
        }

        public async Task<MenuType[]> LoadItems()
        {
            // If both files are missing or empty, null is returned and nothing is cached, so the
            // next call reads the disk again. Because the legacy file is deleted after migration,
            // later reads fall through to the current file.
            return items ?? (items = await GetOldItems() ?? await GetNewItems());
        }

        private async Task<MenuType[]> GetNewItems()
        {
            var json = await fileManager.ReadFromFile("Menu.JSON");
            // Names that no longer parse as MenuType are dropped rather than failing the load.
            return string.IsNullOrEmpty(json) ? null : ConvertNamesToEnum(JsonHandler.DeserializeObject<List<string>>(json)).ToArray();
        }

        private async Task<MenuType[]> GetOldItems()
        {
            var json = await fileManager.ReadFromFile("MenuOrder.JSON");
            if (string.IsNullOrEmpty(json)) return null;

            var oldMenu = JsonHandler.DeserializeObject<List<string>>(json);
            // Entries drop out at either stage. For example, ["News","Foo"] becomes
            // [MenuType.News], because "Foo" does not parse.
            var menuTypes = ConvertOldNamesToEnum(oldMenu)
                .Select(ParseToNewItem)
                .Where(t => t.HasValue)
                .Select(t => t.Value)
                .ToArray();

            // SaveItems also sets the cache. The legacy file is removed only after the new file
            // has been written.
            await SaveItems(menuTypes);
            await fileManager.DeleteFile("MenuOrder.JSON");
            return menuTypes;
        }

        /// <summary>
        /// Two legacy values change name: AbsenceUserStatistic becomes MyAbsence and Password
        /// becomes ChangePassword. Any unlisted value returns null, so the caller filters it out.
        /// </summary>
        private static MenuType? ParseToNewItem(MainMenuItem item)
        {
            switch (item)
            {
                case MainMenuItem.News:
                    return MenuType.News;
                case MainMenuItem.Grades:
                    return MenuType.Grades;
                case MainMenuItem.TimeTable:
                    return MenuType.TimeTable;
                case MainMenuItem.Homework:
                    return MenuType.Homework;
                case MainMenuItem.Absence:
                    return MenuType.Absence;
                case MainMenuItem.StudentCard:
                    return MenuType.StudentCard;
                case MainMenuItem.EmployeeCard:
                    return MenuType.EmployeeCard;
                case MainMenuItem.Parking:
                    return MenuType.Parking;
                case MainMenuItem.UserInfo:
                    return MenuType.UserInfo;
                case MainMenuItem.AbsenceUserStatistic:
                    return MenuType.MyAbsence;
                case MainMenuItem.Links:
                    return MenuType.Links;
                case MainMenuItem.Sms:
                    return MenuType.Sms;
                case MainMenuItem.SmsAlert:
                    return MenuType.SmsAlerts;
                case MainMenuItem.Password:
                    return MenuType.ChangePassword;
                case MainMenuItem.CallInSick:
                    return MenuType.CallInSick;
                case MainMenuItem.SchoolInformation:
                    return MenuType.SchoolInfo;
                default:
                    break;
            }

            return null;
        }

        public async Task SaveItems(MenuType[] menuItems)
        {
            // The "G" format writes enum names, which ConvertNamesToEnum parses back on load.
            var list = menuItems.Select(i => i.ToString("G")).ToList();
            await fileManager.SaveFile(list, "Menu.JSON");
            items = menuItems;
        }

        public async Task<bool> HasLocalCollection()
        {
            // Returns true even for an empty file, in which case LoadItems can still return null.
            if (await fileManager.ExistsFile("Menu.JSON")) return true;
            if (await fileManager.ExistsFile("MenuOrder.JSON")) return true;

            return false;
        }

        private static IEnumerable<MenuType> ConvertNamesToEnum(IEnumerable<string> names)
        {
            foreach (var name in names)
            {
                if (Enum.TryParse<MenuType>(name, out var item))
                    yield return item;
            }
        }

        private static IEnumerable<MainMenuItem> ConvertOldNamesToEnum(IEnumerable<string> names)
        {
            foreach (var name in names)
                if (Enum.TryParse<MainMenuItem>(name, out var item))
                    yield return item;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.Resources.JsonParse;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.ViewModels.Changelog
{
    /// <summary>
    /// The release notes from the changelog feed, one entry per version up to the installed one,
    /// newest first.
    /// </summary>
    public class ChangelogViewModel : BaseViewModel
    {
        private const string FeedUrl = "http://changelog.example/api/log?categoryid=3";

        public ChangelogViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public IEnumerable<ChangelogVersion> ChangelogEntries { get; private set; } = Enumerable.Empty<ChangelogVersion>();

        protected override async Task Init()
        {
            string json;
            using (var http = new HttpClient())
            {
                try
                {
                    var response = await http.GetAsync(FeedUrl);
                    // Without the feed (offline or refused) the list stays as it was.
                    if (!response.IsSuccessStatusCode)
                        return;
                    json = await response.Content.ReadAsStringAsync();
                }
                catch (HttpRequestException)
                {
                    return;
                }
            }

            var items = JsonHandler.DeserializeObject<List<ChangelogLogItem>>(json);
            var installed = ParseVersion(DeviceInfo.AppVersion);
            ChangelogEntries = items
                .GroupBy(i => i.BuildVersion)
                .Where(g => installed == null || ParseVersion(g.Key)?.CompareTo(installed) <= 0)
                .OrderByDescending(g => ParseVersion(g.Key))
                .Select(g =>
                {
                    var version = new ChangelogVersion(g.Key, g.Max(i => i.ReleaseDate));
                    foreach (var item in g)
                        version.AddItem(item);
                    return version;
                })
                .ToList();
        }

        /// <summary>
        /// Compared as version numbers, so 1.10 is above 1.9; null when unreadable (an unreadable
        /// installed version shows every entry).
        /// </summary>
        private static Version ParseVersion(string text) => Version.TryParse(text, out var v) ? v : null;
    }
}

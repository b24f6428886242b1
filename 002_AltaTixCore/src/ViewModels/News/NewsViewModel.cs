/*
 * Fetches the school's news from the server and wraps each article in a NewsItemWrap for the list,
 * with ShowView and ShowEmptyState chosen by the count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.News
{
    /// <summary>
    /// The school's news, newest first.
    /// </summary>
    public class NewsViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty so the Count checks are safe before Init.
        /// </summary>
        private List<NewsItemWrap> newsItemWraps = new List<NewsItemWrap>();

        public NewsViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public List<NewsItemWrap> NewsItemWraps
        {
            get => newsItemWraps;
            private set
            {
                newsItemWraps = value;
                OnPropertyChanged();
            }
        }

        public override bool ShowView => HasInitialized && NewsItemWraps.Count > 0;

        public override bool ShowEmptyState => HasInitialized && NewsItemWraps.Count == 0;

        protected override async Task Init()
        {
            var response = await WebService.GetNews();
            // A refused status or a null model becomes an empty list, so NewsItemWraps is always a
            // list, possibly empty.
            var items = (LoadFirstStage(response.StatusCode) ? response.GetModel<List<NewsItem>>() : null) ?? new List<NewsItem>();
            // The wrappers keep the server's order; nothing here sorts them.
            NewsItemWraps = items.Select(n => new NewsItemWrap(n)).ToList();
        }
    }
}

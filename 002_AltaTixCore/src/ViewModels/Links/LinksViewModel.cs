/*
 * Fetches the school's links from the server and exposes them as a list, with ShowView and
 * ShowEmptyState choosing between the list and the empty page by its count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.Links
{
    /// <summary>
    /// The school's web links.
    /// </summary>
    public class LinksViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty so the Count checks work before Init completes.
        /// </summary>
        private List<LinkItem> links = new List<LinkItem>();

        public LinksViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public List<LinkItem> Links
        {
            get => links;
            private set
            {
                links = value;
                OnPropertyChanged();
            }
        }

        public override bool ShowView => HasInitialized && Links.Count > 0;

        public override bool ShowEmptyState => HasInitialized && Links.Count == 0;

        protected override async Task Init()
        {
            var response = await WebService.GetLinks();
            // A refused status or a null model becomes an empty list, so Links is never null.
            Links = (LoadFirstStage(response.StatusCode) ? response.GetModel<List<LinkItem>>() : null) ?? new List<LinkItem>();
        }
    }
}

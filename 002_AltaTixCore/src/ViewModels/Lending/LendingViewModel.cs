/*
 * Fetches the user's library loans and exposes them as a list. Loading is started from OnResolved,
 * and ShowView and ShowEmptyState choose between the list and the empty page by its count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.Lending
{
    /// <summary>
    /// The user's loans from the school library. The page never calls Initialize, so loading starts when the view model is resolved.
    /// </summary>
    public class LendingViewModel : BaseViewModel
    {
        private List<LendingItem> lendings = new List<LendingItem>();

        public LendingViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public List<LendingItem> Lendings
        {
            get => lendings;
            private set
            {
                lendings = value;
                OnPropertyChanged();
            }
        }

        public override bool ShowView => HasInitialized && Lendings.Count > 0;

        public override bool ShowEmptyState => HasInitialized && Lendings.Count == 0;

        /// <summary>
        /// The task is discarded, not awaited, so resolving returns at once while Init runs in the
        /// background.
        /// </summary>
        public override void OnResolved() => _ = Initialize();

        protected override async Task Init()
        {
            var response = await WebService.GetLendings();
            // A refused status and a missing model both end as an empty list, so Lendings is never
            // null and simply counts as empty.
            Lendings = (LoadFirstStage(response.StatusCode) ? response.GetModel<List<LendingItem>>() : null) ?? new List<LendingItem>();
        }
    }
}

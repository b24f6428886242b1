/*
 * Shows SMS log batches as wrappers built from the log data manager's collection. Init fetches the
 * data. While the view is focused it listens to the manager's CollectionChanged and rebuilds Logs
 * from the whole collection on each change; Unfocused removes that handler. Focusing with an empty
 * Logs triggers an immediate rebuild. ShowView and ShowEmptyState stay false until initialization
 * and then depend on whether Logs holds any batch.
 */
namespace AltaTix.Core.ViewModels.Sms
{
    using System.Linq;
    using System.Threading.Tasks;
    using Base;
    using Collections;
    using Interfaces;
    using Interfaces.DataManagers;
    using Interfaces.Services;
    using LocalizationResources;
    using Services.DataManagers;
    using UMS.Data.Api.Interfaces;
    using UMS.Data.Models;
    using Xamarin.Forms;

    public class SmsLogViewModel : BaseViewModel
    {
        private readonly ISmsLogDataManager logDataManager;
        public ObservableRangeCollection<SmsLogItemsWrapper> Logs { get; } = new ObservableRangeCollection<SmsLogItemsWrapper>();
        public SmsLogViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IAuthService authService, ISmsLogDataManager logDataManager, IDataCache cache) 
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
            this.logDataManager = logDataManager;
        }

        /// <summary>
        /// For example, after initialization with no batches, ShowView is false and ShowEmptyState
        /// is true.
        /// </summary>
        public override bool ShowView => HasInitialized && this.Logs.Count > 0;
        public override bool ShowEmptyState => HasInitialized && this.Logs.Count <= 0;
        
        #region Lifecycle

        protected override async Task Init()
        {
            LoadFirstStage(await this.logDataManager.FetchData());
        }

        public override void Focused()
        {
            base.Focused();
            this.logDataManager.CollectionChanged += this.RefreshCollection;
            // Logs that are already filled are kept as they are, and LoadFinalStage is not called
            // again.
            if (this.Logs.Any()) return;
            this.Refresh();
            LoadFinalStage();
        }

        public override void Unfocused()
        {
            base.Unfocused();
            this.logDataManager.CollectionChanged -= this.RefreshCollection;
        }

        #endregion
        
        /// <summary>
        /// Changes from local data rebuild directly; other changes rebuild behind the loading
        /// indicator.
        /// </summary>
        private async void RefreshCollection(object sender, CollectionChangedArgs<SmsLogItem> e)
        {
            if (!IsFocused) return;
            if (e.LocalData)
            {
                this.Refresh();
            }
            else
            {
                await ShowLoadingFor(this.Refresh);
            }
            LoadFinalStage();
        }

        private async void Refresh()
        {
            var wrappers = SmsLogItemsWrapper.GenerateItems(this.logDataManager.Collection.ToList());
            // Replaces the contents rather than the collection, so bindings to Logs stay attached.
            if (this.Logs.Any())
            {
                this.Logs.Clear();
            }
            this.Logs.AddRange(wrappers);
            
            // If using iOS we need to force a redraw of the list view due to a platform bug which will not show the first list item if there is only one.
            if (Device.RuntimePlatform == Device.iOS)
            {
                await Task.Delay(100);
                // The placeholder needs one item because the wrapper constructor rejects an empty
                // array.
                var emptyWrapper = new SmsLogItemsWrapper(new[]{ new SmsLogItem() });
                this.Logs.Add(emptyWrapper);
                this.Logs.Remove(emptyWrapper);
            }
        }
    }
}

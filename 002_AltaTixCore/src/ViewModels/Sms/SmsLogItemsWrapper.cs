/*
 * Bundles SMS log entries that share one submission time into a single display row with per-status
 * tallies. GenerateItems groups a log list by WhenSubmitted and yields one wrapper per group;
 * Submitted and Message are read from the first entry of the group.
 */
namespace AltaTix.Core.ViewModels.Sms
{
    using System.Collections.Generic;
    using System.Linq;
    using Helpers;
    using UMS.Data.Models;

    public class SmsLogItemsWrapper : ViewModel
    {
        private bool showView;
        
        /// <summary>
        /// Rejects null or empty input, so Items always holds at least one entry.
        /// </summary>
        public SmsLogItemsWrapper(SmsLogItem[] items)
        {
            if (items == null || !items.Any())
            {
                throw new System.InvalidOperationException("Missing SMS log items");
            }
            this.Items = items;
        }
        
        public SmsLogItem[] Items { get; }

        public string Submitted => this.Items?.FirstOrDefault()?.WhenSubmitted.ToUmsString();
        public string Message => this.Items?.FirstOrDefault()?.Message;

        public int SuccessCount => this.Items?.Count(i => i.Status == 2) ?? 0;
        /// <summary>
        /// Status 2 counts as success and 3 as pending; every other value counts as failed, so
        /// statuses 2, 3 and 5 give one of each.
        /// </summary>
        public int FailedCount => this.Items?.Count(i => i.Status != 2 && i.Status != 3) ?? 0;
        public int PendingCount => this.Items?.Count(i => i.Status == 3) ?? 0;
        public bool Confidential => this.Items?.Any(i => i.Confidential) ?? false;

        public bool ShowView
        {
            get => showView;
            set
            {
                if (showView == value) return;
                showView = value;
                OnPropertyChanged();
            }
        }

        public static IEnumerable<SmsLogItemsWrapper> GenerateItems(List<SmsLogItem> logItems)
        {
            // Groups come out in first-appearance order and are never empty, so the constructor
            // cannot throw here.
            var groups = logItems.GroupBy(i => i.WhenSubmitted);
            foreach (var group in groups)
            {
                yield return new SmsLogItemsWrapper(group.ToArray());
            }
        }
    }
}

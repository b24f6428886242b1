using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AltaTix.Core.Collections;
using AltaTix.Core.Interfaces.DataManagers;
using UMS;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;

namespace AltaTix.Core.Services.DataManagers
{
    /// <summary>
    /// Holds the user's SMS log as the server last sent it. A change made while nobody listens is told to the
    /// next listener when it subscribes (as local data), so a log page that was away sees it on its return.
    /// </summary>
    public class SmsLogDataManager : ISmsLogDataManager
    {
        private readonly IWebService webService;
        private EventHandler<CollectionChangedArgs<SmsLogItem>> collectionChanged;
        private bool unseenChange;

        public SmsLogDataManager(IWebService webService)
        {
            this.webService = webService;
        }

        public IEnumerable<SmsLogItem> Collection { get; private set; } = new SmsLogItem[0];

        public event EventHandler<CollectionChangedArgs<SmsLogItem>> CollectionChanged
        {
            add
            {
                collectionChanged += value;
                if (!unseenChange) return;
                unseenChange = false;
                value(this, new CollectionChangedArgs<SmsLogItem>(Collection, true));
            }
            remove => collectionChanged -= value;
        }

        public async Task<UMSExceptionCode> FetchData()
        {
            var response = await webService.GetSmsLog();
            if (!response.StatusCode.IsSuccessful())
                return response.StatusCode;

            Collection = response.GetModel<SmsLogItem[]>() ?? new SmsLogItem[0];
            var handler = collectionChanged;
            unseenChange = handler == null;
            handler?.Invoke(this, new CollectionChangedArgs<SmsLogItem>(Collection, false));
            return response.StatusCode;
        }
    }
}

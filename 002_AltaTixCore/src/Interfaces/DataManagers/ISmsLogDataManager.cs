using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AltaTix.Core.Collections;
using UMS;
using UMS.Data.Models;

namespace AltaTix.Core.Interfaces.DataManagers
{
    /// <summary>
    /// The signed-in user's SMS log (one instance per user).
    /// </summary>
    public interface ISmsLogDataManager
    {
        IEnumerable<SmsLogItem> Collection { get; }

        event EventHandler<CollectionChangedArgs<SmsLogItem>> CollectionChanged;

        Task<UMSExceptionCode> FetchData();
    }
}

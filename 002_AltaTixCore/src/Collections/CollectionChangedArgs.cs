using System;
using System.Collections.Generic;

namespace AltaTix.Core.Collections
{
    /// <summary>
    /// A data manager's collection changed; LocalData is true when the change came from data already held
    /// on the device rather than from a server answer just received.
    /// </summary>
    public class CollectionChangedArgs<T> : EventArgs
    {
        public CollectionChangedArgs(IEnumerable<T> collection, bool localData)
        {
            Collection = collection;
            LocalData = localData;
        }

        public IEnumerable<T> Collection { get; }

        public bool LocalData { get; }
    }
}

using System;
using System.Threading;
using System.Threading.Tasks;
using AltaTix.Core.General;

namespace AltaTix.Core.Helpers
{
    /// <summary>
    /// A lock that can be awaited: using (await lock.LockAsync()) { ... }.
    /// </summary>
    public class AsyncLock
    {
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public async Task<IDisposable> LockAsync()
        {
            await semaphore.WaitAsync();
            return new DisposableAction(() => semaphore.Release());
        }
    }
}

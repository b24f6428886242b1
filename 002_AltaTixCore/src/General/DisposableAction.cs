using System;

namespace AltaTix.Core.General
{
    /// <summary>
    /// Runs the given action once, on the first Dispose.
    /// </summary>
    public class DisposableAction : IDisposable
    {
        private Action onDispose;

        public DisposableAction(Action onDispose)
        {
            this.onDispose = onDispose;
        }

        public void Dispose()
        {
            System.Threading.Interlocked.Exchange(ref onDispose, null)?.Invoke();
        }
    }
}

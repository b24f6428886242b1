/*
 * A disposable handle that runs the registered callbacks when it is disposed.
 */
using System;

namespace Rope.Net
{
    public interface IBinding : IDisposable
    {
        IBinding With(Action onDisposing);
    }
}

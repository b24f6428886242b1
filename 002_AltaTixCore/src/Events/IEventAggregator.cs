using System;

namespace AltaTix.Core.Events
{
    public interface IEventAggregator
    {
        /// <summary>
        /// Calls every handler subscribed to messages of type <typeparamref name="T"/>.
        /// </summary>
        void SendMessage<T>(T message);

        /// <summary>
        /// Disposing the result ends the subscription.
        /// </summary>
        IDisposable Subscribe<T>(Action<T> handler);
    }
}

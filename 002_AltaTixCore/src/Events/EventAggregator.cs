/*
 * Delivers a message only to handlers subscribed under exactly its static type T, so a subscriber
 * to a base type does not receive it. One locked list holds all subscriptions, and each returned
 * disposable removes its own entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AltaTix.Core.General;

namespace AltaTix.Core.Events
{
    public class EventAggregator : IEventAggregator
    {
        private readonly List<Tuple<Type, Delegate>> handlers = new List<Tuple<Type, Delegate>>();

        public void SendMessage<T>(T message)
        {
            Action<T>[] targets;
            lock (handlers)
                targets = handlers.Where(h => h.Item1 == typeof(T)).Select(h => (Action<T>) h.Item2).ToArray();

            // Handlers run on a snapshot outside the lock, so they may subscribe or unsubscribe
            // while a message is being sent.
            foreach (var target in targets)
                target(message);
        }

        public IDisposable Subscribe<T>(Action<T> handler)
        {
            var entry = Tuple.Create(typeof(T), (Delegate) handler);
            lock (handlers)
                handlers.Add(entry);

            return new DisposableAction(() =>
            {
                lock (handlers)
                    handlers.Remove(entry);
            });
        }
    }
}

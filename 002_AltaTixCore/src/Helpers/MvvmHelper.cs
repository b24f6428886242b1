using System;
using System.ComponentModel;
using AltaTix.Core.General;

namespace AltaTix.Core.Helpers
{
    public static class MvvmHelper
    {
        /// <summary>
        /// Calls <paramref name="onChanged"/> whenever <paramref name="propertyName"/> (or every
        /// property) changes on <paramref name="source"/>, until the result is disposed.
        /// </summary>
        public static IDisposable Listen(this INotifyPropertyChanged source, string propertyName, Action onChanged)
        {
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName)
                    onChanged();
            };
            source.PropertyChanged += handler;
            return new DisposableAction(() => source.PropertyChanged -= handler);
        }
    }
}

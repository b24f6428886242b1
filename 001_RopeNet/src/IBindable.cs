using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Rope.Net
{
    /// <summary>
    /// One one-way link: the view, held weakly, takes the value that the selector reads off the model.
    /// </summary>
    public interface IBindable<TView, TModel, TValue>
        where TView : class
        where TModel : INotifyPropertyChanged
    {
        WeakReference<TView> viewRef { get; }

        TModel modelRef { get; }

        Expression<Func<TModel, TValue>> modelMemberSelector { get; }
    }
}

/*
 * Copies a model property's value onto a view each time the model raises PropertyChanged for that
 * property. Update compiles a getter from the selector expression, takes a setter from a
 * property's set method, and registers the handler's removal on a Binding. The view is reached
 * only through its weak reference.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Rope.Net
{
    public static class BindingCore
    {
        public static void Update <TView, TModel, TValue>(this IBindable <TView, TModel, TValue> bindable) 
            where TView : class 
            where TModel : INotifyPropertyChanged
        {
            var viewRef = bindable.viewRef;
            var model = bindable.modelRef;
            var members = (bindable.modelMemberSelector.Body as MemberExpression).Expand();
            var getVal = members.To <TModel, TValue>(bindable.modelMemberSelector.Parameters).Compile();
            var property = members.First().Member as PropertyInfo;
            var propertyName = property.Name;
            var setVal = property.SetMethod.To <TView, TValue>();
            var binding = new Binding();
            // The view check runs before the name filter, so once the view is gone, any model
            // event disposes the binding and removes this handler.
            PropertyChangedEventHandler modelOnPropertyChanged = (sender, args) =>
            {
                TView view;
                if (!viewRef.TryGetTarget(out view) || view == null)
                {
                    binding.Dispose();
                    return;
                }

                if (args.PropertyName != propertyName)
                    return;

                setVal(view, getVal(model));
            };
            model.PropertyChanged += modelOnPropertyChanged;
            binding.With(() => model.PropertyChanged -= modelOnPropertyChanged);
        }
    }

    public class Binding : IBinding
    {
        public event EventHandler Disposing;
        public IBinding With(Action onDisposing)
        {
            Disposing += (object sender, EventArgs args) => onDisposing();
            return this;
        }
        public void Dispose()
        {
            // Setting the event to null afterwards makes a second Dispose do nothing.
            Disposing?.Invoke(this, EventArgs.Empty);
            Disposing = null;
        }
    }
}

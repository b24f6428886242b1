/*
 * Checks the Rope.Net binding core through a hand-made IBindable whose view and model both carry a
 * Name. The model's Name setter raises nothing, so each test fires PropertyChanged itself through
 * Raise, which keeps setting a value apart from announcing it. Handlers counts the subscribed
 * delegates so that detaching can be observed.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Rope.Net;
using Xunit;

namespace AltaTix.Tests.RopeNet
{
    public class BindingCoreTests
    {
        public class Named
        {
            public virtual string Name { get; set; }
        }

        public class View : Named
        {
        }

        public class Model : Named, INotifyPropertyChanged
        {
            private string name;
            public event PropertyChangedEventHandler PropertyChanged;
            public int Handlers => PropertyChanged?.GetInvocationList().Length ?? 0;

            public override string Name
            {
                get => name;
                set => name = value;
            }

            public void Raise(string property) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        private class NameBinding : IBindable<View, Model, string>
        {
            public WeakReference<View> viewRef { get; set; }
            public Model modelRef { get; set; }
            public Expression<Func<Model, string>> modelMemberSelector { get; } = m => m.Name;
        }

        [Fact]
        public void ModelChangeReachesViewOnlyForItsOwnProperty()
        {
            var view = new View();
            var model = new Model { Name = "Ada" };
            // Update subscribes the binding to the model; the asserts below show that the view
            // receives nothing until a PropertyChanged event for Name arrives.
            new NameBinding { viewRef = new WeakReference<View>(view), modelRef = model }.Update();

            model.Name = "Grace";
            model.Raise("Age");
            // The value changed but only an unrelated property was announced, so the view must
            // still be empty.
            Assert.Null(view.Name);

            model.Raise(nameof(Model.Name));
            Assert.Equal("Grace", view.Name);
        }

        [Fact]
        public void GoneViewDetachesTheHandlerOnTheNextChange()
        {
            var model = new Model();
            // A weak reference with no target leaves the binding without a view from the start,
            // and the handler is expected to drop itself on the next change.
            new NameBinding { viewRef = new WeakReference<View>(null), modelRef = model }.Update();
            Assert.Equal(1, model.Handlers);

            model.Raise(nameof(Model.Name));
            Assert.Equal(0, model.Handlers);
        }

        [Fact]
        public void DisposeRunsEachActionOnceInOrder()
        {
            var log = "";
            var binding = new Binding();
            // With returns the binding, so the actions chain; the second Dispose must run neither
            // action again.
            binding.With(() => log += "a").With(() => log += "b");

            binding.Dispose();
            binding.Dispose();
            Assert.Equal("ab", log);
        }
    }
}

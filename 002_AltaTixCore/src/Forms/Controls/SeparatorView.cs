// A thin line between the items of a layout. It shows only between two visible items (so it
// follows the visibility of its neighbours) unless ForceVisible is set.
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Controls
{
    public class SeparatorView : BoxView
    {
        /// <summary>
        /// The parent whose events are subscribed, kept so that those handlers can be removed when
        /// the parent changes.
        /// </summary>
        private Layout<View> layout;
        private bool forceVisible;
        /// <summary>
        /// Either setter rebuilds the margin from both fields, so the other side is kept.
        /// </summary>
        private double leftSpacing, rightSpacing;

        public SeparatorView()
        {
            HeightRequest = 1;
            Color = Color.FromHex("#22000000");
        }

        public bool ForceVisible
        {
            get => forceVisible;
            set { forceVisible = value; Update(); }
        }

        public double LeftSpacing
        {
            get => leftSpacing;
            set { leftSpacing = value; Margin = new Thickness(leftSpacing, 0, rightSpacing, 0); }
        }

        public double RightSpacing
        {
            get => rightSpacing;
            set { rightSpacing = value; Margin = new Thickness(leftSpacing, 0, rightSpacing, 0); }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Detaching from the old layout first stops it calling Update on a separator it no
            // longer holds.
            if (layout != null)
            {
                layout.ChildAdded -= OnChildAdded;
                layout.ChildRemoved -= OnChildRemoved;
                foreach (var child in layout.Children)
                    child.PropertyChanged -= OnSiblingChanged;
            }

            // A parent that is not a Layout<View> leaves layout null, and Update then keeps the
            // separator visible.
            layout = Parent as Layout<View>;
            if (layout != null)
            {
                layout.ChildAdded += OnChildAdded;
                layout.ChildRemoved += OnChildRemoved;
                foreach (var child in layout.Children)
                    child.PropertyChanged += OnSiblingChanged;
            }

            Update();
        }

        private void OnChildAdded(object sender, ElementEventArgs e)
        {
            e.Element.PropertyChanged += OnSiblingChanged;
            Update();
        }

        private void OnChildRemoved(object sender, ElementEventArgs e)
        {
            e.Element.PropertyChanged -= OnSiblingChanged;
            Update();
        }

        private void OnSiblingChanged(object sender, PropertyChangedEventArgs e)
        {
            // The separator's own IsVisible changes, which Update causes, are skipped; only a
            // sibling's visibility matters.
            if (sender != this && e.PropertyName == IsVisibleProperty.PropertyName)
                Update();
        }

        private void Update()
        {
            if (forceVisible || layout == null)
            {
                IsVisible = true;
                return;
            }

            var children = layout.Children;
            var index = children.IndexOf(this);
            // Only the first non-separator after this one counts. In [A, S1, B hidden, S2, C] with
            // A and C visible, S1 hides because B is hidden, while S2 shows with C after it and A
            // before, leaving one line between A and C.
            var next = children.Skip(index + 1).FirstOrDefault(c => !(c is SeparatorView));
            // Before this separator, any visible non-separator is enough.
            IsVisible = next != null && next.IsVisible && children.Take(index).Any(c => !(c is SeparatorView) && c.IsVisible);
        }
    }
}

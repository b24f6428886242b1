// Slide-to-confirm: the Thumb is dragged along the TrackBar; letting go at the far end raises
// SlideCompleted, and the thumb springs back.
using System;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Controls
{
    public class SlideToActView : AbsoluteLayout
    {
        public static readonly BindableProperty ThumbProperty = BindableProperty.Create(nameof(Thumb), typeof(View), typeof(SlideToActView), propertyChanged: (b, o, n) => ((SlideToActView)b).Swap((View)o, (View)n, true));

        public static readonly BindableProperty TrackBarProperty = BindableProperty.Create(nameof(TrackBar), typeof(View), typeof(SlideToActView), propertyChanged: (b, o, n) => ((SlideToActView)b).Swap((View)o, (View)n, false));

        /// <summary>
        /// Swap moves this one recognizer between thumbs, so only the current thumb can be dragged.
        /// </summary>
        private readonly PanGestureRecognizer pan = new PanGestureRecognizer();

        public SlideToActView()
        {
            pan.PanUpdated += OnPanUpdated;
        }

        public event EventHandler SlideCompleted;

        public View Thumb
        {
            get => (View)GetValue(ThumbProperty);
            set => SetValue(ThumbProperty, value);
        }

        public View TrackBar
        {
            get => (View)GetValue(TrackBarProperty);
            set => SetValue(TrackBarProperty, value);
        }

        private void Swap(View old, View view, bool isThumb)
        {
            if (old != null)
            {
                Children.Remove(old);
                old.GestureRecognizers.Remove(pan);
            }

            if (view == null)
                return;

            if (isThumb)
            {
                // The proportional position (0, 0.5) puts the thumb at the left edge, centred
                // vertically, at its own size.
                SetLayoutBounds(view, new Rectangle(0, 0.5, AutoSize, AutoSize));
                SetLayoutFlags(view, AbsoluteLayoutFlags.PositionProportional);
                view.GestureRecognizers.Add(pan);
                Children.Add(view);
            }
            else
            {
                SetLayoutBounds(view, new Rectangle(0, 0, 1, 1));
                SetLayoutFlags(view, AbsoluteLayoutFlags.All);
                // Inserted first so it is drawn beneath the thumb; it fills the whole view.
                Children.Insert(0, view);
            }
        }

        /// <summary>
        /// async void because it is an event handler; the spring-back animation is awaited inside
        /// it.
        /// </summary>
        private async void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            var thumb = Thumb;
            if (thumb == null)
                return;

            // The furthest the thumb can travel: a 300-wide view with a 60-wide thumb gives 240.
            // Max keeps it from going negative when the thumb is wider than the view.
            var end = Math.Max(0, Width - thumb.Width);
            if (e.StatusType == GestureStatus.Running)
            {
                // The drag is clamped to the track: a TotalX of 300 gives 240, and −20 gives 0.
                thumb.TranslationX = Math.Max(0, Math.Min(end, e.TotalX));
                return;
            }

            // A one-unit tolerance, so 239.5 of 240 still counts; a Canceled gesture never raises
            // the event.
            if (e.StatusType == GestureStatus.Completed && thumb.TranslationX >= end - 1)
                SlideCompleted?.Invoke(this, EventArgs.Empty);

            // Completed and Canceled both send the thumb back to 0 over 250 ms, after
            // SlideCompleted has been raised.
            if (e.StatusType != GestureStatus.Started)
                await thumb.TranslateTo(0, 0, 250, Easing.CubicOut);
        }
    }
}

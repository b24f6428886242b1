using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AltaTix.Core.Helpers
{
    public static class AnimationExtensions
    {
        /// <summary>
        /// Fades a colour from <paramref name="from"/> to <paramref name="to"/> through
        /// <paramref name="setter"/>; with <paramref name="easingBack"/> it then fades back (a flash).
        /// </summary>
        public static async Task AnimateColor(this VisualElement view, Color from, Color to, Action<Color> setter,
            uint length = 250, Easing easing = null, Easing easingBack = null)
        {
            await Run(view, nameof(AnimateColor), t => setter(Mix(from, to, t)), length, easing);
            if (easingBack != null)
                await Run(view, nameof(AnimateColor), t => setter(Mix(to, from, t)), length, easingBack);
        }

        /// <summary>
        /// Shakes the view sideways, <paramref name="distance"/> at first and dying down, then leaves it in place.
        /// </summary>
        public static Task AnimateShake(this VisualElement view, double distance, uint length) =>
            Run(view, nameof(AnimateShake), t => view.TranslationX = distance * (1 - t) * Math.Sin(t * Math.PI * 6), length, Easing.Linear);

        private static Color Mix(Color a, Color b, double t) =>
            new Color(a.R + (b.R - a.R) * t, a.G + (b.G - a.G) * t, a.B + (b.B - a.B) * t, a.A + (b.A - a.A) * t);

        private static Task Run(VisualElement view, string name, Action<double> step, uint length, Easing easing)
        {
            var done = new TaskCompletionSource<bool>();
            view.Animate(name, new Animation(step), 16, length, easing, (v, cancelled) =>
            {
                step(1);
                done.TrySetResult(!cancelled);
            });
            return done.Task;
        }
    }
}

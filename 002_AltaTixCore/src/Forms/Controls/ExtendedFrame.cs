namespace AltaTix.Core.Forms.Controls
{
    using Xamarin.Forms;

    /// <summary>
    /// Extended <see cref="Frame"/> control.
    /// </summary>
    public class ExtendedFrame : Frame
    {
        /// <summary>
        /// Plain field, not a bindable property, so it cannot be a binding target. It starts at
        /// zero.
        /// </summary>
        private double size;

        /// <summary>
        /// Gets or sets the shadow size (thickness).
        /// </summary>
        /// <value>The shadow size.</value>
        public double ShadowSize
        {
            get
            {
                return this.size;
            }

            set
            {
                // An unchanged size raises no notification.
                if (this.size == value)
                {
                    return;
                }

                this.size = value;

                this.OnPropertyChanged(nameof(this.ShadowSize));
            }
        }
    }
}

namespace AltaTix.Core.Forms.Controls
{
    using Xamarin.Forms;

    /// <summary>
    /// Extended <see cref="Button"/> control with padding support.
    /// </summary>
    public class PaddingButton : Button
    {
        /// <summary>
        /// This is separate from the hidden base Padding. Code holding the control as Button sets
        /// the base value, which this field never sees.
        /// </summary>
        private Thickness padding;

        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        /// <value>The padding.</value>
        public new Thickness Padding
        {
            get
            {
                return this.padding;
            }

            set
            {
                // Unchanged thickness raises no notification.
                if (this.padding == value)
                {
                    return;
                }

                this.padding = value;

                this.OnPropertyChanged(nameof(this.Padding));
            }
        }
    }
}

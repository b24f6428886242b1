namespace AltaTix.Core.Forms.Controls
{
    using Xamarin.Forms;

    /// <summary>
    /// Extended <see cref="WebView"/> control.
    /// </summary>
    public class ExtendedWebView : WebView
    {
        /// <summary>
        /// Represents the <see cref="ContentHeight"/> property.
        /// </summary>
        public static readonly BindableProperty ContentHeightProperty = BindableProperty.Create(
            nameof(ContentHeight),
            typeof(float),
            typeof(ExtendedWebView),
            0f,
            BindingMode.OneWay);

        /// <summary>
        /// Gets or sets the content height.
        /// </summary>
        /// <value>The height of the content.</value>
        public float ContentHeight
        {
            get
            {
                // The property is registered as float with a default of 0f, so the unboxing cast
                // expects exactly a float.
                return (float)this.GetValue(ContentHeightProperty);
            }

            set
            {
                // This is an exact float comparison. An unchanged height skips both SetValue and
                // the notification below.
                if (this.ContentHeight == value)
                {
                    return;
                }

                this.SetValue(ContentHeightProperty, value);

                // This is raised in addition to any notification SetValue itself makes.
                this.OnPropertyChanged(nameof(this.ContentHeight));
            }
        }
    }
}

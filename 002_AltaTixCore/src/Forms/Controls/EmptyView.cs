// Shown in place of an empty list: an icon over a message, centred.
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Controls
{
    /// <summary>
    /// Icon and Message both call Update, which refreshes the image and label together. The
    /// constructor does not call it, so the image stays hidden and the label empty until a property
    /// is set.
    /// </summary>
    public class EmptyView : ContentView
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(EmptyView), propertyChanged: (b, o, n) => ((EmptyView)b).Update());

        public static readonly BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(EmptyView), propertyChanged: (b, o, n) => ((EmptyView)b).Update());

        /// <summary>
        /// Starts hidden to match the null Icon default.
        /// </summary>
        private readonly Image image = new Image { HeightRequest = 96, WidthRequest = 96, Opacity = 0.5, IsVisible = false };
        private readonly Label label = new Label { HorizontalTextAlignment = TextAlignment.Center, FontSize = 16 };

        public EmptyView()
        {
            // Centring in both directions keeps the icon and message in the middle of whatever
            // space the list leaves.
            Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = 24,
                Spacing = 12,
                Children = { image, label }
            };
        }

        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        private void Update()
        {
            image.Source = Icon;
            // Hiding the image when there is no Icon keeps an empty 96 by 96 slot from sitting
            // above the message.
            image.IsVisible = Icon != null;
            label.Text = Message;
        }
    }
}

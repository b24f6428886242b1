// A card: an optional header (Title) over a body (Control) on a rounded, shadowed card.
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Controls
{
    /// <summary>
    /// Title and Control go into fixed header and body slots, and Update reruns on each change to
    /// set those slots' contents and visibility.
    /// </summary>
    public class CardView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(View), typeof(CardView), propertyChanged: (b, o, n) => ((CardView)b).Update());

        public static readonly BindableProperty ControlProperty = BindableProperty.Create(nameof(Control), typeof(View), typeof(CardView), propertyChanged: (b, o, n) => ((CardView)b).Update());

        private readonly ContentView header = new ContentView { Padding = new Thickness(8, 6) };
        private readonly BoxView line = new BoxView { HeightRequest = 1, Color = Color.FromHex("#22000000") };
        private readonly ContentView body = new ContentView();

        public CardView()
        {
            Margin = new Thickness(8, 4);
            // Zero padding lets the header, divider and body reach the frame's rounded edges, and
            // clipping keeps their corners inside it.
            var frame = new Frame
            {
                Padding = 0,
                CornerRadius = 6,
                HasShadow = true,
                IsClippedToBounds = true,
                Content = new StackLayout { Spacing = 0, Children = { header, line, body } }
            };
            // A dynamic resource, so the card's colour follows later changes to the ThemeCard
            // resource.
            frame.SetDynamicResource(BackgroundColorProperty, "ThemeCard");
            Content = frame;
            // Both properties start null without raising propertyChanged, so this call hides the
            // header and divider at first.
            Update();
        }

        public View Title
        {
            get => (View)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public View Control
        {
            get => (View)GetValue(ControlProperty);
            set => SetValue(ControlProperty, value);
        }

        private void Update()
        {
            header.Content = Title;
            body.Content = Control;
            header.IsVisible = Title != null;
            // The divider shows only between a header and a body. The body slot itself is never
            // hidden; it is just empty when Control is null.
            line.IsVisible = Title != null && Control != null;
        }
    }
}

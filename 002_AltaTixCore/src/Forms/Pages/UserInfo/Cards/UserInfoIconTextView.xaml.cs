/*
 * Exposes Icon, Title and Text as bindable properties so that user-info cards can bind them; the
 * XAML part of this control lays them out. Each CLR property only wraps GetValue and SetValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.UserInfo.Cards
{
    /// <summary>
    /// A user-info field: an icon beside its value, with the dimmed field name below the value.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoIconTextView : ContentView
    {
        /// <summary>
        /// No default value is given, so Icon, Title and Text are all null until they are set.
        /// </summary>
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(UserInfoIconTextView));

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(UserInfoIconTextView));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(UserInfoIconTextView));

        public UserInfoIconTextView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bindings write through IconProperty directly and skip this setter, so any logic added
        /// here would not run for bound values.
        /// </summary>
        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}

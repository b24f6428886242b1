/*
 * Holds the icon, field name and entry text as bindable properties; each CLR property only
 * forwards to GetValue and SetValue, so bindings, styles and code all read and write the same
 * stored value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.UserInfo.Cards.Edit
{
    /// <summary>
    /// An editable user-info field: an icon, the field name and an entry. Text binds TwoWay by
    /// default, so the typed value reaches the view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoEditIconTextView : ContentView
    {
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(UserInfoEditIconTextView));

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(UserInfoEditIconTextView));

        /// <summary>
        /// The default value passed here is null, so Text stays null until a binding or caller sets
        /// it.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(UserInfoEditIconTextView), null, BindingMode.TwoWay);

        public UserInfoEditIconTextView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The names given to BindableProperty.Create come from nameof on these wrappers, which
        /// keeps the registered property names matching them.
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

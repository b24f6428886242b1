/*
 * Exposes Header, Text and TextAlignment as bindable properties, so a card layout can set them or
 * bind them; the XAML part of this control displays them. The CLR properties only wrap GetValue
 * and SetValue, so a set from code and a set through a binding write to the same store.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.StudentCard
{
    /// <summary>
    /// One field of an ID card: a small header above its value, both aligned by TextAlignment.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentCardSection : ContentView
    {
        /// <summary>
        /// No default value is given, so Header and Text stay null until they are set.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(string), typeof(StudentCardSection));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(StudentCardSection));

        /// <summary>
        /// The default is Start, so a section with no alignment set lines up at the start edge.
        /// </summary>
        public static readonly BindableProperty TextAlignmentProperty = BindableProperty.Create(
            nameof(TextAlignment), typeof(TextAlignment), typeof(StudentCardSection), TextAlignment.Start);

        public StudentCardSection()
        {
            InitializeComponent();
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }
    }
}

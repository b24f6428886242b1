/*
 * Shows one field of the password-change form: a header string and a text string held as bindable
 * properties, plus its inner entry control handed out so callers can read or wire it directly.
 * Both setters compare the new value ordinally with the current one and return early on a match,
 * so repeating an assignment neither stores the value nor raises a change notification.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.ChangePassword
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordSection : ContentView
    {
        /// <summary>
        /// Defaults to the literal "Header" until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(string), typeof(ChangePasswordSection), "Header");

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(ChangePasswordSection), null, BindingMode.OneWay);

        public ChangePasswordSection()
        {
            InitializeComponent();
        }

        public Entry TextField
        {
            get { return TxtEntry; }
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set
            {
                if (string.Equals(Header, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(HeaderProperty, value);
                OnPropertyChanged("Header");
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // Two nulls also count as equal here, so setting null when the value is already
                // null does nothing.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged("Text");
            }
        }
    }
}

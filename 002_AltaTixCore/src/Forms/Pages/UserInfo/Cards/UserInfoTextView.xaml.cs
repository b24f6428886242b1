/*
 * Backs a XAML-compiled card showing two bindable strings, Text and Title. Each wrapper setter
 * ignores ordinally equal values, otherwise stores the value and raises a change notification.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.UserInfo.Cards
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserInfoTextView : ContentView
	{
        /// <summary>
        /// Defaults to two-way binding, so bindings that omit a mode also push view-side changes
        /// back to their source.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(UserInfoIconTextView), default(string), BindingMode.TwoWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Ordinal check: values differing only by case still count as changes, while null
                // to null is ignored.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }


        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(UserInfoIconTextView), default(string), BindingMode.TwoWay);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                if (string.Equals(Title, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public UserInfoTextView()
		{
			InitializeComponent();
		}
	}
}

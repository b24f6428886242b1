/*
 * Shows the notes of one changelog version. Whenever the binding context changes, the children of
 * the stack are cleared and rebuilt with a small label and a separator for each item of the bound
 * version. A context that is not a ChangelogVersion leaves the stack empty.
 */
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.ViewModels.Changelog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Changelog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangelogEntry : ContentView
    {
        public ChangelogEntry()
        {
            InitializeComponent();
        }

        public ChangelogVersion ViewModel
        {
            get
            {
                return BindingContext as ChangelogVersion;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            RefreshItems();
        }

        private void RefreshItems()
        {
            // Cleared before the null check so that switching to a null or other context also
            // removes the previous version's notes.
            StackEntries.Children.Clear();

            if (ViewModel == null)
            {
                return;
            }

            foreach (var item in ViewModel.Items)
            {
                var noteLabel = new Label
                {
                    Text = item.LogText,
                    Margin = new Thickness(8, 4),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };

                StackEntries.Children.Add(noteLabel);

                // A separator follows every label, including the last one.
                StackEntries.Children.Add(new SeparatorView());
            }
        }
    }
}

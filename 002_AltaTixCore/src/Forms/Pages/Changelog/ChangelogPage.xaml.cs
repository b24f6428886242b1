/*
 * Shows a changelog page with a resolver-supplied view model; each time the page appears, it
 * initializes the view model and rebuilds one ChangelogEntry view per entry in StackContent.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Changelog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangelogPage : BaseContentPage
    {
        public ChangelogPage(Interfaces.IResolver resolver)
        {
            InitializeComponent();
            this.BindingContext = resolver.Get<ViewModels.Changelog.ChangelogViewModel>();
        }

        public ViewModels.Changelog.ChangelogViewModel ViewModel => BindingContext as ViewModels.Changelog.ChangelogViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited so the rebuild reads the entries only after initialization completes.
            await ViewModel.Initialize();

            RefreshItems();
        }

        private void RefreshItems()
        {
            // Walks backwards so RemoveAt doesn't shift unvisited indices. It removes only
            // ChangelogEntry children, so other content stays and repeat appearances don't
            // duplicate entries.
            for (var i = StackContent.Children.Count - 1; i >= 0; i--)
            {
                if (StackContent.Children[i] is ChangelogEntry)
                    StackContent.Children.RemoveAt(i);
            }

            foreach (var chEntry in ViewModel.ChangelogEntries)
            {
                StackContent.Children.Add(new ChangelogEntry
                {
                    BindingContext = chEntry
                });
            }
        }
    }
}

/*
 * Shows a news list bound to a view model taken from the resolver, loads that list each time the
 * page appears, and, on a tap, pushes a details page built by the resolver and initialized with
 * the tapped item.
 */
using System;
using System.Collections.Generic;
using AltaTix.Core.ViewModels.News;
using AltaTix.Core.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.News
{
    public partial class NewsPage : BaseContentPage
    {
        readonly IResolver resolver;

        public NewsPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
            BindingContext = resolver.Get<NewsViewModel>();
        }


        /// <summary>
        /// Initialize runs on every appearance, including the return from the details page, not
        /// just the first.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.Initialize();
        }

        public NewsViewModel ViewModel
        {
            get { return BindingContext as NewsViewModel; }
        }


        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var newsItem = e.Item as NewsItemWrap;
            if (newsItem == null)
                return;

            AltaTix.LogAnalytic("News Selected item", new Dictionary<string, string>());

            // Clearing the selection removes the row highlight and lets the same row be tapped
            // again later.
            LstNewsItems.SelectedItem = null;
            var newsDetailsPage = resolver.Get<NewsDetailsPage>();
            newsDetailsPage.Initialize(newsItem);
            Navigation.PushAsync(newsDetailsPage);
        }
    }
}

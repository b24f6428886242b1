/*
 * Shows a list of links whose view model comes from the resolver and is initialized each time the
 * page appears. Tapping a link clears the row's selection, logs an analytics event with its URL,
 * and opens the trimmed URL with the device, logging any failure.
 */
using AltaTix.Core.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
// ReSharper disable AsyncVoidMethod

namespace AltaTix.Core.Forms.Pages.Links
{
    using System;
    using System.Collections.Generic;

    public partial class LinksPage : BaseContentPage
    {
        public LinksPage(IResolver resolver)
        {
            InitializeComponent();
            BindingContext = resolver.Get<ViewModels.Links.LinksViewModel>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.Initialize();
        }

        /// <summary>
        /// Yields null if the binding context is not a LinksViewModel.
        /// </summary>
        public ViewModels.Links.LinksViewModel ViewModel => BindingContext as ViewModels.Links.LinksViewModel;

        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!(e.Item is UMS.Data.Models.LinkItem link))
            {
                return;
            }

            // Clearing the selection keeps the tapped row from staying highlighted.
            LstLinks.SelectedItem = null;

            AltaTix.LogAnalytic(
                "Links Open link",
                new Dictionary<string, string>
                {
                    { "Link", link.Url }
                });

            // A malformed URL makes the Uri constructor throw, so the catch logs it instead of
            // crashing the tap handler.
            try
            {
                Device.OpenUri(new Uri(link.Url.Trim()));
            }
            catch (Exception ex)
            {
                AltaTix.LogException(ex);
            }
        }
    }
}

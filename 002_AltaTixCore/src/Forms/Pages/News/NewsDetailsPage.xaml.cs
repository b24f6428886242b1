/*
 * Shows a single news item set by Initialize as the page's binding context, and opens that item's
 * link when the link button is clicked.
 */
using System;
using AltaTix.Core.ViewModels.News;

namespace AltaTix.Core.Forms.Pages.News
{
    public partial class NewsDetailsPage : BaseContentPage
    {
        public NewsDetailsPage()
        {
            InitializeComponent();
        }

        public void Initialize(NewsItemWrap item)
        {
            BindingContext = item;
        }

        /// <summary>
        /// Yields null when Initialize has not been called or the context holds another type.
        /// </summary>
        public NewsItemWrap ViewModel => BindingContext as NewsItemWrap;

        private void BtnLink_OnClicked(object sender, EventArgs e)
        {
            // A null view model, null link or malformed URI throws here and is silently ignored.
            try
            {
                Xamarin.Forms.Device.OpenUri(new Uri(ViewModel.Link));
            }
            catch (Exception) { }
        }
    }
}

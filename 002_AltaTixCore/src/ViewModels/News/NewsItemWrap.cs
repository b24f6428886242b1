using System;
using AltaTix.Core.Helpers;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.News
{
    /// <summary>
    /// One news article as the list and the details page show it.
    /// </summary>
    public class NewsItemWrap
    {
        private readonly NewsItem model;

        public NewsItemWrap(NewsItem model)
        {
            this.model = model;
        }

        public string Title => model.Title;

        public string Description => model.Description;

        public string PictureUrl => model.PictureUrl;

        public string Link => model.Link;

        public bool ShowLink => !string.IsNullOrEmpty(Link);

        /// <summary>
        /// The publish date and time, made readable by the PrettyDate converter.
        /// </summary>
        public DateTime PublishDateAndTimeText => model.PublishDate;

        public string PublishDateText => model.PublishDate == default(DateTime) ? null : model.PublishDate.GetUmsShortDateString();
    }
}

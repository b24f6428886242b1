// Stands in for the maker's UMS.Data.Models.NewsItem: one news article.
using System;

namespace UMS.Data.Models
{
    public class NewsItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string PictureUrl { get; set; }
        public DateTime PublishDate { get; set; }
        public string Link { get; set; }
    }
}

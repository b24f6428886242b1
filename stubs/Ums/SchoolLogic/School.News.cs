// Stands in for the school server's news.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UMS.Data.Models;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public List<NewsItem> News = new List<NewsItem>();

        public Reply GetNewsEntity(User user, int newsId)
        {
            var item = News.FirstOrDefault(n => n.Id == newsId);
            return item == null ? Reply.Fail(UMSExceptionCode.NotFound) : Reply.Ok(item);
        }
    }
}

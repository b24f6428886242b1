// Stands in for the school server's news list, links, library loans, vouchers (per user) and school information.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UMS.Data.Models;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public List<LinkItem> Links = new List<LinkItem>();
        [JsonProperty] public Dictionary<string, List<LendingItem>> Lendings = new Dictionary<string, List<LendingItem>>();
        [JsonProperty] public Dictionary<string, List<VoucherItem>> Vouchers = new Dictionary<string, List<VoucherItem>>();
        [JsonProperty] public List<SchoolInformationItem> SchoolInformation = new List<SchoolInformationItem>();

        public Reply GetNews(User user) => Reply.Ok(News.OrderByDescending(n => n.PublishDate).ToList());

        public Reply GetLinks(User user) => Reply.Ok(Links);

        public Reply GetLendings(User user) => Reply.Ok(Of(Lendings, user.Name));

        public Reply GetVouchers(User user) => Reply.Ok(Of(Vouchers, user.Name));

        public Reply GetSchoolInformation(User user) => Reply.Ok(SchoolInformation);
    }
}

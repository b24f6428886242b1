// Stands in for the maker's web service calls of the user's own info and its edit settings.
using System.Threading.Tasks;
using UMS.Data.Models;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> GetUserInfo() => Call(nameof(GetUserInfo));
        public Task<UmsRawResponse> GetUserInfoSettings() => Call(nameof(GetUserInfoSettings));
        public Task<UmsRawResponse> SaveUserInfo(UserInfoItem item) => Call(nameof(SaveUserInfo), new { item });
    }
}

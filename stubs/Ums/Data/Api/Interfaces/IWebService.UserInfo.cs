// Stands in for the maker's IWebService calls of the user's own info and its edit settings.
using System.Threading.Tasks;
using UMS.Data.Models;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetUserInfo();
        Task<UmsRawResponse> GetUserInfoSettings();
        Task<UmsRawResponse> SaveUserInfo(UserInfoItem item);
    }
}

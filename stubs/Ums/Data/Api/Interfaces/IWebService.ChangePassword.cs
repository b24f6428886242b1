// Stands in for the maker's IWebService password change; it needs no token, so a user who must change password can call it.
using System.Threading.Tasks;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> ChangePassword(string username, string oldPassword, string newPassword);
    }
}

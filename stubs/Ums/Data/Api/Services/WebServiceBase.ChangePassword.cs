// Stands in for the maker's web service password change.
using System.Threading.Tasks;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> ChangePassword(string username, string oldPassword, string newPassword) =>
            Call(nameof(ChangePassword), new { username, oldPassword, newPassword });
    }
}

// Stands in for the maker's IWebService calls of news, links, lending, vouchers and school information.
using System.Threading.Tasks;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetNews();
        Task<UmsRawResponse> GetLinks();
        Task<UmsRawResponse> GetLendings();
        Task<UmsRawResponse> GetVouchers();
        Task<UmsRawResponse> GetSchoolInformation();
    }
}

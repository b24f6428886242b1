// Stands in for the maker's web service calls of news, links, lending, vouchers and school information.
using System.Threading.Tasks;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> GetNews() => Call(nameof(GetNews));
        public Task<UmsRawResponse> GetLinks() => Call(nameof(GetLinks));
        public Task<UmsRawResponse> GetLendings() => Call(nameof(GetLendings));
        public Task<UmsRawResponse> GetVouchers() => Call(nameof(GetVouchers));
        public Task<UmsRawResponse> GetSchoolInformation() => Call(nameof(GetSchoolInformation));
    }
}

// Stands in for the maker's grade calls (sent by WebService or FakeWebService).
using System.Threading.Tasks;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> GetGrades() => Call(nameof(GetGrades));
        public Task<UmsRawResponse> GetGradeSettings() => Call(nameof(GetGradeSettings));
    }
}

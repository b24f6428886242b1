// Stands in for the maker's grade calls of UMS.Data.Api.Interfaces.IWebService.
using System.Threading.Tasks;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetGrades();
        Task<UmsRawResponse> GetGradeSettings();
    }
}

// Stands in for the maker's IWebService calls of the student and employee cards and the user's picture.
using System.Threading.Tasks;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetStudentCard();
        Task<UmsRawResponse> ApproveStudentCard();
        Task<UmsRawResponse> GetEmployeeCard();
        Task<UmsRawResponse> GetUserPicture();
        Task<UmsRawResponse> SaveUserPicture(byte[] picture);
    }
}

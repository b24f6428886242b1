// Stands in for the maker's web service calls of the student and employee cards and the user's picture.
using System.Threading.Tasks;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> GetStudentCard() => Call(nameof(GetStudentCard));
        public Task<UmsRawResponse> ApproveStudentCard() => Call(nameof(ApproveStudentCard));
        public Task<UmsRawResponse> GetEmployeeCard() => Call(nameof(GetEmployeeCard));
        public Task<UmsRawResponse> GetUserPicture() => Call(nameof(GetUserPicture));
        public Task<UmsRawResponse> SaveUserPicture(byte[] picture) => Call(nameof(SaveUserPicture), new { picture });
    }
}

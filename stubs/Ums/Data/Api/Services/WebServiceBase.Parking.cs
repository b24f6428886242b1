// Stands in for the maker's web service parking calls.
using System.Threading.Tasks;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> GetParkingUserSettings() => Call(nameof(GetParkingUserSettings));
        public Task<UmsRawResponse> GetParkingRegistrations(int settingsId) => Call(nameof(GetParkingRegistrations), new { settingsId });
        public Task<UmsRawResponse> AddParkingRegistration(int settingsId, string licensePlate) =>
            Call(nameof(AddParkingRegistration), new { settingsId, licensePlate });
        public Task<UmsRawResponse> EditParkingRegistration(int settingsId, int registrationId, string licensePlate) =>
            Call(nameof(EditParkingRegistration), new { settingsId, registrationId, licensePlate });
        public Task<UmsRawResponse> DeleteParkingRegistration(int settingsId, int registrationId) =>
            Call(nameof(DeleteParkingRegistration), new { settingsId, registrationId });
    }
}

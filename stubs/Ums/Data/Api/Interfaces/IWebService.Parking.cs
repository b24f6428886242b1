// Stands in for the maker's IWebService parking calls: the user's parking systems and car registrations.
using System.Threading.Tasks;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetParkingUserSettings();
        Task<UmsRawResponse> GetParkingRegistrations(int settingsId);
        Task<UmsRawResponse> AddParkingRegistration(int settingsId, string licensePlate);
        Task<UmsRawResponse> EditParkingRegistration(int settingsId, int registrationId, string licensePlate);
        Task<UmsRawResponse> DeleteParkingRegistration(int settingsId, int registrationId);
    }
}

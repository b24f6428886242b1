// Stands in for the school server's parking: the school's parking systems and each user's car registrations
// (per user name). A system allows a number of cars per user, each registered for a number of days from today.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UMS.Data.Models.Parking;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public List<ParkingSystem> ParkingSystems = new List<ParkingSystem>();
        [JsonProperty] public Dictionary<string, List<UserParkingRegistration>> ParkingRegistrations = new Dictionary<string, List<UserParkingRegistration>>();

        public Reply GetParkingUserSettings(User user) => Reply.Ok(ParkingSystems);

        public Reply GetParkingRegistrations(User user, int settingsId)
        {
            var system = ParkingSystems.FirstOrDefault(p => p.ParkingPlaces_ID == settingsId);
            if (system == null) return Reply.Fail(UMSExceptionCode.NotFound);
            var mine = RegistrationsOf(user).Where(r => r.SettingsId == settingsId).ToList<ParkingRegistration>();
            return Reply.Ok(new ParkingRegistrations { Registrations = mine, CanAdd = mine.Count < system.MaxRegistrations });
        }

        public Reply AddParkingRegistration(User user, int settingsId, string licensePlate)
        {
            var system = ParkingSystems.FirstOrDefault(p => p.ParkingPlaces_ID == settingsId);
            if (system == null) return Reply.Fail(UMSExceptionCode.NotFound);
            if (Plate(licensePlate) == null) return Reply.Fail(UMSExceptionCode.InvalidRequest);
            var mine = RegistrationsOf(user);
            if (mine.Count(r => r.SettingsId == settingsId) >= system.MaxRegistrations) return Reply.Fail(UMSExceptionCode.Forbidden);

            mine.Add(new UserParkingRegistration
            {
                Id = ParkingRegistrations.Values.SelectMany(l => l).Select(r => r.Id).DefaultIfEmpty().Max() + 1,
                SettingsId = settingsId,
                LicensePlate = Plate(licensePlate),
                ValidFrom = DateTime.Today,
                ValidTo = DateTime.Today.AddDays(system.RegistrationDays)
            });
            return GetParkingRegistrations(user, settingsId);
        }

        public Reply EditParkingRegistration(User user, int settingsId, int registrationId, string licensePlate)
        {
            var registration = RegistrationsOf(user).FirstOrDefault(r => r.Id == registrationId && r.SettingsId == settingsId);
            if (registration == null) return Reply.Fail(UMSExceptionCode.NotFound);
            if (Plate(licensePlate) == null) return Reply.Fail(UMSExceptionCode.InvalidRequest);
            registration.LicensePlate = Plate(licensePlate);
            return GetParkingRegistrations(user, settingsId);
        }

        public Reply DeleteParkingRegistration(User user, int settingsId, int registrationId)
        {
            if (RegistrationsOf(user).RemoveAll(r => r.Id == registrationId && r.SettingsId == settingsId) == 0)
                return Reply.Fail(UMSExceptionCode.NotFound);
            return GetParkingRegistrations(user, settingsId);
        }

        private List<UserParkingRegistration> RegistrationsOf(User user) => Of(ParkingRegistrations, user.Name);

        private static string Plate(string licensePlate) =>
            string.IsNullOrWhiteSpace(licensePlate) ? null : licensePlate.Trim().ToUpperInvariant();
    }

    public class ParkingSystem : ParkingUserSettingNew
    {
        public int MaxRegistrations { get; set; }
        public int RegistrationDays { get; set; }
    }

    public class UserParkingRegistration : ParkingRegistration
    {
        public int SettingsId { get; set; }
    }
}

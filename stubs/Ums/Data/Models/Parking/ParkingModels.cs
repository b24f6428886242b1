// Stands in for the maker's UMS.Data.Models.Parking models: the parking systems set up for a user and the user's car registrations.
using System;
using System.Collections.Generic;

namespace UMS.Data.Models.Parking
{
    public class ParkingUserSettingNew
    {
        public int ParkingPlaces_ID { get; set; }
        public string Description { get; set; }
        public Common.Parking SystemType { get; set; }
    }

    /// <summary>The older shape: one settings id per provider.</summary>
    public class ParkingUserSetting
    {
        public string Description { get; set; }
        public int ParkZoneSettingsId { get; set; }
        public int ApcoaSettingsId { get; set; }
    }

    public class ParkingRegistration
    {
        public int Id { get; set; }
        public string LicensePlate { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }

    public class ParkingRegistrations
    {
        public List<ParkingRegistration> Registrations { get; set; } = new List<ParkingRegistration>();
        public bool CanAdd { get; set; }
    }
}

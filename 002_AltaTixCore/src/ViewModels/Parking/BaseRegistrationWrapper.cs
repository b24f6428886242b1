/*
 * Wraps one parking registration for the list. Plate and validity period come from the model,
 * while edit and delete are passed to the owning parking view model, which calls the server and
 * then rebuilds the whole list from its answer.
 */
using System.Threading.Tasks;
using UMS.Data.Models.Parking;
using AltaTix.Core.Resources;

namespace AltaTix.Core.ViewModels.Parking
{
    /// <summary>
    /// One registered car: its licence plate and validity period, edited or deleted through the
    /// parking system's view model.
    /// </summary>
    public class BaseRegistrationWrapper : ViewModel
    {
        private readonly BaseParkingViewModel owner;
        private readonly ParkingRegistration registration;

        public BaseRegistrationWrapper(BaseParkingViewModel owner, ParkingRegistration registration)
        {
            this.owner = owner;
            this.registration = registration;
        }

        public int Id => registration.Id;

        public string LicensePlate => registration.LicensePlate;

        /// <summary>
        /// Both ends use the culture's short date pattern, joined by a spaced hyphen.
        /// </summary>
        public string AdditionalText =>
            registration.ValidFrom.ToString("d", CultureInfoHelper.GetCultureInfo()) + " - " + registration.ValidTo.ToString("d", CultureInfoHelper.GetCultureInfo());

        public Task EditParking() => owner.EditRegistration(this);

        public Task DeleteParking() => owner.DeleteRegistration(this);
    }
}

/*
 * Shows the signed-in employee's staff card. The shared card loader gets the employee-card request
 * and a mapping that reads name, user name and birthday from the returned item, then fetches the
 * picture.
 */
using System.Threading.Tasks;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;

namespace AltaTix.Core.ViewModels.CardId
{
    /// <summary>
    /// The employee's staff card: picture, name, user name and birthday.
    /// </summary>
    public class EmployeeCardViewModel : BaseCardViewModel
    {
        public EmployeeCardViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        /// <summary>
        /// Runs on every appearance. A failed request is shown as its status code and leaves the
        /// card unchanged.
        /// </summary>
        protected override Task Init() =>
            LoadCard<EmployeeCardItem>(WebService.GetEmployeeCard, c => (c.FullName, c.Username, c.Birthday));
    }
}

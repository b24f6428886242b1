using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.General;
using UMS.Data.Api.Interfaces;

namespace AltaTix.Core.ViewModels.Absence
{
    /// <summary>
    /// The teacher picks a day and one of its lessons to register the students' absence in.
    /// </summary>
    public class AbsenceDatesViewModel : TimetableSelectViewModel
    {
        public AbsenceDatesViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }
    }
}

using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.General;
using UMS.Data.Api.Interfaces;

namespace AltaTix.Core.ViewModels.Homework
{
    /// <summary>
    /// The calendar in which an employee picks the lesson to give homework.
    /// </summary>
    public class HomeworkSelectTimetableViewModel : TimetableSelectViewModel
    {
        public HomeworkSelectTimetableViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }
    }
}

/*
 * Edits one lesson's homework text. Init loads the lesson and its current text, HomeworkText
 * tracks the user's edits, and UpdateHomework sends the text to the server. On success it writes
 * the text back into the same lesson object, so ShowSave turns off.
 */
using System.Threading.Tasks;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models.Timetable;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Helpers;
using UMS.Data.Api.Interfaces;

namespace AltaTix.Core.ViewModels.Homework
{
    /// <summary>
    /// An employee writes a lesson's homework and saves it on the server.
    /// </summary>
    public class HomeworkUpdateViewModel : BaseViewModel
    {
        private IHomeworkTimetable lesson;
        private string homeworkText;

        public HomeworkUpdateViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs,
            IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public string Date => lesson?.StartTime.GetUmsDateString();

        public string ClassAndTime => lesson == null ? null : lesson.ClassName + ", " + lesson.GetStartEndTime();

        public string HomeworkText
        {
            get => homeworkText;
            set
            {
                homeworkText = value;
                OnPropertyChanged();
                // ShowSave depends on the text, so every edit re-checks whether Save is offered.
                OnPropertyChanged(nameof(ShowSave));
            }
        }

        /// <summary>The text differs from the lesson's saved homework.</summary>
        public bool ShowSave => lesson != null && (HomeworkText ?? "") != (lesson.Homework ?? "");

        public void Init(IHomeworkTimetable item)
        {
            // The lesson is set before HomeworkText, so the ShowSave notification raised by that
            // setter already compares against this lesson. Starting from the saved text keeps
            // ShowSave false until the user types.
            lesson = item;
            OnPropertyChanged(nameof(Date));
            OnPropertyChanged(nameof(ClassAndTime));
            HomeworkText = item.Homework;
        }

        /// <summary>Saves the text; true when the server took it (the lesson then holds the new homework).</summary>
        public async Task<bool> UpdateHomework()
        {
            // This also returns false when UpdateHomework is called before Init, because lesson is
            // then null.
            if (!ShowSave) return false;
            // Null text is sent as empty, matching how ShowSave treats null: a lesson with no
            // homework and an empty box count as equal.
            var text = HomeworkText ?? "";
            var response = await ShowLoadingFor(() => WebService.UpdateHomework(lesson.Id, text), 300);
            if (!response.StatusCode.IsSuccessful())
            {
                ShowToast("Error", ToastLevel.Error);
                return false;
            }

            lesson.Homework = text;
            // On failure this point is never reached, so ShowSave stays true and the user can try
            // again.
            OnPropertyChanged(nameof(ShowSave));
            return true;
        }
    }
}

/*
 * Holds the state of composing one SMS: the teacher's activities, the students of the ticked
 * activities, a template, the text and the copy options. Init loads the activities, and the
 * templates once. FetchStudents loads the students of the ticked activities. SendMessage posts the
 * ticked activities and students, and on success resets every input. Each activity and student
 * wrapper is watched through Watch, so a tick change raises the summary properties that depend on
 * it; tickingAll holds these back while the all switch ticks every student.
 */
namespace AltaTix.Core.ViewModels.Sms
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Base;
    using Interfaces;
    using Interfaces.Services;
    using UMS.Data.Api.Interfaces;
    using UMS.Data.Models.App;
    using UMS.Data.Models.Sms;

    /// <summary>
    /// One SMS from activities to sending, shared by the four send pages. Ticks survive the reloads that
    /// each appearance of a page makes, and are cleared after a successful send.
    /// </summary>
    public class SmsSendViewModel : BaseViewModel
    {
        /// <summary>
        /// These summary properties depend on which students are ticked. They are raised together
        /// when the student list is replaced or when any watched student's tick changes.
        /// </summary>
        private static readonly string[] StudentSums = { nameof(SelectedStudentsMessage), nameof(AllStudentsChecked), nameof(HasCheckedSelectedStudents), nameof(HasSelectedNeverReceiveSmsStudents) };
        private SchemaActiveWrapper[] activities = new SchemaActiveWrapper[0];
        private SmsStudentWrapper[] selectedStudents = new SmsStudentWrapper[0];
        private List<SmsTemplateItem> templates = new List<SmsTemplateItem>();
        private SmsTemplateItem selectedTemplate;
        private string textMessage;
        private string copyToNumber;
        private bool copyToMyPhone;
        private bool copyToMyEmail;
        private bool allowReplyToSms;
        private bool includeFutureStudents;
        /// <summary>
        /// True only while the AllStudentsChecked setter loops over the students; the handlers
        /// added by Watch ignore changes while it is set.
        /// </summary>
        private bool tickingAll;

        public SmsSendViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        #region Activities

        public SchemaActiveWrapper[] Activities
        {
            get => this.activities;
            private set
            {
                // Watch subscribes to the new wrappers before Set compares them. When the same
                // array is assigned again, Set returns false and no change is raised.
                if (!this.Set(ref this.activities, this.Watch(value, nameof(this.HasSelectedSchemas)))) return;
                this.OnPropertyChanged(nameof(this.HasSelectedSchemas));
                // Only a changed activity list reaches LoadFinalStage.
                this.LoadFinalStage();
            }
        }

        public override bool ShowView => this.HasInitialized && this.Activities.Any();

        public override bool ShowEmptyState => this.HasInitialized && !this.Activities.Any();

        public bool HasSelectedSchemas => this.Activities.Any(a => a.Checked);

        /// <summary>
        /// The SchemaActive models of the ticked activities, in list order.
        /// </summary>
        private SchemaActive[] CheckedSchemas => this.Activities.Where(a => a.Checked).Select(a => a.Item).ToArray();

        #endregion

        #region Students

        public SmsStudentWrapper[] SelectedStudents
        {
            get => this.selectedStudents;
            private set
            {
                // Because each student is watched with StudentSums, a single tick updates the
                // count message, the all switch and both warning flags.
                if (!this.Set(ref this.selectedStudents, this.Watch(value, StudentSums))) return;
                this.OnPropertyChanged(nameof(this.HasSelectedStudents));
                foreach (var name in StudentSums) this.OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Format receives the ticked count first and the total second. With 3 of 10 students
        /// ticked, the first placeholder gets 3 and the second gets 10.
        /// </summary>
        public string SelectedStudentsMessage => string.Format(this.Translate("SmsSendSelectedStudents"), this.CheckedStudents.Length, this.SelectedStudents.Length);

        public bool AllStudentsChecked
        {
            // An empty list counts as not all ticked, so the switch is off when there are no
            // students.
            get => this.SelectedStudents.Any() && this.SelectedStudents.All(s => s.Checked);
            set
            {
                // Also reached when one student's change flips the switch; then nothing differs.
                if (value == this.AllStudentsChecked) return;
                // The sums are raised once all are ticked: an in-between value would flip the switch back.
                this.tickingAll = true;
                foreach (var student in this.SelectedStudents) student.Checked = value;
                this.tickingAll = false;
                foreach (var name in StudentSums) this.OnPropertyChanged(name);
            }
        }

        public bool HasSelectedStudents => this.SelectedStudents.Any();

        public bool HasCheckedSelectedStudents => this.CheckedStudents.Any();

        /// <summary>
        /// True when any ticked student has ReceiveSms false.
        /// </summary>
        public bool HasSelectedNeverReceiveSmsStudents => this.CheckedStudents.Any(s => !s.ReceiveSms);

        private SmsStudentWrapper[] CheckedStudents => this.SelectedStudents.Where(s => s.Checked).ToArray();

        #endregion

        #region Message and options

        public List<SmsTemplateItem> Templates
        {
            get => this.templates;
            private set => this.Set(ref this.templates, value);
        }

        public SmsTemplateItem SelectedTemplate
        {
            get => this.selectedTemplate;
            set
            {
                // The displayed template text follows the selection.
                if (this.Set(ref this.selectedTemplate, value)) this.OnPropertyChanged(nameof(this.SelectedTemplateText));
            }
        }

        /// <summary>
        /// With no template chosen, the translated prompt shows instead.
        /// </summary>
        public string SelectedTemplateText => this.SelectedTemplate?.Description ?? this.Translate("SmsSendSelectTemplate");

        public string TextMessage { get => this.textMessage; set => this.Set(ref this.textMessage, value); }

        public string CopyToNumber { get => this.copyToNumber; set => this.Set(ref this.copyToNumber, value); }

        public bool CopyToMyPhone { get => this.copyToMyPhone; set => this.Set(ref this.copyToMyPhone, value); }

        public bool CopyToMyEmail { get => this.copyToMyEmail; set => this.Set(ref this.copyToMyEmail, value); }

        public bool AllowReplyToSms { get => this.allowReplyToSms; set => this.Set(ref this.allowReplyToSms, value); }

        public bool IncludeFutureStudents { get => this.includeFutureStudents; set => this.Set(ref this.includeFutureStudents, value); }

        #endregion

        /// <summary>
        /// Loads the teacher's activities, keeping the ticked ones ticked, and the templates once.
        /// </summary>
        protected override async Task Init()
        {
            // When ReadyToRunWebservice refuses, nothing is loaded and the current activities
            // stay.
            if (!this.ReadyToRunWebservice()) return;

            var response = await this.WebService.GetSmsSchemas();
            if (!this.LoadFirstStage(response.StatusCode)) return;
            // These are the ids ticked before the reload; a reloaded activity with the same id is
            // ticked again. For example, ticked ids [4] and fresh activities 3, 4, 5 leave only 4
            // ticked.
            var ticked = this.CheckedSchemas.Select(s => s.Id).ToList();
            this.Activities = (response.GetModel<SchemaActive[]>() ?? new SchemaActive[0])
                .Select(s => new SchemaActiveWrapper(s) { Checked = ticked.Contains(s.Id) }).ToArray();

            // Templates are fetched only while the list is empty, so later reloads skip the call.
            // An empty answer from the server means they are fetched again next time.
            if (this.Templates.Any()) return;
            var templatesResponse = await this.WebService.GetSmsTemplates();
            if (this.LoadFirstStage(templatesResponse.StatusCode))
                this.Templates = templatesResponse.GetModel<List<SmsTemplateItem>>() ?? new List<SmsTemplateItem>();
        }

        /// <summary>
        /// Loads the students of the ticked activities, keeping the ticked students ticked.
        /// </summary>
        public async Task FetchStudents()
        {
            var schemas = this.CheckedSchemas;
            // With no ticked activity, no call is made and the student list is left as it is.
            if (!this.ReadyToRunWebservice() || !schemas.Any()) return;

            var response = await this.WebService.GetSmsStudents(schemas.Select(s => s.Id).ToList());
            if (!this.LoadFirstStage(response.StatusCode)) return;
            var ticked = this.CheckedStudents.Select(s => s.Item.Id).ToList();
            // Each student's Schemas text joins the display names of the ticked activities whose
            // id is in the student's SchemaIds, for example "Math, Art".
            this.SelectedStudents = (response.GetModel<SmsStudentItem[]>() ?? new SmsStudentItem[0])
                .Select(s => new SmsStudentWrapper(s, string.Join(", ", schemas.Where(a => s.SchemaIds.Contains(a.Id)).Select(a => a.DisplayName)))
                {
                    Checked = ticked.Contains(s.Id)
                }).ToArray();
        }

        /// <summary>
        /// Sends the message to the ticked students; true when the server took it. An empty message is refused.
        /// </summary>
        public async Task<bool> SendMessage()
        {
            // Text made only of whitespace is refused as well, before any call is made.
            if (string.IsNullOrWhiteSpace(this.TextMessage))
            {
                this.ShowToast("SmsEmptyMessageError", ToastLevel.Warning);
                return false;
            }

            var item = new SmsSendItem
            {
                SchemaIds = this.CheckedSchemas.Select(s => s.Id).ToList(),
                StudentIds = this.CheckedStudents.Select(s => s.Item.Id).ToList(),
                Message = this.TextMessage,
                CopyToNumber = this.CopyToNumber,
                CopyToMyPhone = this.CopyToMyPhone,
                CopyToMyEmail = this.CopyToMyEmail,
                AllowReplyToSms = this.AllowReplyToSms,
                IncludeFutureStudents = this.IncludeFutureStudents
            };
            // The send runs under the loading indicator through ShowLoadingFor.
            var response = await this.ShowLoadingFor(() => this.WebService.SendSms(item), 300);
            if (!this.LoadFirstStage(response.StatusCode))
            {
                this.ShowToast("SmsSendFailed", ToastLevel.Error);
                return false;
            }

            this.ShowToast("SmsSendSuccess", ToastLevel.Success);
            // Unticking each activity raises HasSelectedSchemas through Watch. The student list is
            // then replaced with an empty one rather than unticked.
            foreach (var activity in this.Activities) activity.Checked = false;
            this.SelectedStudents = new SmsStudentWrapper[0];
            this.SelectedTemplate = null;
            this.TextMessage = this.CopyToNumber = null;
            this.CopyToMyPhone = this.CopyToMyEmail = this.AllowReplyToSms = this.IncludeFutureStudents = false;
            return true;
        }

        /// <summary>
        /// Subscribes this view model to every item's PropertyChanged, so any change in an item
        /// raises the given property names. It returns the same array so the result can be passed
        /// straight into Set.
        /// </summary>
        private T[] Watch<T>(T[] items, params string[] names) where T : ViewModel
        {
            foreach (var item in items)
                item.PropertyChanged += (s, e) =>
                {
                    if (this.tickingAll) return;
                    foreach (var name in names) this.OnPropertyChanged(name);
                };
            return items;
        }

        /// <summary>
        /// Assigns the value and raises PropertyChanged for the calling property only when Equals
        /// finds a difference. Arrays and lists compare by reference, so a newly built array counts
        /// as a change.
        /// </summary>
        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value)) return false;
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
    }
}

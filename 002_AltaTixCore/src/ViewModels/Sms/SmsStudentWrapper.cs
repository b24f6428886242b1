/*
 * Wraps one student item for the SMS student list, exposing the student's name and reachability
 * state. Its tick raises a change notice only when the value actually flips.
 */
namespace AltaTix.Core.ViewModels.Sms
{
    using UMS.Data.Models.Sms;

    /// <summary>
    /// One student of the chosen activities; Schemas names the chosen activities the student is in.
    /// </summary>
    public class SmsStudentWrapper : ViewModel
    {
        private bool _checked;

        public SmsStudentWrapper(SmsStudentItem item, string schemas)
        {
            this.Item = item;
            this.Schemas = schemas;
        }

        public SmsStudentItem Item { get; }

        public string DisplayName => this.Item.Name;

        public string Schemas { get; }

        public bool ReceiveSms => this.Item.ReceiveSms;

        /// <summary>
        /// A missing mobile number outranks the SMS opt-out: a student with no number and
        /// ReceiveSms false is Error, not Warning.
        /// </summary>
        public SmsStudentState State => string.IsNullOrEmpty(this.Item.MobilePhone) ? SmsStudentState.Error
            : this.Item.ReceiveSms ? SmsStudentState.Default : SmsStudentState.Warning;

        public bool Checked
        {
            get => this._checked;
            set
            {
                if (this._checked == value) return;
                this._checked = value;
                this.OnPropertyChanged();
            }
        }
    }
}

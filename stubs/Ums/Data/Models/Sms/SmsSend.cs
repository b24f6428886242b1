// Stands in for the maker's SMS send models (UMS.Data.Models.Sms): a student of the teacher's schemas, an SMS
// template, and a send request.
using System.Collections.Generic;

namespace UMS.Data.Models.Sms
{
    public class SmsStudentItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string MobilePhone { get; set; }
        public bool ReceiveSms { get; set; }
        public List<int> SchemaIds { get; set; } = new List<int>();
    }

    public class SmsTemplateItem
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string TemplateText { get; set; }
    }

    public class SmsSendItem
    {
        public List<int> SchemaIds { get; set; } = new List<int>();
        public List<int> StudentIds { get; set; } = new List<int>();
        public string Message { get; set; }
        public string CopyToNumber { get; set; }
        public bool CopyToMyPhone { get; set; }
        public bool CopyToMyEmail { get; set; }
        public bool AllowReplyToSms { get; set; }
        public bool IncludeFutureStudents { get; set; }
    }
}

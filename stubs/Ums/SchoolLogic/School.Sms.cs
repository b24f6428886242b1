// Stands in for the school server's SMS: a teacher's schemas (activities) and their students, templates, sending
// (checked, then logged with each recipient's status) and the sender's log. Logs and sender details are keyed by user name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UMS.Data.Models;
using UMS.Data.Models.App;
using UMS.Data.Models.Sms;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public List<SmsSchema> SmsSchemas = new List<SmsSchema>();
        [JsonProperty] public List<SmsStudentItem> SmsStudents = new List<SmsStudentItem>();
        [JsonProperty] public List<SmsTemplateItem> SmsTemplates = new List<SmsTemplateItem>();
        [JsonProperty] public Dictionary<string, SmsSender> SmsSenders = new Dictionary<string, SmsSender>();
        [JsonProperty] public Dictionary<string, List<SmsLogItem>> SmsLogs = new Dictionary<string, List<SmsLogItem>>();

        public Reply GetSmsSchemas(User user) => !user.IsEmployee ? Reply.Fail(UMSExceptionCode.Forbidden)
            : Reply.Ok(SmsSchemas.Where(s => s.Teachers.Contains(user.Name)).Select(s => new SchemaActive { Id = s.Id, DisplayName = s.DisplayName }).ToArray());

        public Reply GetSmsStudents(User user, List<int> schemaIds)
        {
            if (!user.IsEmployee || schemaIds == null || !OwnSchemas(user, schemaIds)) return Reply.Fail(UMSExceptionCode.Forbidden);
            return Reply.Ok(SmsStudents.Where(s => s.SchemaIds.Intersect(schemaIds).Any()).Select(s => new SmsStudentItem
            {
                Id = s.Id, Name = s.Name, MobilePhone = s.MobilePhone, ReceiveSms = s.ReceiveSms, SchemaIds = s.SchemaIds.Intersect(schemaIds).ToList()
            }).ToArray());
        }

        public Reply GetSmsTemplates(User user) => user.IsEmployee ? Reply.Ok(SmsTemplates) : Reply.Fail(UMSExceptionCode.Forbidden);

        public Reply GetSmsLog(User user) => user.IsEmployee
            ? Reply.Ok(SmsLog(user).OrderByDescending(l => l.WhenSubmitted).ToArray())
            : Reply.Fail(UMSExceptionCode.Forbidden);

        public Reply SendSms(User user, SmsSendItem item)
        {
            if (!user.IsEmployee) return Reply.Fail(UMSExceptionCode.Forbidden);
            if (string.IsNullOrWhiteSpace(item?.Message) || item.SchemaIds == null || item.StudentIds == null || item.SchemaIds.Count == 0)
                return Reply.Fail(UMSExceptionCode.InvalidRequest);
            if (!OwnSchemas(user, item.SchemaIds)) return Reply.Fail(UMSExceptionCode.Forbidden);
            var students = item.StudentIds.Distinct().Select(id => SmsStudents.FirstOrDefault(s => s.Id == id && s.SchemaIds.Intersect(item.SchemaIds).Any())).ToList();
            if (students.Contains(null)) return Reply.Fail(UMSExceptionCode.Forbidden);
            var copy = item.CopyToNumber?.Replace(" ", "");
            if (!string.IsNullOrEmpty(copy) && !Regex.IsMatch(copy, @"^\+?\d{8,15}$")) return Reply.Fail(UMSExceptionCode.InvalidRequest);

            var now = DateTime.Now;
            SmsLogItem Row(string name, string number, bool canSend, string failText, string okText = "Delivered") => new SmsLogItem
            {
                WhenSubmitted = now, Message = item.Message, RecipientName = name, RecipientNumber = number,
                Status = string.IsNullOrEmpty(number) ? 4 : canSend ? 2 : 5, StatusText = string.IsNullOrEmpty(number) ? failText : canSend ? okText : "Does not receive SMS"
            };
            SmsSenders.TryGetValue(user.Name, out var me);
            var rows = students.Select(s => Row(s.Name, s.MobilePhone, s.ReceiveSms, "No mobile number")).ToList();
            if (!string.IsNullOrEmpty(copy)) rows.Add(Row(copy, copy, true, null));
            if (item.CopyToMyPhone) rows.Add(Row(user.Name, me?.Phone, true, "No mobile number"));
            if (item.CopyToMyEmail) rows.Add(Row(user.Name, me?.Email, true, "No e-mail address", "Sent by e-mail"));
            if (rows.Count == 0) return Reply.Fail(UMSExceptionCode.InvalidRequest);

            SmsLog(user).AddRange(rows);
            return Reply.Ok(rows);
        }

        private bool OwnSchemas(User user, IEnumerable<int> schemaIds) =>
            schemaIds.All(id => SmsSchemas.Any(s => s.Id == id && s.Teachers.Contains(user.Name)));

        private List<SmsLogItem> SmsLog(User user) => Of(SmsLogs, user.Name);
    }

    public class SmsSchema : SchemaActive
    {
        public List<string> Teachers { get; set; } = new List<string>();
    }

    public class SmsSender
    {
        public string Phone { get; set; }
        public string Email { get; set; }
    }
}

// Stands in for the maker's SMS alert models (UMS.Data.Models.Sms.Alert): settings with templates, and a sent alert.
using System;
using System.Collections.Generic;

namespace UMS.Data.Models.Sms.Alert
{
    public class SmsAlertSettings
    {
        public bool AllowCustomTextInSmsAlert { get; set; }
        public List<SmsAlertTemplateItem> SmsAlertTemplateItems { get; set; }
    }

    public class SmsAlertTemplateItem
    {
        public int SmsTemplateId { get; set; }
        public int LocationSettingsId { get; set; }
        public string Description { get; set; }
        public string TemplateText { get; set; }
    }

    public class SmsAlertLogItem
    {
        public DateTime WhenSubmitted { get; set; }
        public string SendFromUsername { get; set; }
        public string Message { get; set; }
    }
}

/*
 * Persists SmsAlertSettings as JSON through the base JsonStorage in a file named sms_alerts.json.
 */
using UMS.Data.Api.Interfaces;
using UMS.Data.Models.Sms.Alert;

namespace AltaTix.Core.Services
{
    public class SmsAlertSettingsStorage : JsonStorage<SmsAlertSettings>
    {
        public SmsAlertSettingsStorage(IFileManager fileManager) : base(fileManager, "sms_alerts.json")
        {
        }
    }
}

/*
 * Holds one selectable SMS alert template: id, location, title and text.
 */
namespace AltaTix.Core.ViewModels.Sms
{
    public class SmsAlertMessage
    {
        public int Id { get; set; }
        public int LocationId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }
}

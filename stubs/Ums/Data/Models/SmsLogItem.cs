// Stands in for the maker's UMS.Data.Models.SmsLogItem: one recipient of a sent SMS and its status
// (2 delivered, 3 pending, anything else failed).
using System;

namespace UMS.Data.Models
{
    public class SmsLogItem
    {
        public DateTime WhenSubmitted { get; set; }
        public string Message { get; set; }
        public int Status { get; set; }
        public bool Confidential { get; set; }
        public string RecipientName { get; set; }
        public string RecipientNumber { get; set; }
        public string StatusText { get; set; }
    }
}

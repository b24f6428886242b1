// Stands in for the maker's UMS.Data.Models card models: the student's ID card and the employee's staff card.
using System;

namespace UMS.Data.Models
{
    public class StudentCardItem
    {
        public string FullName { get; set; }
        public string StudentNumber { get; set; }
        public DateTime? Birthday { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string SchoolCommunity { get; set; }
        /// <summary>Null until the student has confirmed the card; false when the card could not be validated.</summary>
        public bool? Validated { get; set; }
        public DateTime VerifiedDate { get; set; }
        public string BarcodeId { get; set; }
        public string BacksideText { get; set; }
    }

    public class EmployeeCardItem
    {
        public string FullName { get; set; }
        public string Username { get; set; }
        public DateTime? Birthday { get; set; }
    }
}

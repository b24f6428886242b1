// Stands in for the maker's UMS.Data.Models grade: one grade given to a student.
using System;

namespace UMS.Data.Models
{
    public class Grade
    {
        public string GradeValue { get; set; }
        public DateTime DueDate { get; set; }
        public string Course { get; set; }
        public string Term { get; set; }
        public string GradeType { get; set; }
        public string Comment { get; set; }
        public bool IsNew { get; set; }
    }
}

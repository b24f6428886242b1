/*
 * Read-only rows and groups for grade lists. GradeWrapper pairs a grade with four ready-made text
 * lines. The day, course, term and type wrappers each put a heading over the rows given to them.
 * Values never change after construction, so none of these raise change notifications.
 */
using System.Collections.Generic;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.Grades
{
    /// <summary>One grade row: up to four lines of text beside the grade value.</summary>
    public class GradeWrapper : ViewModel
    {
        public GradeWrapper(Grade grade, string columnOne, string columnTwo, string columnThree, string columnFour)
        {
            Grade = grade;
            ColumnOne = columnOne;
            ColumnTwo = columnTwo;
            ColumnThree = columnThree;
            ColumnFour = columnFour;
        }

        public Grade Grade { get; }

        public string ColumnOne { get; }

        public string ColumnTwo { get; }

        public string ColumnThree { get; }

        public string ColumnFour { get; }

        /// <summary>
        /// Read through from the grade on every get, not copied.
        /// </summary>
        public bool IsNewGrade => Grade.IsNew;
    }

    /// <summary>
    /// Rows under one date, whose text is passed in already formatted.
    /// </summary>
    public class GradesDayWrapper : ViewModel
    {
        public GradesDayWrapper(string bindingDate, IList<GradeWrapper> grades)
        {
            BindingDate = bindingDate;
            GradesForDate = grades;
        }

        public string BindingDate { get; }

        public IList<GradeWrapper> GradesForDate { get; }
    }

    public class GradesCourseWrapper : ViewModel
    {
        public GradesCourseWrapper(string courseDescription, IList<GradeWrapper> grades)
        {
            CourseDescription = courseDescription;
            GradesForCourse = grades;
        }

        public string CourseDescription { get; }

        public IList<GradeWrapper> GradesForCourse { get; }
    }

    public class GradesTermsWrapper : ViewModel
    {
        public GradesTermsWrapper(string term, IList<GradeWrapper> grades)
        {
            Term = term;
            GradesForTerm = grades;
        }

        public string Term { get; }

        public IList<GradeWrapper> GradesForTerm { get; }
    }

    /// <summary>
    /// Keeps the sequence it is given. A deferred query is run again each time the view enumerates
    /// it.
    /// </summary>
    public class GradesTypeWrapper : ViewModel
    {
        public GradesTypeWrapper(string header, IEnumerable<GradeWrapper> grades)
        {
            Header = header;
            Grades = grades;
        }

        public string Header { get; }

        public IEnumerable<GradeWrapper> Grades { get; }
    }
}

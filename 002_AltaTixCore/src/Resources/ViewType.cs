namespace AltaTix.Core.Resources
{
    /// <summary>
    ///     Enumerator of all view types.
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        ///     The news
        /// </summary>
        News = 0,

        /// <summary>
        ///     The grades
        /// </summary>
        Grades = 1,

        /// <summary>
        ///     The timetable
        /// </summary>
        Timetable = 2,

        /// <summary>
        ///     The homework
        /// </summary>
        Homework = 3,

        /// <summary>
        ///     The absence registration
        /// </summary>
        AbsenceRegistration = 4,

        /// <summary>
        ///     The absence statistic
        /// </summary>
        AbsenceStatistic = 5,

        /// <summary>
        ///     The student id
        /// </summary>
        StudentId = 6,

        /// <summary>
        ///     The employee id
        /// </summary>
        EmployeeId = 7,

        /// <summary>
        ///     The parking
        /// </summary>
        Parking = 8,

        /// <summary>
        ///     The parkzone
        /// </summary>
        Parkzone = 9,

        /// <summary>
        ///     The apcoa
        /// </summary>
        Apcoa = 10,

        /// <summary>
        ///     The user information
        /// </summary>
        UserInfo = 11,

        /// <summary>
        ///     The links
        /// </summary>
        Links = 12,

        /// <summary>
        ///     The feedback
        /// </summary>
        Feedback = 13,

        /// <summary>
        ///     The log out
        /// </summary>
        LogOut = 14,

        /// <summary>
        ///     The password reset
        /// </summary>
        PasswordReset = 15,

        /// <summary>
        ///     The call in sick
        /// </summary>
        CallInSick = 16,

        /// <summary>
        ///     The school information
        /// </summary>
        SchoolInformation = 17,

        /// <summary>
        /// The settings
        /// </summary>
        Settings = 18
    }
}

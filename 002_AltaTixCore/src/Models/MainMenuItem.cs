namespace AltaTix.Core.Models
{
    /// <summary>
    /// The old menu entries, kept to read the order saved in MenuOrder.JSON by name.
    /// </summary>
    public enum MainMenuItem
    {
        News,
        Grades,
        TimeTable,
        Homework,
        Absence,
        StudentCard,
        EmployeeCard,
        Parking,
        UserInfo,
        AbsenceUserStatistic,
        Links,
        Sms,
        SmsAlert,
        Password,
        CallInSick,
        SchoolInformation
    }
}

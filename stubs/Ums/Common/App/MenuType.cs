// Stands in for the maker's UMS.Common.App.MenuType: the app's modules; the numeric order is the default menu order.
namespace UMS.Common.App
{
    public enum MenuType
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
        MyAbsence,
        Links,
        Sms,
        SmsAlerts,
        Vouchers,
        ChangePassword,
        CallInSick,
        SchoolInfo,
        Lending
    }
}

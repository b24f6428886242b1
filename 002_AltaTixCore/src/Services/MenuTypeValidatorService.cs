/*
 * Decides whether a menu type may be shown to the current user by combining role checks (student
 * or employee), licenses and user settings read from the auth service. MenuService uses it to
 * filter both the server and the local menu lists.
 */
using System;
using System.Collections.Generic;
using UMS.Common.App;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Resources;

namespace AltaTix.Core.Services
{
    public class MenuTypeValidatorService : IMenuTypeValidatorService
    {
        private readonly IAuthService authService;

        public MenuTypeValidatorService(IAuthService authService)
        {
            this.authService = authService;
        }

        public bool ValidMenuType(MenuType type)
        {
            var auth = authService;

            // The table is rebuilt on each call, but only the lambda for the requested type runs,
            // so checks for other types are never evaluated and each result reflects the auth
            // state at call time.
            var mark = new Dictionary<MenuType, Func<bool>>()
            {
                 {  MenuType.News, () => true},
                 {  MenuType.Grades, () => auth.IsStudent},
                 {  MenuType.TimeTable, () => true},
                 {  MenuType.Homework, () => true},
                 {  MenuType.Absence, () => auth.HasLicense(License.AppAbsence) && auth.IsEmployee && auth.CurrentUser.AppSettings.UserVariables?.AbsenceRegisterGroup == true},
                 {  MenuType.StudentCard, () => auth.HasLicense(License.StudentCard) && auth.IsStudent},
                 {  MenuType.EmployeeCard, () => auth.HasLicense(License.StudentCard) && auth.IsEmployee},
                 {  MenuType.Parking, () => auth.HasLicense(License.ParkZone) ||auth.HasLicense(License.Apcoa) || auth.HasLicense(License.CityParking) },
                 {  MenuType.UserInfo, () => true},
                 {  MenuType.MyAbsence, () => auth.HasLicense(License.Absence) && auth.IsStudent},
                 {  MenuType.Links, () => auth.HasLicense(License.Links)},
                 {  MenuType.Sms, () => auth.IsEmployee && auth.HasLicense(License.SmsWeb)},
                 {  MenuType.SmsAlerts, () => App.GreaterUmsFrontendVersion(new DateTime(2018,9,14), 1) && auth.HasLicense(License.SmsWeb) && auth.HasLicense(License.SmsAlert) && auth.IsEmployee && auth.CurrentUser.AppSettings.UserVariables?.SmsAlertLocations.Count > 0},
                 {  MenuType.Vouchers, () => auth.HasLicense(License.UserInfo) && (auth.CurrentUser.AppSettings.HasVouchers || auth.CurrentUser.AppSettings.UserVariables?.HasVouchers == true)},
                 {  MenuType.ChangePassword, () => auth.HasLicense(License.ResetPassword)},
                 {  MenuType.CallInSick, () => auth.IsStudent && (auth.HasLicense(License.Absence) || auth.HasLicense(License.Elevplan))},
                 {  MenuType.SchoolInfo, () => auth.HasLicense(License.SchoolInformation)},
                 {  MenuType.Lending, () => auth.HasLicense(License.Boss)},
            };

            // Types with no entry in the table are never shown.
            if (!mark.ContainsKey(type))
            {
                return false;
            }

            return mark[type].Invoke();
        }
    }
}

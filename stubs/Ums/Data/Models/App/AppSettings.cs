// Stands in for the maker's UMS.Data.Models.App settings models: the school's app settings and the user's variables.
using System.Collections.Generic;
using UMS.Common.App;

namespace UMS.Data.Models.App
{
    public class AppSettings
    {
        public List<int> Licenses { get; set; } = new List<int>();
        public UserVariablesApp UserVariables { get; set; }
        public List<MenuType> AppMenuListOrder { get; set; }
        public bool HasVouchers { get; set; }
        public int BarcodeFormat { get; set; }
        public bool StudentCardBackside { get; set; }
        public string PrivacyPolicyUrl { get; set; }
        public AppMenuSettings AppMenuSettings { get; set; }
    }

    public class AppMenuSettings
    {
        public bool Feedback { get; set; }
    }

    public class UserVariablesApp
    {
        public bool AbsenceRegisterGroup { get; set; }
        public List<LstItem> SmsAlertLocations { get; set; } = new List<LstItem>();
        public bool HasVouchers { get; set; }
    }
}

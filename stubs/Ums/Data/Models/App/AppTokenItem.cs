// Stands in for the maker's UMS.Data.Models.App.AppTokenItem: one device login of the user and when it expires.
using System;

namespace UMS.Data.Models.App
{
    public class AppTokenItem
    {
        public string DeviceName { get; set; }
        public DateTime ExpirationDate { get; set; }
    }
}

// Stands in for the maker's UMS.Data.Models.Login: the signed-in session the app stores.
using System;
using UMS.Data.Models.App;

namespace UMS.Data.Models
{
    public class Login
    {
        public string Token { get; set; }
        public DateTime LastUpdated { get; set; }
        public AppSettings AppSettings { get; set; }
    }
}

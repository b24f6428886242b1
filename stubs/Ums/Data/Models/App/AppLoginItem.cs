// Stands in for the maker's UMS.Data.Models.App.AppLoginItem: the version-2 login answer.
namespace UMS.Data.Models.App
{
    public class AppLoginItem
    {
        public string Token { get; set; }
        public AppSettings AppSettings { get; set; }
    }
}

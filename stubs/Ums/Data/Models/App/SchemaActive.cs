// Stands in for the maker's UMS.Data.Models.App.SchemaActive: an active schema (activity) a teacher can send SMS to.
namespace UMS.Data.Models.App
{
    public class SchemaActive
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
    }
}

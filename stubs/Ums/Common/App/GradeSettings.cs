// Stands in for the maker's UMS.Common.App grade settings: the user's saved grades view (which tab opens first).
namespace UMS.Common.App
{
    public enum GradesViewType
    {
        Recent,
        Courses,
        Terms,
        Types
    }

    public class GradeSettings
    {
        public GradesViewType GradesViewType { get; set; }
    }
}

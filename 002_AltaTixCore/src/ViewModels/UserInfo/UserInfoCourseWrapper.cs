using UMS.Data.Models;
using AltaTix.Core.Resources;

namespace AltaTix.Core.ViewModels.UserInfo
{
    /// <summary>
    /// A course of the user as the user-info page lists it: its title and its period.
    /// </summary>
    public class UserInfoCourseWrapper
    {
        public UserInfoCourseWrapper(UserInfoCourse course)
        {
            var culture = CultureInfoHelper.GetCultureInfo();
            Title = course.Title;
            Duration = course.StartDate.ToString("d", culture) + " - " + course.EndDate.ToString("d", culture);
        }

        public string Title { get; }

        public string Duration { get; }
    }
}

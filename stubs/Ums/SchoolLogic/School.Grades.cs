// Stands in for the school server's grades: each student's grades and saved grades view, keyed by user name.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UMS.Common.App;
using UMS.Data.Models;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public Dictionary<string, List<Grade>> Grades = new Dictionary<string, List<Grade>>();
        [JsonProperty] public Dictionary<string, GradeSettings> SavedGradeSettings = new Dictionary<string, GradeSettings>();

        public Reply GetGrades(User user) =>
            Reply.Ok(Grades.TryGetValue(user.Name, out var grades) ? grades.OrderByDescending(g => g.DueDate).ToArray() : new Grade[0]);

        /// <summary>No model when the user has no saved view.</summary>
        public Reply GetGradeSettings(User user) =>
            Reply.Ok(SavedGradeSettings.TryGetValue(user.Name, out var settings) ? settings : null);
    }
}

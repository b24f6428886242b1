using System.ComponentModel;

namespace AltaTix.Core.Models.Timetable
{
    public interface IHomeworkTimetable : IBaseTimetable, INotifyPropertyChanged
    {
        int Id { get; }

        string Subject { get; }

        string ClassName { get; }

        /// <summary>HTML; set after the server has saved a change.</summary>
        string Homework { get; set; }
    }
}

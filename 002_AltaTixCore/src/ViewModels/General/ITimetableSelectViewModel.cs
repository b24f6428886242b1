using System;
using System.ComponentModel;
using System.Threading.Tasks;
using AltaTix.Core.Models.Timetable;

namespace AltaTix.Core.ViewModels.General
{
    /// <summary>
    /// Interface for timetable select viewmodel
    /// </summary>
    public interface ITimetableSelectViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        /// <value>
        /// The selected date.
        /// </value>
        DateTime? SelectedDate { get; set; }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        /// <value>
        /// The selected items.
        /// </value>
        IBaseTimetable[] SelectedItems { get; }

        /// <summary>
        /// Gets the timetable items wrap.
        /// </summary>
        /// <value>
        /// The timetable items wrap.
        /// </value>
        IBaseTimetable[] TimetableItemsWrap { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        Task Initialize();
    }
}

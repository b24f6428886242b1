// Stands in for Telerik.XamarinForms.Input.RadCalendar and its styles, appointments and enums: a Forms view that keeps what is set on it, no drawing.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common
{
    public enum DisplayMode { Always, Never }
}

namespace Telerik.XamarinForms.Input
{
    using Telerik.XamarinForms.Common;

    public enum CalendarViewMode { Month, Week, MultiDay }
    public enum AppointmentDisplayMode { Shape, Text }
    public enum AppointmentShapeType { Ellipse }
    public enum VerticalLocation { Top }
    public enum HorizontalLocation { Left }

    public interface IAppointment
    {
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        string Title { get; }
    }

    public class Appointment : IAppointment
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
    }

    public class CalendarCellStyle
    {
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public Thickness BorderThickness { get; set; }
    }

    public class CalendarAppointmentsStyle
    {
        public Color TextColor { get; set; }
        public AppointmentShapeType ShapeType { get; set; }
        public VerticalLocation TextVerticalLocation { get; set; }
        public HorizontalLocation TextHorizontalLocation { get; set; }
        public double Spacing { get; set; }
        public AppointmentDisplayMode DisplayMode { get; set; }
    }

    public class RadCalendar : View
    {
        public static readonly BindableProperty AppointmentsSourceProperty =
            BindableProperty.Create(nameof(AppointmentsSource), typeof(IEnumerable<IAppointment>), typeof(RadCalendar));
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(RadCalendar), null, BindingMode.TwoWay);
        private static readonly BindablePropertyKey ViewModePropertyKey =
            BindableProperty.CreateReadOnly(nameof(ViewMode), typeof(CalendarViewMode), typeof(RadCalendar), CalendarViewMode.Month);
        public static readonly BindableProperty ViewModeProperty = ViewModePropertyKey.BindableProperty;
        public static readonly BindableProperty WeekNumbersDisplayModeProperty =
            BindableProperty.Create(nameof(WeekNumbersDisplayMode), typeof(DisplayMode), typeof(RadCalendar), DisplayMode.Always);

        public IEnumerable<IAppointment> AppointmentsSource
        {
            get => (IEnumerable<IAppointment>)GetValue(AppointmentsSourceProperty);
            set => SetValue(AppointmentsSourceProperty, value);
        }

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public CalendarViewMode ViewMode => (CalendarViewMode)GetValue(ViewModeProperty);

        public DisplayMode WeekNumbersDisplayMode
        {
            get => (DisplayMode)GetValue(WeekNumbersDisplayModeProperty);
            set => SetValue(WeekNumbersDisplayModeProperty, value);
        }

        public CalendarCellStyle DayCellStyle { get; set; }
        public CalendarCellStyle TodayCellStyle { get; set; }
        public CalendarCellStyle DisabledCellStyle { get; set; }
        public CalendarCellStyle SelectedCellStyle { get; set; }
        public CalendarAppointmentsStyle AppointmentsStyle { get; set; } = new CalendarAppointmentsStyle();

        /// <summary>Switches to the given view mode; every mode is supported here, so it answers true.</summary>
        public bool TrySetViewMode(CalendarViewMode mode, bool isAnimationEnabled = true)
        {
            // isAnimationEnabled is ignored here and the mode changes at once; in Telerik's
            // RadCalendar a true value animates the switch to the new view.
            SetValue(ViewModePropertyKey, mode);
            return true;
        }
    }
}

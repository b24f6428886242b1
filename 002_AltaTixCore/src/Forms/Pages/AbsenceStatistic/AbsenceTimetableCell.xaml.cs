using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.AbsenceStatistic
{
    /// <summary>
    /// A registered absence (an IAbsenceTimetable): date, time, subject, status and reason.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsenceTimetableCell : ViewCell
    {
        public AbsenceTimetableCell()
        {
            InitializeComponent();
        }
    }
}

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.SmsLog
{
    /// <summary>
    /// One recipient of a sent SMS (an SmsLogItem): name, number and status.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsLogItemDetailCell : ContentView
    {
        public SmsLogItemDetailCell()
        {
            InitializeComponent();
        }
    }
}

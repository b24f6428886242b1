using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.SmsLog
{
    /// <summary>
    /// One sent SMS in the log (an SmsLogItemsWrapper): time, text and its recipients' counts.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsLogItemCell : ContentView
    {
        public SmsLogItemCell()
        {
            InitializeComponent();
        }
    }
}

/*
 * Xamarin.Forms page whose layout is declared in XAML and built by InitializeComponent in the
 * constructor.
 */
using AltaTix.Core.ViewModels.Sms;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.SmsLog
{
    public partial class SmsLogItemsPage : BaseContentPage
    {
        public SmsLogItemsPage()
        {
            InitializeComponent();
        }
    }
}

using AltaTix.Core.Forms.Pages.SmsLog;
using AltaTix.Core.Forms.Pages.SmsSend;
using AltaTix.Core.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Sms
{
    /// <summary>
    /// The SMS menu entry: a tab to send an SMS and a tab with the SMS log.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsTabbedPage : TabbedPage
    {
        public SmsTabbedPage(IResolver resolver)
        {
            InitializeComponent();
            Children.Add(resolver.Get<SmsSendActivitiesPage>());
            Children.Add(resolver.Get<SmsLogPage>());
        }
    }
}

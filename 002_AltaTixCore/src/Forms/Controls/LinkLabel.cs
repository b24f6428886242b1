// A label whose web addresses, phone numbers and e-mail addresses the platform turns into links
// (Android: LinkLabelRenderer). Namespace AltaTix.Core, as NewsDetailsPage.xaml names it.
using Xamarin.Forms;

namespace AltaTix.Core
{
    public class LinkLabel : Label
    {
    }
}

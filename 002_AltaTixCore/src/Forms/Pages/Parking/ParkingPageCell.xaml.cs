/*
 * A Xamarin.Forms list cell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Parking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkingPageCell : ViewCell
    {
        public ParkingPageCell()
        {
            // Builds the XAML-declared child views, which don't exist before this call.
            InitializeComponent();
        }
    }
}

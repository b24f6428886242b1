/*
 * Code-behind for a XAML-compiled content view whose constructor only loads its markup through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.UserInfo.Cards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoPictureView : ContentView
    {
        public UserInfoPictureView()
        {
            InitializeComponent();
        }
    }
}

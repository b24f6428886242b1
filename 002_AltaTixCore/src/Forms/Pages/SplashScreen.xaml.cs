/*
 * Splash page whose layout comes only from its XAML, loaded by InitializeComponent.
 */
using Xamarin.Forms;


namespace AltaTix.Core.Forms.Pages
{
    public partial class SplashScreen : ContentPage
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}

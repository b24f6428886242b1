using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Dialogs
{
    /// <summary>A spinner with a message while work runs; only the app closes it, not back or a tap beside it.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingDialog : PopupPage
    {
        public LoadingDialog()
        {
            InitializeComponent();
        }

        public string Message { get => LblMessage.Text; set => LblMessage.Text = value; }

        protected override bool OnBackButtonPressed() => true;
    }
}

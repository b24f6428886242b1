using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Absence;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.Absence
{
    /// <summary>
    /// One card per student of a lesson; the opener sets the lesson on <see cref="ViewModel"/>.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsenceRegistrationPage : BaseContentPage
    {
        public AbsenceRegistrationPage(IResolver resolver)
        {
            InitializeComponent();
            BindingContext = resolver.Get<AbsenceRegistrationViewModel>();
        }

        public AbsenceRegistrationViewModel ViewModel => BindingContext as AbsenceRegistrationViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.Initialize();
        }
    }
}

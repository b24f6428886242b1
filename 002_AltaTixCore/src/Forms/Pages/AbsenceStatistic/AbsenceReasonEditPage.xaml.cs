using System;
using AltaTix.Core.ViewModels.AbsenceStudent;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.AbsenceStatistic
{
    /// <summary>
    /// The absence-reason editor; the opener sets <see cref="ViewModel"/> after calling its Init.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsenceReasonEditPage : BaseContentPage
    {
        public AbsenceReasonEditPage()
        {
            InitializeComponent();
        }

        public AbsenceReasonViewModel ViewModel
        {
            get => BindingContext as AbsenceReasonViewModel;
            set => BindingContext = value;
        }

        // Forms 5 makes ToolbarItem.IsEnabled read-only, so CanSave is checked here.
        private async void BtnSave_OnClicked(object sender, EventArgs e)
        {
            if (ViewModel?.CanSave == true && await ViewModel.SaveReason())
                await Navigation.PopAsync();
        }
    }
}

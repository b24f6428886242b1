/*
 * Hosts the edit page for one homework entry: the constructor resolves the view model and keeps
 * the first toolbar item enabled only while ShowSave is true, and the save handler asks the view
 * model to update, closing the page only when that succeeds.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.Forms.Pages;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Homework;

namespace AltaTix.Core.Forms.Pages.Homework
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkUpdatePage : BaseContentPage
    {
        public HomeworkUpdatePage(IResolver resolver)
        {
            InitializeComponent();

            BindingContext = resolver.Get<HomeworkUpdateViewModel>();
            // Forms 5 keeps bindings off ToolbarItem.IsEnabled (read-only property), so ShowSave is passed on here.
            ViewModel.Listen(nameof(HomeworkUpdateViewModel.ShowSave), () => ToolbarItems[0].IsEnabled = ViewModel.ShowSave);
        }


        override protected async void OnAppearing()
        {
            base.OnAppearing();

            await Task.Delay(500);

            TxtEdit.Focus();
        }

        private async void BtnSave_OnClicked(object sender, EventArgs e)
        {
            // The toolbar state changes only through the listener, so the flag is checked again
            // here before saving.
            if (!ViewModel.ShowSave)
            {
                return;
            }

            // On a false result the page stays open so the entry can be retried.
            if(await ViewModel.UpdateHomework())
            {
                await this.Navigation.PopAsync(true);
            }
        }

        public HomeworkUpdateViewModel ViewModel
        {
            // Returns null if BindingContext holds any other type.
            get { return BindingContext as HomeworkUpdateViewModel; }
        }
    }
}

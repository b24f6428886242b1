using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.SchoolInfo;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.Pages.SchoolInfo
{
    /// <summary>
    /// One tab per top-level school information item, listing the items below it; a tapped entry opens its text.
    /// </summary>
    public partial class SchoolInfoTabbedPage : TabbedPage
    {
        public SchoolInfoTabbedPage(IResolver resolver)
        {
            InitializeComponent();
            BindingContext = resolver.Get<SchoolInfoViewModel>();
        }

        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            if (!(e.Item is SchoolInfoItemWrap item) || !item.CanBeSelected())
                return;

            Navigation.PushAsync(new ContentPage
            {
                Title = item.Title,
                Content = new ScrollView { Padding = new Thickness(20, 8), Content = new LinkLabel { Text = item.Text, FontSize = 18 } }
            });
        }
    }
}

/*
 * Vouchers page that loads its XAML layout, then binds to a VouchersViewModel fetched from the
 * injected resolver.
 */
using Xamarin.Forms;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Vouchers;

namespace AltaTix.Core.Forms.Pages.Vouchers
{
    public partial class VouchersPage : BaseContentPage
    {
        public VouchersPage(IResolver resolver)
        {
            InitializeComponent();

            BindingContext = resolver.Get<VouchersViewModel>();
        }
    }
}

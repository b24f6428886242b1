/*
 * Picks one of three card templates by the voucher's state and reuses it for every item of that
 * state. Each card has a title row with the voucher's bound title and a fixed state label, and the
 * bound description and validity text below it. Each template fixes its own state key, label
 * colour and card opacity when the selector is constructed.
 */
using AltaTix.Core.Forms.Controls;
using AltaTix.Core.Services;
using AltaTix.Core.ViewModels.Vouchers;
using Xamarin.Forms;

namespace AltaTix.Core.Forms.DataTemplates
{
    /// <summary>
    /// A voucher card per VoucherState: active in full colour, future marked as not yet valid, expired faded.
    /// </summary>
    public class VouchersDataTemplate : DataTemplateSelector
    {
        /// <summary>
        /// The three templates are built once per selector instance, but the lambda inside Card
        /// runs again for every cell created from the template.
        /// </summary>
        private readonly DataTemplate active = Card("VoucherActive", Color.FromHex("#2E7D32"), 1);
        private readonly DataTemplate future = Card("VoucherFuture", Color.FromHex("#1565C0"), 1);
        private readonly DataTemplate expired = Card("VoucherExpired", Color.FromHex("#808080"), 0.5);

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item is cast directly, so every item in the list must be a VoucherWrap; any
            // other object throws here.
            switch (((VoucherWrap)item).State)
            {
                case VoucherState.Active: return active;
                case VoucherState.Future: return future;
                // Any state value other than Active or Future falls through to the faded expired
                // card.
                default: return expired;
            }
        }

        /// <summary>
        /// Bindings are set by property name, so each cell's BindingContext, the voucher, fills
        /// title, description and validity; only the state label is fixed per template.
        /// </summary>
        private static DataTemplate Card(string stateKey, Color stateColor, double opacity) => new DataTemplate(() =>
        {
            var title = new Label { FontSize = 18 };
            title.SetBinding(Label.TextProperty, nameof(VoucherWrap.Title));
            var description = new Label();
            description.SetBinding(Label.TextProperty, nameof(VoucherWrap.Description));
            var validity = new Label { FontSize = 12 };
            validity.SetBinding(Label.TextProperty, nameof(VoucherWrap.ValidityText));
            // The state text is translated once, when the cell is built, and is not bound, so it
            // keeps the language that was current at that moment.
            var state = new Label { Text = Translator.Instance.GetText(stateKey), TextColor = stateColor, FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.End };
            return new ViewCell
            {
                View = new CardView
                {
                    Opacity = opacity,
                    Title = new Grid { Children = { title, state } },
                    Control = new StackLayout { Margin = new Thickness(12, 8), Spacing = 4, Children = { description, validity } }
                }
            };
        });
    }
}

/*
 * Lets the user write an SMS text, or fill it from a template, before going on to the next send
 * page. Both pages share one SmsSendViewModel. Choosing a template copies its text into the
 * message, and Delete clears both. Continue only moves on when the text is not empty.
 */
using System;
using System.Linq;
using AltaTix.Core.Forms.Converters;
using AltaTix.Core.Forms.Extensions;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels.Base;
using AltaTix.Core.ViewModels.Sms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AltaTix.Core.Forms.Pages.SmsSend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsSendWriteMessagePage : BaseContentPage
    {
        private readonly IResolver resolver;
        public SmsSendWriteMessagePage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // workaround: the editor needs some time before it can receive the focus
            if (string.IsNullOrEmpty(ViewModel.TextMessage))
            {
                await System.Threading.Tasks.Task.Delay(500);
                TxtMessage.Focus();
            }
        }

        /// <summary>
        /// Null when BindingContext is not an SmsSendViewModel, so the caller must set the context
        /// before the page appears or a button is pressed.
        /// </summary>
        public SmsSendViewModel ViewModel => BindingContext as SmsSendViewModel;

        private async void BtnContinue_OnClicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ViewModel.TextMessage))
            {
                ViewModel.ShowToast("SmsEmptyMessageError", ToastLevel.Warning);
                return;
            }

            var page = resolver.Get<SmsSendExtraPage>();
            // The same view model goes forward, so the next page sees the text and template chosen
            // here.
            page.BindingContext = ViewModel;
            await Navigation.PushAsync(page);
        }

        private async void BtnSelectTemplate_OnClicked(object sender, EventArgs e)
        {
            var templates = ViewModel.Templates;
            var cancel = ViewModel.Translate("Cancel");
            var delete = ViewModel.Translate("Delete");

            var buttons = templates.Select(i => i.Description).ToList();
            // Delete is offered, first in the list, only while a template is selected.
            if (ViewModel.SelectedTemplate != null)
                buttons.Insert(0, delete);

            var choice = await ViewModel.ShowActionSheet(string.Empty, cancel, buttons.ToArray());

            // Choices are matched by their text, so a template whose description equals the
            // translated Cancel or Delete is handled as that action.
            if (choice == cancel)
                return;

            if (choice == delete)
            {
                if (ViewModel.SelectedTemplate != null)
                {
                    ViewModel.SelectedTemplate = null;
                    ViewModel.TextMessage = string.Empty;
                }
                return;
            }

            foreach (var item in templates)
            {
                if (item.Description == choice)
                {
                    // Picking the template that is already selected keeps the user's edited text.
                    if (ViewModel.SelectedTemplate != item)
                    {
                        ViewModel.SelectedTemplate = item;
                        ViewModel.TextMessage = item.TemplateText;
                    }

                    return;
                }
            }
        }
    }
}

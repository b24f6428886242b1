/*
 * Hosts the app's master-detail shell. The constructor takes its view model from the resolver,
 * turns off the swipe gesture on iOS and starts an async load of the default page. Once that page
 * arrives, the main thread installs the resolved sidebar as the master, shows the page as the
 * detail and schedules the analytics consent popup. Later navigation goes through the ShowView
 * overloads, which funnel into SetPage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UMS.Common.App;
using AltaTix.Core.Forms.Dialogs;
using AltaTix.Core.Forms.Pages.Settings;
using AltaTix.Core.Helpers;
using AltaTix.Core.Interfaces;
using AltaTix.Core.ViewModels;
using AltaTix.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Extensions = Rg.Plugins.Popup.Extensions;

namespace AltaTix.Core.Forms.Pages.Main
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        private SidebarPage sidebarPage;
        private readonly IResolver resolver;

        public MainPage(IResolver resolver)
        {
            this.resolver = resolver;
            InitializeComponent();
            BindingContext = resolver.Get<MainViewModel>();

            if (Device.RuntimePlatform == Device.iOS)
                IsGestureEnabled = false;

            Initialize();
        }

	    private async void Initialize()
	    {
	        var page = await ViewModel.GetDefaultView();
	        // If no default page is returned, the sidebar is never installed and the analytics
	        // prompt never runs.
	        if (page == null) return;

	        Device.BeginInvokeOnMainThread(() => 
            {
                //get the master menu page from main container
                sidebarPage = resolver.Get<SidebarPage>();
                // Gives the sidebar a back-reference to this shell.
                sidebarPage.MainPage = this;

                //set default menu to master page
                Master = sidebarPage;

                //set default page to detail page
                SetPage(page);

                PromptCollectAnalytics();
	        });
	    }

        /// <summary>
        /// Returns at once when CollectAnalytics already has a value. Otherwise it waits at least
        /// four seconds in total (3s, then a 1s poll while loading, then 1s more) before pushing
        /// the popup.
        /// </summary>
        private async void PromptCollectAnalytics()
        {
            // if collect analytics has already been set
            // user has already chosen option
            if (global::AltaTix.Core.Helpers.Settings.CollectAnalytics.HasValue)
                return;

            // let page loading finish before popup to prevent accidentially press button
            await Task.Delay(3000);

            // check if inside any loader
            while (ViewModel.IsLoading)
                await Task.Delay(1000);
            
            // one last delay
            await Task.Delay(1000);

            var dialog = new CollectAnalyticsDialog();
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, dialog);
        }

        /// <summary>
        /// This is null if BindingContext is not a MainViewModel; the constructor sets it to one.
        /// </summary>
        public MainViewModel ViewModel => BindingContext as MainViewModel;

		public async Task ShowView(MenuType menuType)
		{
			var pageType = await ViewModel.GetViewFor(menuType);
			if (pageType == null)
				return;

			// Delegates to the Type overload; a null page type from the view model leaves the
			// current page unchanged.
			ShowView(pageType);
		}

	    public void ShowView(Type pageType)
	    {
	        var navPage = Detail as NavigationPage;
	        // This compares the exact runtime type, so asking for the page already shown keeps its
	        // navigation stack instead of rebuilding it.
	        if (navPage != null && navPage.CurrentPage.GetType() == pageType)
	            return;

	        SetPage(resolver.Get<Page>(pageType));
	    }

		public void SetPage(Page page)
		{
			Color titleColor;
			switch (Device.RuntimePlatform)
			{
				case Device.UWP:
					titleColor = Color.FromHex("#444");
					break;
				default:
				    // Bright primary colors get dark gray title text, other colors get white; UWP
				    // always uses dark gray.
				    titleColor = ColorHelper.IsBrightColor(BaseViewModel.ColorPrimary) ? Color.FromHex("#444") : Color.White;
					break;
			}

			// Each call replaces Detail with a fresh NavigationPage, which drops the previous
			// navigation stack.
			Detail = new NavigationPage(page)
			{
				BarTextColor = titleColor
			};
		}

		public void OpenMenu()
		{
			IsPresented = true;
		}

		public void ShowSettingsView()
		{
			// This bypasses ShowView's same-type check, so the settings page is rebuilt on every
			// call.
			SetPage(resolver.Get<SettingsPage>());
		}
    }
}

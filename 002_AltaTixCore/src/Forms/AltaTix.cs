using Ninject;
using System;
using System.Linq;
using System.Reflection;
using Microsoft.AppCenter.Crashes;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UMS.Data.Api.Interfaces;
using UMS.Data.Api.Services;
using UMS.Data.Models;
using AltaTix.Core.Events;
using AltaTix.Core.Forms.Pages.Login;
using AltaTix.Core.Forms.Pages.Main;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;
using AltaTix.Core.Services;
using AltaTix.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AltaTix.Core.Forms.Pages;
using AltaTix.Core.Forms.Styles;
using UMS.Data.Models.Sms.Alert;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace AltaTix.Core.Forms
{
    public abstract partial class AltaTix : Application
    {
        private StandardKernel kernel;
        internal static ILogger Logger = new AltaTixLogger();
        public string SenderId => "YOUR_SENDER_ID";

        protected AltaTix()
        {
            InitializeComponent();

            Crashes.GetErrorAttachments = report =>
            {
                // Get user and customer information
                var authService = kernel?.Get<IAuthService>();
                // Blocks the crash-report callback until auth is loaded. The kernel is null until
                // OnStart runs, so a crash before that reports the user as UNKNOWN.
                authService?.Initialize().Wait();   // Fast enough it won't matter
                var user = authService?.Username;
                var customer = GetCustomerName() + " (" + GetCustomerId() + ")";

                // Extra attachments
                return new[]
                {
                    ErrorAttachmentLog.AttachmentWithText(user ?? "UNKNOWN", "Username"),
                    ErrorAttachmentLog.AttachmentWithText(customer, "Customer")
                };
            };

            // The theme colours are copied once from Resources, so later changes to the resource
            // dictionary never reach BaseViewModel.
            BaseViewModel.ColorPrimary = (Color) Resources["ColorPrimary"];
            BaseViewModel.ColorSecondary = (Color) Resources["ColorSecondary"];
            
            MainPage = new SplashScreen();
        }

        protected override void OnResume() { }

        protected override void OnSleep() { }

        protected override async void OnStart()
        {
            base.OnStart();
            kernel = new StandardKernel();
            // MainPage stays the splash screen until every service is registered and auth is
            // loaded, because LoadCurrentPage needs IAuthService resolved from the kernel.
            await Initialize(kernel);
            MainPage = LoadCurrentPage();
        }

        public virtual async Task Initialize(IKernel kernel)
        {
            // First register any system-wide services
            kernel.Bind<IResolver>().To<NinjectResolver>().InSingletonScope();
            kernel.Bind<IEventAggregator>().To<EventAggregator>().InSingletonScope();

            // Then register any customized platform-spesific services
            PreRegisterServices(kernel);

            // Register ILogger
            kernel.Bind<ILogger>().ToMethod(c => Logger);
            // Core bindings sit between Pre- and PostRegisterServices. Pre-registered platform
            // bindings therefore exist before these, and Post-registered ones come after IWebApi.
            kernel.Bind<IDataCache>().To<AkavacheDataCache>().InSingletonScope();
            kernel.Bind<ITranslator>().To<Translator>().InSingletonScope();
            kernel.Bind<IFileManager>().To<FileManager>().InSingletonScope();
            kernel.Bind<IStorage<SmsAlertSettings>>().To<SmsAlertSettingsStorage>().InSingletonScope();
            kernel.Bind<IWebApiConfig>().To<WebApiConfig>().InSingletonScope();
            kernel.Bind<IWebApi>().To<WebApi>().InSingletonScope();
            kernel.Bind<IDialogManager>().To<DialogManager>().InSingletonScope();

            // Finally after web-service is registered, register the rest of the services
            PostRegisterServices(kernel);

            // Start registering the actual services
            var services = typeof(AltaTix).GetTypeInfo().Assembly
                    .DefinedTypes.Where(t => t.Name.EndsWith("Service") && t.IsClass && !t.IsAbstract)
                ;

            foreach (var ti in services)
            {
                // Binding is by naming convention: only an interface named exactly "I" plus the
                // class name is bound, so FooService binds to IFooService. A class whose interface
                // is named differently is silently skipped.
                var type = ti.ImplementedInterfaces.FirstOrDefault(i => i.Name == "I" + ti.Name);
                if (type != null)
                {
                    // Every matched service is a singleton for the whole app lifetime, unlike the
                    // per-user DataManagers below.
                    kernel.Bind(type).To(ti.AsType()).InSingletonScope();
                }
            }

            // Bound after the scan, so a class named WebService must not also match "I" + name.
            // Otherwise IWebService would end up with two bindings.
            kernel.Bind<IWebService>().To<WebService>().InSingletonScope();

            // Initialize the DataManagers singletons for the current user (if any!) and resolve them
            // Query for services that ends on DataManager and is not abstract
            var authService = kernel.Get<IAuthService>();
            var dataManagers = typeof(AltaTix).GetTypeInfo().Assembly
                    .DefinedTypes.Where(t => t.Name.EndsWith("DataManager") && t.IsClass && !t.IsAbstract)
                ;

            foreach (var ti in dataManagers)
            {
                var type = ti.ImplementedInterfaces.FirstOrDefault(i => i.Name == "I" + ti.Name);
                if (type != null)
                {
                    // DataManagers are cached per CurrentUser object, so a new sign-in gets fresh
                    // instances. While CurrentUser is null, Ninject treats the binding as
                    // transient and builds a new instance on every request.
                    kernel.Bind(type).To(ti.AsType()).InScope(c => authService.CurrentUser);
                }
            }

            // Load auth service
            await authService.Initialize();

            // This is a fallback url to the system, just in case the config file doesn't work
            var url = new Uri(Resources["FallbackUrl"].ToString());
            // The url from Resources is used only when the config file can't supply one, as the
            // comment above says. Uri throws on a malformed FallbackUrl.
            await GlobalConfig.Initialize(kernel.Get<IFileManager>(), url);

            // Start demo if configured
            if (GlobalConfig.Config.IsDemo())
            {
                // TriggerDemoData rebinds IWebService, so the demo has to start after the
                // WebService binding above. Otherwise the later binding would sit next to the fake
                // one and requests would stop resolving to a single service.
                authService.TriggerDemo(TriggerDemoData());
            }

            // Initialize Translator class
            Translator.Initialize(kernel.Get<ITranslator>());

            // Always destroy current page on auth change
            authService.AuthChanged += AuthenticationChanged;
        }

        private void AuthenticationChanged(object sender, EventArgs eventArgs)
        {
            var service = kernel.Get<IAuthService>();

            // Reset demo data if needed
            if (GlobalConfig.Config.IsDemo() && service.CurrentUser == null)
            {
                // Demo data is reset only on sign-out, when no user remains, so the next demo
                // sign-in starts from the initial state and any other goes to the school server.
                GlobalConfig.Config.ResetDemoData((string) Resources["FallbackUrl"]);
                kernel.Rebind<IWebService>().To<WebService>().InSingletonScope();
                service.TriggerDemo(kernel.Get<IWebService>());
            }

            (MainPage.BindingContext as BaseViewModel)?.HideLoading();
            // Replacing MainPage on every sign-in or sign-out drops the old navigation stack, so
            // no page from the previous session stays reachable.
            MainPage = LoadCurrentPage();
            var vm = MainPage.BindingContext as BaseViewModel;
            if (vm != null && vm.IsLoading)
            {
                var dialog = kernel.Get<IDialogManager>();
                
                // Hiding and showing directly so the popup animation (When showing) doesn't glitch
                dialog.HideLoading();
                // The new page may already be loading when it appears. The loading dialog is
                // reopened here because the previous page's loading state was hidden just above.
                dialog.ShowLoading(global::AltaTix.Core.Services.Translator.Instance.GetText("Loading"));
            }
        }

        private Page LoadCurrentPage()
        {
            var authService = kernel.Get<IAuthService>();

            return authService.CurrentUser == null
                ? (Page) new NavigationPage(kernel.Get<LoginPage>())
                : kernel.Get<MainPage>();
        }

        public string GetCustomerId()
        {
            return Resources["CustomerId"].ToString();
        }

        public string GetCustomerName()
        {
            return Resources["AppTitle"].ToString();
        }

        public IAuthService GetAuthService()
        {
            return kernel.Get<IAuthService>();
        }

        public static void LogException(Exception ex, IDictionary<string, string> messages = null,
            [CallerMemberName] string memberName = null,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
        {
            Logger.LogException(ex, messages, memberName, filePath, lineNumber);
        }

        public static void LogAnomaly(IDictionary<string, string> content,
            [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null)
        {
            Logger.LogAnomaly(content, filePath, memberName);
        }

        public static void LogAnalytic(string memberName, IDictionary<string, string> content)
        {
            Logger.LogAnalytic(memberName, content);
        }

        /// <summary>
        /// Resolves anything registered on this IoC
        /// </summary>
        /// <typeparam name="T">Type that must be present in the IoC Container</typeparam>
        public T Resolve<T>()
        {
            return kernel.Get<T>();
        }

        public IWebService TriggerDemoData()
        {
            // Unbind comes first so that the kernel is left with only one IWebService binding, the
            // fake one.
            kernel.Unbind<IWebService>();
            kernel.Bind<IWebService>().To<FakeWebService>().InSingletonScope();
            return kernel.Get<IWebService>();
        }

        /// <summary>
        /// Registers stuff BEFORE the IWebService is registered
        /// </summary>
        protected abstract void PreRegisterServices(IKernel kernel);
        
        /// <summary>
        /// Registers stuff AFTER the IWebService is registered
        /// </summary>
        protected abstract void PostRegisterServices(IKernel kernel);
    }
}

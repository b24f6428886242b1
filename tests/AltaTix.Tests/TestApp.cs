using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Headless;
using Device;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AltaTix.Tests
{
    /// <summary>
    /// The one fixture every test shares: the school server stand-in on a loopback port in this
    /// process, and the app started on the Device as Android starts it.
    /// </summary>
    public static class TestApp
    {
        private static readonly Dictionary<Type, Uri> servers = new Dictionary<Type, Uri>();

        /// <summary>The server of the calling test class, so each class starts from the seed whatever ran before it.</summary>
        public static Uri Server
        {
            get
            {
                var test = new StackTrace().GetFrames().Select(f => f.GetMethod()?.DeclaringType)
                    .Where(t => t != null && t != typeof(TestApp) && t.Namespace?.StartsWith("AltaTix.Tests") == true)
                    .Select(t => { while (t.DeclaringType != null) t = t.DeclaringType; return t; })
                    .FirstOrDefault() ?? typeof(TestApp);
                lock (servers)
                    return servers.TryGetValue(test, out var uri) ? uri : servers[test] = StartServer();
            }
        }

        /// <summary>
        /// A phone pointed at the server, signed in as the user when given. Without a storage folder it is a
        /// fresh install whose user has already answered the analytics question (null: not yet asked).
        /// </summary>
        public static Phone Start(string user = null, string storage = null, bool? analytics = false)
        {
            if (storage == null)
            {
                storage = Path.Combine(Path.GetTempPath(), "AltaTixTests", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(storage);
                if (analytics != null)
                    File.WriteAllText(Path.Combine(storage, "Settings.JSON"), "{\"CollectAnalytics\":" + analytics.ToString().ToLowerInvariant() + "}");
            }
            // A new app process starts with no alert or popup of the previous phone on screen.
            foreach (var dialog in HeadlessPlatform.Dialogs.ToList())
                dialog.Answer(null);
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                MainLoop.Current.Run(() => PopupNavigation.Instance.PopAllAsync());
            var phone = new Phone(storage, Server);
            phone.Start();
            if (user != null)
                SignIn(phone, user, user + "123");
            return phone;
        }

        public static void SignIn(Phone phone, string user, string password)
        {
            phone.Type("LoginTxtUsername", user);
            // Enter in the password field signs in once both fields are filled.
            phone.Type("LoginTxtPassword", password);
            phone.WaitFor(() => Application.Current.MainPage is AltaTix.Core.Forms.Pages.Main.MainPage);
        }

        public static T Resolve<T>() => ((global::AltaTix.Core.Forms.AltaTix) Application.Current).Resolve<T>();

        /// <summary>The page shown in the main page's detail.</summary>
        public static Page Detail => ((NavigationPage) ((MasterDetailPage) Application.Current.MainPage).Detail).CurrentPage;

        private static Uri StartServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            var url = $"http://127.0.0.1:{port}";
            // The changelog feed is fetched from its fixed URL; the server stand-in answers it as a proxy.
            Environment.SetEnvironmentVariable("http_proxy", url);
            Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
            var entry = Assembly.Load("UmsServer").EntryPoint;
            Task.Run(() => entry.Invoke(null, new object[] { new[] { "--urls", url } }));
            for (var i = 0; i < 200; i++)
            {
                try
                {
                    using (var client = new TcpClient())
                        client.Connect(IPAddress.Loopback, port);
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return new Uri(url + "/");
        }
    }
}

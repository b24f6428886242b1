/*
 * Android web view renderer that gives each ExtendedWebView a custom WebViewClient. When a page
 * finishes loading, the client waits briefly and then writes a new ContentHeight into the Forms
 * element.
 */
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using System.Threading.Tasks;
using AltaTix.Core.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtendedWebView), typeof(AltaTix.Droid.Renderers.ExtendedWebViewRenderer))]

namespace AltaTix.Droid.Renderers
{
    public class ExtendedWebViewRenderer : WebViewRenderer, IWebViewDelegate
    {
        public ExtendedWebViewRenderer(Context context) : base(context)
        {
        }


        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            // The client is installed only for the first element, and the cast assumes that this
            // renderer is used only for ExtendedWebView.
            if (e.OldElement == null)
            {
                Control.SetWebViewClient(new CustomWebViewClient((ExtendedWebView)Element));
            }
        }
    }

    public class CustomWebViewClient : WebViewClient
    {
        private readonly ExtendedWebView webView;

        public CustomWebViewClient(ExtendedWebView webView)
        {
            this.webView = webView;
        }

        /// <summary>
        /// The delay is awaited inside an async void override, so the WebView does not wait for the
        /// height update. For example, an element Height of 300 sets ContentHeight to 301.
        /// </summary>
        public async override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);
            await Task.Delay(100);
            webView.ContentHeight = (float)webView.Height + 1;            
        }
    }
}

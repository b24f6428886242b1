/*
 * Frame renderer that gives an ExtendedFrame with HasShadow a card elevation scaled from its
 * ShadowSize. Other frames keep the base renderer's elevation.
 */
using Xamarin.Forms.Platform.Android.FastRenderers;
using Android.Content;
using Android.Support.V7.Widget;
using AltaTix.Core.Forms.Controls;
using Android.Content.Res;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(Frame), typeof(AltaTix.Droid.Renderers.MaterialFrameRenderer))]

namespace AltaTix.Droid.Renderers
{
    public class MaterialFrameRenderer : Xamarin.Forms.Platform.Android.FastRenderers.FrameRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null && e.NewElement.HasShadow)
            {
                if (e.NewElement is ExtendedFrame frame)
                {
                    // Both maximum and current elevation are set to three times ShadowSize. For
                    // example, a ShadowSize of 2 gives an elevation of 6.
                    MaxCardElevation = (float)frame.ShadowSize * 3;
                    CardElevation = (float)frame.ShadowSize * 3;
                }
            }
        }
    }
}

/*
 * Provides the Android side of the shared Forms application. It binds platform implementations of
 * shared service interfaces into the Ninject kernel through the two registration hooks of the base
 * class. It also reports the display density through AndroidScreenInfo.
 */
using Android.Runtime;
using Ninject;
using PCLStorage;
using AltaTix.Core.Forms;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Shared;
using AltaTix.Droid.PlatformSpecific;
using AltaTix.Droid.Services;
using Xamarin.Forms;

namespace AltaTix.Droid
{
    public class AndroidAltaTix : global::AltaTix.Core.Forms.AltaTix
    {
        /// <summary>
        /// Kept only so that PostRegisterServices can hand the activity to AndroidDeviceInfo.
        /// </summary>
        private readonly MainActivity context;

        public AndroidAltaTix(MainActivity context)
        {
            this.context = context;
        }

        protected override void PreRegisterServices(IKernel kernel)
        {
            // The type is registered with DependencyService first, so the kernel binding can fetch
            // it. Because of the singleton scope, Get runs once and its instance is then reused.
            DependencyService.Register<AndroidScreenInfo>();
            kernel.Bind<IScreenInfo>().ToMethod(c => DependencyService.Get<IScreenInfo>()).InSingletonScope();
            // No scope is set, so each resolution reads FileSystem.Current again.
            kernel.Bind<IFileSystem>().ToMethod(c => FileSystem.Current);
            kernel.Bind<IBarcodeGenerator>().To<AndroidBarcodeGenerator>().InSingletonScope();
            kernel.Bind<IToastNotifier>().To<SharedToastNotifier>().InSingletonScope();
        }

        protected override void PostRegisterServices(IKernel kernel)
        {
            // ToMethod defers construction until first resolution, and the singleton scope keeps
            // that one instance.
            kernel.Bind<IDeviceInfoService>().ToMethod(c => new AndroidDeviceInfo(context)).InSingletonScope();
        }
    }

public class AndroidScreenInfo : IScreenInfo
{
    public float Scale
    {
        get
        {
            // Read again on each access. Density is the logical scale factor, for example 2.0 on a
            // 320 dpi screen, since Android divides dpi by 160.
            var windowManager = Android.App.Application.Context.GetSystemService("window").JavaCast<Android.Views.IWindowManager>();
            var displayMetrics = new Android.Util.DisplayMetrics();
            windowManager.DefaultDisplay.GetMetrics(displayMetrics);
            return displayMetrics.Density;
        }
    }
}
}

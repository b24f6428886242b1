// Stands in for Android.App (Activity with the lifecycle Android drives, Application.Context, Service, the manifest
// attributes) and Android.Support.V7.App.AppCompatActivity. The host calls Perform* as Android's activity thread would.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Headless;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    /// <summary>
    /// Unlike Xamarin.Android's ServiceAttribute, this one carries none of its properties, such as
    /// Name or Exported.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;
        public string[] Actions { get; }
    }

    public class Application : Context
    {
        /// <summary>The app's context: here the activity that was created last.</summary>
        public static Context Context { get; internal set; }
    }

    public class Service : Context
    {
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public bool IsResumed { get; private set; }
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnNewIntent(Intent intent) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        /// <summary>Nothing handled the back key: the activity closes.</summary>
        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Unlike Android, which goes on to pause, stop and destroy an activity that finishes, this
        /// stub only sets the two flags and calls no further lifecycle method.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            IsResumed = false;
        }

        public void PerformCreate(Bundle savedInstanceState = null) => MainLoop.Current.Invoke(() =>
        {
            Application.Context = this;
            AndroidSystem.CurrentActivity = this;
            Intent = Intent ?? new Intent(this, GetType());
            OnCreate(savedInstanceState);
        });

        public void PerformStart() => MainLoop.Current.Invoke(OnStart);

        public void PerformResume() => MainLoop.Current.Invoke(() =>
        {
            OnResume();
            IsResumed = true;
        });

        public void PerformNewIntent(Intent intent) => MainLoop.Current.Invoke(() => OnNewIntent(intent));

        public void PerformBackPressed() => MainLoop.Current.Invoke(OnBackPressed);

        /// <summary>Create, start and resume, as for a launch from the home screen or a notification.</summary>
        public void Launch(Bundle savedInstanceState = null)
        {
            PerformCreate(savedInstanceState);
            PerformStart();
            PerformResume();
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

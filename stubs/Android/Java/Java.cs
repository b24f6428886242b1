// Stands in for Java.Lang.Object, Java.Util.Locale, Java.Interop.ExportAttribute and the Android.Runtime bridge
// (IJavaObject, JavaCast, JNIEnv, ResourceIdManager): managed objects with handles.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        static long lastHandle;
        IntPtr handle;

        public IntPtr Handle => handle == IntPtr.Zero ? handle = (IntPtr)Interlocked.Increment(ref lastHandle) : handle;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) => Language = (language ?? "").ToLowerInvariant();

        public string Language { get; }

        public override bool Equals(object o) => o is Locale l && l.Language == Language;
        public override int GetHashCode() => Language.GetHashCode();
        public override string ToString() => Language;
    }
}

namespace Java.Interop
{
    /// <summary>Makes a method callable from Java under Name (UI tests invoke activity methods this way).</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) => Name = name;
        public string Name { get; }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }

    /// <summary>Class and field ids are indexes into one table; nothing here reads a field SetField writes.</summary>
    public static class JNIEnv
    {
        static readonly List<string> ids = new List<string> { null };

        static IntPtr Id(string name)
        {
            lock (ids)
            {
                var i = ids.IndexOf(name);
                if (i < 0) { ids.Add(name); i = ids.Count - 1; }
                return (IntPtr)i;
            }
        }

        static string Name(IntPtr id)
        {
            lock (ids) return ids[(int)id];
        }

        public static IntPtr FindClass(Type type) => Id(type.FullName);

        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) => Id(Name(jclass) + "\n" + name + "\n" + sig);

        public static void SetField(IntPtr jobject, IntPtr jfieldID, int val) { }
    }

    public static class ResourceIdManager
    {
        /// <summary>Library resource ids are final when the app is built here, so there is nothing to update.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

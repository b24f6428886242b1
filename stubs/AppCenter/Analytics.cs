// Stands in for Microsoft.AppCenter.Analytics: records tracked events in a list a host can print; disabled records nothing.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static bool Enabled { get; private set; } = true;
        public static readonly List<(string Name, IDictionary<string, string> Properties)> Events = new List<(string, IDictionary<string, string>)>();

        public static Task SetEnabledAsync(bool enabled)
        {
            Enabled = enabled;
            return Task.CompletedTask;
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!Enabled) return;
            lock (Events) Events.Add((name, properties == null ? null : new Dictionary<string, string>(properties)));
        }
    }
}

using System.IO;
using Newtonsoft.Json;
using PCLStorage;

namespace AltaTix.Core.Helpers
{
    /// <summary>
    /// User settings kept in app storage (Settings.JSON); read and written synchronously, because
    /// the activity reads them before the app starts.
    /// </summary>
    public static class Settings
    {
        private class Values
        {
            public bool? CollectAnalytics { get; set; }
        }

        private static string FilePath => Path.Combine(FileSystem.Current.LocalStorage.Path, "Settings.JSON");

        private static Values Current
        {
            get
            {
                try
                {
                    return (File.Exists(FilePath) ? JsonConvert.DeserializeObject<Values>(File.ReadAllText(FilePath)) : null) ?? new Values();
                }
                catch (IOException)
                {
                }
                catch (JsonException)
                {
                }

                return new Values();
            }
        }

        /// <summary>
        /// Null until the user has answered whether analytics may be collected; an answer takes effect at once.
        /// </summary>
        public static bool? CollectAnalytics
        {
            get => Current.CollectAnalytics;
            set
            {
                var values = Current;
                values.CollectAnalytics = value;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                Microsoft.AppCenter.Analytics.Analytics.SetEnabledAsync(value == true);
            }
        }
    }
}

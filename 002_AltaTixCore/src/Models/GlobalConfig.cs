using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UMS.Data.Api.Interfaces;

namespace AltaTix.Core.Models
{
    /// <summary>
    /// The server address and the demo flag, kept in app storage as <see cref="FileName"/>:
    /// {"Uri":"http://127.0.0.1:5080/","Demo":false}. Every change is written back to that file.
    /// </summary>
    public static class GlobalConfig
    {
        public const string FileName = "Config.JSON";

        private static IFileManager fileManager;

        public static Configuration Config { get; private set; } = new Configuration();

        /// <summary>
        /// Reads the config file; a missing file, or one without an address, gives the fallback address.
        /// </summary>
        public static async Task Initialize(IFileManager fm, Uri fallbackUri)
        {
            fileManager = fm;
            var json = await fm.ReadFromFile(FileName);
            Configuration config = null;
            try
            {
                config = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<Configuration>(json);
            }
            catch (JsonException)
            {
            }

            config = config ?? new Configuration();
            config.uri = config.uri ?? fallbackUri;
            Config = config;
        }

        private static void Save(Configuration config) => fileManager?.SaveFile(config, FileName);

        public class Configuration
        {
            [JsonProperty("Uri")]
            internal Uri uri;

            [JsonProperty("Demo")]
            internal bool demo;

            [JsonIgnore]
            public Uri Uri
            {
                get => uri;
                set
                {
                    uri = value;
                    Save(this);
                }
            }

            public bool IsDemo() => demo;

            public void SetDemo()
            {
                demo = true;
                Save(this);
            }

            /// <summary>
            /// Leaves demo mode and restores the demo school's seed; the configured address stays, the given
            /// one is used only when none is set.
            /// </summary>
            public void ResetDemoData(string fallbackUrl)
            {
                UMS.Data.Api.Services.FakeWebService.ResetDemoData();
                demo = false;
                uri = uri ?? new Uri(fallbackUrl);
                Save(this);
            }
        }
    }
}

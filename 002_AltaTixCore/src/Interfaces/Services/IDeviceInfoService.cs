/*
 * Device and app facts such as versions, identity, network, language, platform and camera, plus
 * push-token fetching and a few platform actions.
 */
using System.Threading.Tasks;

namespace AltaTix.Core.Interfaces.Services
{
    public interface IDeviceInfoService
    {
        /// <summary>
        /// The app and build versions are kept apart and are not one combined string.
        /// </summary>
        string AppVersion { get; }

        string BuildVersion { get; }

        string DeviceId { get; }

        string DeviceName { get; }

        bool IsNetworkAvailable { get; }

        string Language { get; }

        /// <summary>
        /// One of the <see cref="Models.OS"/> values.
        /// </summary>
        int OperatingSystem { get; }

        bool HasCamera { get; }

        Task<string> FetchPushToken();

        void HockeyAppFeedback();

        void ShowMenu();
    }
}

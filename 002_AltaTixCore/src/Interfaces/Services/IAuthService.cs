/*
 * The signed-in user's identity, roles, token and licences, with sign-in, sign-out and demo
 * switching.
 */
using System;
using System.Threading.Tasks;
using UMS;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;
using AltaTix.Core.Resources;

namespace AltaTix.Core.Interfaces.Services
{
    public interface IAuthService
    {
        bool IsEmployee { get; }

        bool IsStudent { get; }

        string Username { get; }

        Login CurrentUser { get; }

        /// <summary>
        /// WebApiConfig reads Token and Username through the resolver each time the web API asks
        /// for them.
        /// </summary>
        string Token { get; }

        event EventHandler AuthChanged;

        Task Initialize();

        Task<UMSExceptionCode> Authenticate(string username, string password, string deviceId, string deviceName);

        bool HasLicense(License license);

        void Logout();

        void SaveLogin();

        void TriggerDemo(IWebService newWebService);
    }
}

using System;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;

namespace AltaTix.Core.Services
{
    /// <summary>
    /// Gives the web API the server address from <see cref="GlobalConfig"/> and the signed-in
    /// user's name and token. The auth service is looked up on each call, because it depends on
    /// the web service, which depends on this config.
    /// </summary>
    public class WebApiConfig : IWebApiConfig
    {
        private readonly IResolver resolver;

        public WebApiConfig(IResolver resolver)
        {
            this.resolver = resolver;
        }

        public Uri BaseAddress => GlobalConfig.Config.Uri;

        public string Token => resolver.Get<IAuthService>().Token;

        public string Username => resolver.Get<IAuthService>().Username;
    }
}

// Stands in for the maker's UMS.Data.Api.Services.WebApi: POSTs a call to {BaseAddress}/api/{method} with the user's
// token, and reads the answer (X-Ums-Status, X-Ums-Version, X-Ums-Frontend headers, JSON body) into a UmsRawResponse.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UMS.Data.Api.Interfaces;
using UMS.Data.Api.Resources.Options;

namespace UMS.Data.Api.Services
{
    public class WebApi : IWebApi
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly IWebApiConfig config;

        public WebApi(IWebApiConfig config)
        {
            this.config = config;
        }

        public async Task<UmsRawResponse> Send(string method, PayloadData payload)
        {
            var query = string.Join("&", payload.UrlParameters.Where(p => !p.Secret)
                .Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            var body = payload.Body.DeepClone();
            foreach (var p in payload.UrlParameters.Where(p => p.Secret)) body[p.Name] = p.Value;

            var url = config.BaseAddress.AbsoluteUri.TrimEnd('/') + "/api/" + method + (query.Length > 0 ? "?" + query : "");
            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json")
            };
            if (config.Token != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", config.Token);
            if (config.Username != null) request.Headers.Add("X-Ums-Username", config.Username);

            try
            {
                using (var response = await Http.SendAsync(request).ConfigureAwait(false))
                {
                    var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var status = Header(response, "X-Ums-Status");
                    if (status == null)
                        return new UmsRawResponse(UMSExceptionCode.ServerError, response.StatusCode, null, 0, result);
                    Common.App.App.SetFrontendVersion(Header(response, "X-Ums-Frontend"));
                    return new UmsRawResponse((UMSExceptionCode) int.Parse(status), response.StatusCode, result, int.Parse(Header(response, "X-Ums-Version") ?? "0"));
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                return new UmsRawResponse(UMSExceptionCode.NoConnection, 0, null, 0, e.Message);
            }
        }

        private static string Header(HttpResponseMessage response, string name) =>
            response.Headers.TryGetValues(name, out var values) ? values.FirstOrDefault() : null;
    }
}

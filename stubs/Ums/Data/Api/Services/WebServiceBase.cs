// Stands in for the maker's web service calls: each call is written once here and sent by the subclass
// (WebService over HTTP, FakeWebService in-process). Partial: an area adds its calls in its own file.
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UMS.Data.Api.Exceptions;
using UMS.Data.Api.Interfaces;
using UMS.Data.Api.Resources.Options;
using UMS.Data.Api.Transactions;
using UMS.Data.Models.Sms.Alert;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase : IWebService
    {
        protected abstract Task<UmsRawResponse> Send(string method, PayloadData payload);

        /// <summary>Sends a call whose arguments are the properties of <paramref name="args"/> (an anonymous object).</summary>
        protected Task<UmsRawResponse> Call(string method, object args = null) =>
            Send(method, new PayloadData { Body = args == null ? new JObject() : JObject.FromObject(args) });

        public async Task<UmsRawResponse> GetLogin(params IResponseHandler[] handlers)
        {
            // Awaited on the caller's context: the handler signs the user in and raises the app's events.
            var response = await Send(nameof(GetLogin), handlers.FirstOrDefault()?.Payload ?? new PayloadData());
            // Version 0: no server answered (no connection, or not a UMS server).
            if (response.Version == 0) return response;
            var handler = handlers.FirstOrDefault(h => h.Version == response.Version) ?? throw new VersionNotSupportedException(response.Version);
            await handler.Handle(response);
            return response;
        }

        public Task<UmsRawResponse> GetAppSettings() => Call(nameof(GetAppSettings));
        public Task<UmsRawResponse> GetAppTokens() => Call(nameof(GetAppTokens));
        public Task<UmsRawResponse> GetNewsEntity(int newsId) => Call(nameof(GetNewsEntity), new { newsId });
        public Task<UmsRawResponse> GetActiveAlerts() => Call(nameof(GetActiveAlerts));
        public Task<UmsRawResponse> GetSmsAlertSettings() => Call(nameof(GetSmsAlertSettings));
        public Task<UmsRawResponse> SendSmsAlert(SmsAlertTemplateItem item) => Call(nameof(SendSmsAlert), new { item });
    }
}

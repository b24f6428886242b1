// Stands in for the maker's UMS.Data.Api.Services.WebService: the server calls, sent through the IWebApi transport.
using System.Threading.Tasks;
using UMS.Data.Api.Interfaces;
using UMS.Data.Api.Resources.Options;

namespace UMS.Data.Api.Services
{
    public class WebService : WebServiceBase
    {
        private readonly IWebApi api;

        public WebService(IWebApi api)
        {
            this.api = api;
        }

        protected override Task<UmsRawResponse> Send(string method, PayloadData payload) => api.Send(method, payload);
    }
}

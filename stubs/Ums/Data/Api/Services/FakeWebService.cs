// Stands in for the maker's UMS.Data.Api.Services.FakeWebService, the demo backend: the same calls, answered in-process
// by the school logic on the demo seed.
using System.Threading.Tasks;
using UMS.Data.Api.Interfaces;
using UMS.Data.Api.Resources.Options;
using UMS.SchoolLogic;

namespace UMS.Data.Api.Services
{
    public class FakeWebService : WebServiceBase
    {
        private static School demo = School.Load("school", "demo");
        private readonly IWebApiConfig config;

        public FakeWebService(IWebApiConfig config)
        {
            this.config = config;
        }

        /// <summary>Restores the demo school to its seed.</summary>
        public static void ResetDemoData() => demo = School.Load("school", "demo");

        protected override Task<UmsRawResponse> Send(string method, PayloadData payload) =>
            Task.FromResult(School.Invoke(demo, method, config?.Token, config?.Username, payload.Arguments()).ToResponse());
    }
}

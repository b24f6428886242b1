// Stands in for the maker's web service SMS calls (see IWebService.Sms.cs).
using System.Collections.Generic;
using System.Threading.Tasks;
using UMS.Data.Models.Sms;

namespace UMS.Data.Api.Services
{
    public abstract partial class WebServiceBase
    {
        public Task<UmsRawResponse> GetSmsSchemas() => Call(nameof(GetSmsSchemas));
        public Task<UmsRawResponse> GetSmsStudents(List<int> schemaIds) => Call(nameof(GetSmsStudents), new { schemaIds });
        public Task<UmsRawResponse> GetSmsTemplates() => Call(nameof(GetSmsTemplates));
        public Task<UmsRawResponse> SendSms(SmsSendItem item) => Call(nameof(SendSms), new { item });
        public Task<UmsRawResponse> GetSmsLog() => Call(nameof(GetSmsLog));
    }
}

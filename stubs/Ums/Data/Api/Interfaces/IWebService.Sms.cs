// Stands in for the maker's IWebService SMS calls: the teacher's schemas, their students, templates, sending, the log.
using System.Collections.Generic;
using System.Threading.Tasks;
using UMS.Data.Models.Sms;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetSmsSchemas();
        Task<UmsRawResponse> GetSmsStudents(List<int> schemaIds);
        Task<UmsRawResponse> GetSmsTemplates();
        Task<UmsRawResponse> SendSms(SmsSendItem item);
        Task<UmsRawResponse> GetSmsLog();
    }
}

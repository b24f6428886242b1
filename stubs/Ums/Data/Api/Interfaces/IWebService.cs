// Stands in for the maker's UMS.Data.Api.Interfaces.IWebService: the server calls. Partial: an area adds its calls in its own file.
using System.Threading.Tasks;
using UMS.Data.Api.Transactions;
using UMS.Data.Models.Sms.Alert;

namespace UMS.Data.Api.Interfaces
{
    public partial interface IWebService
    {
        Task<UmsRawResponse> GetLogin(params IResponseHandler[] handlers);
        Task<UmsRawResponse> GetAppSettings();
        Task<UmsRawResponse> GetAppTokens();
        Task<UmsRawResponse> GetNewsEntity(int newsId);
        Task<UmsRawResponse> GetActiveAlerts();
        Task<UmsRawResponse> GetSmsAlertSettings();
        Task<UmsRawResponse> SendSmsAlert(SmsAlertTemplateItem item);
    }
}

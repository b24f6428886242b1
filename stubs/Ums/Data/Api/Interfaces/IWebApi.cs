// Stands in for the maker's UMS.Data.Api.Interfaces.IWebApi: the transport, one named call with its payload.
using System.Threading.Tasks;
using UMS.Data.Api.Resources.Options;

namespace UMS.Data.Api.Interfaces
{
    public interface IWebApi
    {
        Task<UmsRawResponse> Send(string method, PayloadData payload);
    }
}

// Stands in for the maker's UMS.Data.Api.Transactions.ResponseHandler<T>: handles the answer of one server API version.
using System;
using System.Threading.Tasks;
using UMS.Data.Api.Resources.Options;

namespace UMS.Data.Api.Transactions
{
    public interface IResponseHandler
    {
        int Version { get; }
        PayloadData Payload { get; set; }
        Task Handle(UmsRawResponse response);
    }

    public class ResponseHandler<T> : IResponseHandler
    {
        private readonly Func<UMSExceptionCode, T, Task> handler;

        public ResponseHandler(int version, Func<UMSExceptionCode, T, Task> handler)
        {
            Version = version;
            this.handler = handler;
        }

        public int Version { get; }
        public PayloadData Payload { get; set; }

        public Task Handle(UmsRawResponse response) => handler(response.StatusCode, response.GetModel<T>());
    }
}

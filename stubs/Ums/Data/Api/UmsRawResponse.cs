// Stands in for the maker's UMS.Data.Api.UmsRawResponse: one server answer, its status, raw JSON body and API version.
using System.Net;
using Newtonsoft.Json;

namespace UMS.Data.Api
{
    public class UmsRawResponse
    {
        private readonly string error;

        public UmsRawResponse(UMSExceptionCode statusCode, HttpStatusCode httpStatusCode, string result, int version, string error = null)
        {
            StatusCode = statusCode;
            HttpStatusCode = httpStatusCode;
            Result = result;
            Version = version;
            this.error = error;
        }

        public UMSExceptionCode StatusCode { get; }
        public HttpStatusCode HttpStatusCode { get; }
        public string Result { get; }
        public int Version { get; }

        public T GetModel<T>() => string.IsNullOrEmpty(Result) ? default(T) : JsonConvert.DeserializeObject<T>(Result);

        public override string ToString()
        {
            var detail = error ?? Result;
            return $"{StatusCode:G} (HTTP {(int) HttpStatusCode}){(string.IsNullOrEmpty(detail) ? "" : ": " + detail)}";
        }
    }
}

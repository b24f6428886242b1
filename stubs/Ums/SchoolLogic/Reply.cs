// Stands in for one answer of the school server: status, model, API version and frontend version. The server writes it
// over HTTP (X-Ums-* headers and JSON body); FakeWebService turns it into a UmsRawResponse directly.
using System.Net;
using Newtonsoft.Json;
using UMS.Data.Api;

namespace UMS.SchoolLogic
{
    public class Reply
    {
        public UMSExceptionCode Status { get; private set; }
        public object Model { get; private set; }
        public int Version { get; internal set; }
        public string Frontend { get; internal set; }

        public static Reply Ok(object model) => new Reply { Model = model };
        public static Reply Fail(UMSExceptionCode status) => new Reply { Status = status };

        public string Body => Model == null ? "" : JsonConvert.SerializeObject(Model);

        public HttpStatusCode HttpStatus
        {
            get
            {
                switch (Status)
                {
                    case UMSExceptionCode.Success: return HttpStatusCode.OK;
                    case UMSExceptionCode.InvalidCredentials:
                    case UMSExceptionCode.Unauthorized: return HttpStatusCode.Unauthorized;
                    case UMSExceptionCode.PasswordChangeRequired:
                    case UMSExceptionCode.Forbidden: return HttpStatusCode.Forbidden;
                    case UMSExceptionCode.NotFound: return HttpStatusCode.NotFound;
                    case UMSExceptionCode.ServerError: return HttpStatusCode.InternalServerError;
                    default: return HttpStatusCode.BadRequest;
                }
            }
        }

        public UmsRawResponse ToResponse()
        {
            Common.App.App.SetFrontendVersion(Frontend);
            return new UmsRawResponse(Status, HttpStatus, Body, Version);
        }
    }
}

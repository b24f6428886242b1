// Stands in for the maker's UMS.Data.Api.Helpers status-code helper.
namespace UMS.Data.Api.Helpers
{
    public static class UMSExceptionCodeHelper
    {
        public static bool IsSuccessful(this UMSExceptionCode code) => code == UMSExceptionCode.Success;
    }
}

// Stands in for the maker's UMS status codes (UMS.UMSExceptionCode).
namespace UMS
{
    public enum UMSExceptionCode
    {
        Success = 0,
        InvalidCredentials = 1,
        InvalidVersion = 2,
        PasswordChangeRequired = 3,
        Unauthorized = 4,
        Forbidden = 5,
        NotFound = 6,
        InvalidRequest = 7,
        ServerError = 8,
        NoConnection = 9
    }
}

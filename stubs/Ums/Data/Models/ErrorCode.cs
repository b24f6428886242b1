// Stands in for the maker's UMS.Data.Models.ErrorCode: the default-version answer (status code and message).
namespace UMS.Data.Models
{
    public class ErrorCode
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}

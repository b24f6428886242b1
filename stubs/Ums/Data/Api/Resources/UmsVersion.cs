// Stands in for the maker's UMS.Data.Api.Resources.UmsVersion: the server API versions a response handler is written for.
namespace UMS.Data.Api.Resources
{
    public enum UmsVersion
    {
        DefaultVersion = 1,
        Version2 = 2
    }
}

// Stands in for the maker's UMS.Data.Api.Exceptions.VersionNotSupportedException: no response handler fits the server's API version.
using System;

namespace UMS.Data.Api.Exceptions
{
    public class VersionNotSupportedException : Exception
    {
        public VersionNotSupportedException(int version) : base($"Server API version {version} is not supported")
        {
        }
    }
}

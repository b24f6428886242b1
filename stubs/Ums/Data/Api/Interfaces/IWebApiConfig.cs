// Stands in for the maker's UMS.Data.Api.Interfaces.IWebApiConfig: what the app tells the client (the app implements it).
using System;

namespace UMS.Data.Api.Interfaces
{
    public interface IWebApiConfig
    {
        Uri BaseAddress { get; }
        string Token { get; }
        string Username { get; }
    }
}

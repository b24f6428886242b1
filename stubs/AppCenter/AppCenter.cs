// Stands in for Microsoft.AppCenter (AppCenter.Start): nothing here reads what it is started with.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) { }
    }
}

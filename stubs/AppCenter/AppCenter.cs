// Stands in for Microsoft.AppCenter (AppCenter.Start): keeps the secret and the services it was started with.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static string AppSecret { get; private set; }
        public static IReadOnlyList<Type> Services { get; private set; } = new Type[0];

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            Services = services ?? new Type[0];
        }
    }
}

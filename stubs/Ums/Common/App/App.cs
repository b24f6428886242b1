// Stands in for the maker's UMS.Common.App.App: what the library knows of the server's frontend version,
// taken from the last server answer ("yyyy-MM-dd.buildNo").
using System;
using System.Globalization;

namespace UMS.Common.App
{
    public static class App
    {
        private static DateTime frontendDate;
        private static int frontendBuild;

        internal static void SetFrontendVersion(string version)
        {
            var parts = version?.Split('.');
            if (parts?.Length != 2) return;
            frontendDate = DateTime.ParseExact(parts[0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            frontendBuild = int.Parse(parts[1], CultureInfo.InvariantCulture);
        }

        public static bool GreaterUmsFrontendVersion(DateTime buildDate, int buildNo) =>
            frontendDate > buildDate.Date || (frontendDate == buildDate.Date && frontendBuild > buildNo);
    }
}

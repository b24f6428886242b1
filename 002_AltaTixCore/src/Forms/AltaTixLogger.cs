/*
 * Sends errors and events to App Center: LogException reports an exception through Crashes with
 * the caller's member, file and line, while LogAnomaly and LogAnalytic send named Analytics
 * events. Each method starts a property dictionary with the customer name of the running AltaTix
 * application and then copies the caller's entries into it. LogAnomaly names its event after the
 * calling source file and member, while LogAnalytic takes the name as given and adds the signed-in
 * user's employee and student status.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using UMS.Data.Api.Interfaces;
using AltaTix.Core.Interfaces.Services;

namespace AltaTix.Core.Forms
{
    public class AltaTixLogger : ILogger
    {
        #region Methods

        public void LogException(
            System.Exception ex,
            IDictionary<string, string> messages = null,
            [CallerMemberName] string memberName = null,
            [CallerFilePath] string filePath = null,
            [CallerLineNumber] int lineNumber = 0)
        {
            // Falls back to "UNDEFINED" when the current application is not a AltaTix or no
            // application is running yet.
            string customer = (Xamarin.Forms.Application.Current as AltaTix)?.GetCustomerName() ?? "UNDEFINED";
            // The caller-info parameters fill these entries when callers leave them unset, so the
            // report points at the call site.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "Customer", customer },
                { "Method name", memberName },
                { "Source Path", filePath },
                { "Line Number", lineNumber.ToString() }
            };

            if (messages != null)
            {
                foreach (KeyValuePair<string, string> item in messages)
                {
                    // Add is used rather than the indexer, so a caller key that matches a fixed
                    // key such as "Customer" or "Line Number" throws ArgumentException instead of
                    // overwriting it.
                    parameters.Add(item.Key, item.Value);
                }
            }

            Crashes.TrackError(ex, parameters);
        }

        public void LogAnomaly(IDictionary<string, string> content, [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null)
        {
            string customer = (Xamarin.Forms.Application.Current as AltaTix)?.GetCustomerName() ?? "UNDEFINED";
            Dictionary<string, string> parameters = new Dictionary<string, string>() { { "Customer", customer } };

            if (content != null)
            {
                foreach (KeyValuePair<string, string> item in content)
                {
                    parameters.Add(item.Key, item.Value);
                }
            }

            string className = Path.GetFileNameWithoutExtension(filePath);
            // The compile-time path may use either separator whatever the runtime platform, so
            // both are stripped; for example "C:\src\Pages\Home.cs" with member "Save" gives the
            // event "Home.Save".
            if (className.Contains("/"))
            {
                className = className.Split('/').Last();
            }

            if (className.Contains("\\"))
            {
                className = className.Split('\\').Last();
            }

            Analytics.TrackEvent($"{className}.{memberName}", parameters);
        }

        public void LogAnalytic(string memberName, IDictionary<string, string> content)
        {
            AltaTix app = Xamarin.Forms.Application.Current as AltaTix;
            // Resolve runs only when the application is an AltaTix; otherwise authService stays
            // null and the status becomes "N/A".
            IAuthService authService = app?.Resolve<IAuthService>();
            string customer = app?.GetCustomerName() ?? "UNDEFINED";

            List<string> userStatus = new List<string>();
            if (authService != null && authService.IsEmployee)
            {
                userStatus.Add("Employee");
            }

            if (authService != null && authService.IsStudent)
            {
                userStatus.Add("Student");
            }

            // Both flags can hold at once, giving "Employee, Student"; neither gives "N/A".
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "Customer", customer },
                { "User status", userStatus.Count > 0 ? string.Join(", ", userStatus) : "N/A" }
            };

            if (content != null)
            {
                foreach (KeyValuePair<string, string> item in content)
                {
                    parameters.Add(item.Key, item.Value);
                }
            }

            Analytics.TrackEvent(memberName, parameters);
        }
        #endregion
    }
}

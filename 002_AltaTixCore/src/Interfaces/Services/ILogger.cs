/*
 * Logs exceptions, anomalies and analytics events with key-value details and the place they came
 * from.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AltaTix.Core.Interfaces.Services
{
    public interface ILogger
    {
        /// <summary>
        /// Callers leave memberName, filePath and lineNumber out so the caller-info attributes fill
        /// them with the calling site.
        /// </summary>
        void LogException(Exception ex, IDictionary<string, string> messages = null,
            [CallerMemberName] string memberName = null,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0);

        void LogAnomaly(IDictionary<string, string> content,
            [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null);

        void LogAnalytic(string memberName, IDictionary<string, string> content);
    }
}

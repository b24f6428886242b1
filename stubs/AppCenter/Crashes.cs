// Stands in for Microsoft.AppCenter.Crashes: records tracked errors with their properties and attachments in a list a host can print.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// Records each TrackError call in Errors instead of sending it anywhere; unlike App Center,
    /// which calls GetErrorAttachments only for crash reports, this stub also calls it for every
    /// tracked error, on a worker task, and appends the non-null attachments it returns.
    /// </summary>
    public class ErrorReport
    {
        public ErrorReport(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public class ErrorAttachmentLog
    {
        public string FileName { get; private set; }
        public string Text { get; private set; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) =>
            new ErrorAttachmentLog { Text = text, FileName = fileName };
    }

    public class TrackedError
    {
        public Exception Exception { get; internal set; }
        public IDictionary<string, string> Properties { get; internal set; }
        public List<ErrorAttachmentLog> Attachments { get; } = new List<ErrorAttachmentLog>();
        /// <summary>Completes when GetErrorAttachments has answered (it runs off the caller's thread, as it may block).</summary>
        public Task AttachmentsCollected { get; internal set; }
    }

    public static class Crashes
    {
        public static Func<ErrorReport, IEnumerable<ErrorAttachmentLog>> GetErrorAttachments { get; set; }
        public static readonly List<TrackedError> Errors = new List<TrackedError>();

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            var error = new TrackedError { Exception = exception, Properties = properties == null ? null : new Dictionary<string, string>(properties) };
            error.Attachments.AddRange(attachments ?? new ErrorAttachmentLog[0]);
            var callback = GetErrorAttachments;
            error.AttachmentsCollected = callback == null ? Task.CompletedTask : Task.Run(() =>
            {
                var extra = callback(new ErrorReport(exception))?.Where(a => a != null).ToList();
                if (extra != null) lock (error.Attachments) error.Attachments.AddRange(extra);
            });
            lock (Errors) Errors.Add(error);
        }
    }
}

using System;

namespace AltaTix.Core.Models
{
    /// <summary>
    /// One entry of the changelog feed.
    /// </summary>
    public class ChangelogLogItem
    {
        public int Id { get; set; }

        public string BuildVersion { get; set; }

        public DateTime ReleaseDate { get; set; }

        public string LogText { get; set; }
    }
}

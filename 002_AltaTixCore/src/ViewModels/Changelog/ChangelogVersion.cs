/*
 * Holds the changelog entries for one build version and release date, and hands them back sorted
 * by Id, highest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AltaTix.Core.Models;

namespace AltaTix.Core.ViewModels.Changelog
{
    public class ChangelogVersion
    {
        private readonly List<ChangelogLogItem> items = new List<ChangelogLogItem>();

        public ChangelogVersion(string buildVersion, DateTime releaseDate)
        {            
            BuildVersion = buildVersion;
            ReleaseDate = releaseDate;
        }

        public string BuildVersion { get; }

        /// <summary>
        /// The sort runs again on every read, so the order in which items were added does not
        /// matter: Ids 3, 7, 5 come out as 7, 5, 3.
        /// </summary>
        public IEnumerable<ChangelogLogItem> Items => items.OrderByDescending(t => t.Id);
        public DateTime ReleaseDate { get; }

        /// <summary>
        /// Items are appended as given; the order is applied only when Items is read.
        /// </summary>
        public void AddItem(ChangelogLogItem item)
        {
            items.Add(item);
        }
    }
}

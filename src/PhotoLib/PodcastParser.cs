/*
 * Collects feed metadata in Podcast, a settable data holder, next to two parsers and a
 * connectivity check. As written, both ProcessPodcast methods return null for any xml and date
 * range, and CheckForInternetConnection returns true without any network access, so callers must
 * null-check parse results.
 */
using System;
using System.Collections.Generic;

namespace PhotoLib
{
    public class Podcast
    {
        string name;
        string description;
        string imageURL;
        string copyright;
        /// <summary>
        /// Stays DateTime.MinValue until LastUpdated is assigned.
        /// </summary>
        DateTime updated;
        /// <summary>
        /// Null until a caller assigns Images; the setter keeps the caller's list reference, so
        /// later edits to that list show here.
        /// </summary>
        List<Uri> images;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string ImageURL
        {
            get { return imageURL; }
            set { imageURL = value; }
        }

        public string Copyright
        {
            get { return copyright; }
            set { copyright = value; }
        }

        public DateTime LastUpdated
        {
            get { return updated; }
            set { updated = value; }
        }

        public List<Uri> Images
        {
            get { return images; }
            set { images = value; }
        }
    }

    public static class NetworkUtil
    {
        #region Network Utilities

        public static bool CheckForInternetConnection() => true;

        #endregion
    }

    public static class WebstaInstagramFeedParser
    {
        public static Podcast ProcessPodcast(string xml, DateTime start, DateTime end) => null;
    }

    public static class ImageFeedParser
    {
        public static Podcast ProcessPodcast(string xml, DateTime start, DateTime end) => null;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Presentation {

    /// <summary>
    /// This class contains a set of objects and procedures managing loading a vector file, typically by File/Open or
    /// drag and drop. It provides the filtering and matching that determines what file formats can be opened, and what
    /// routines will be used on those file formats.
    /// </summary>
    public static class Loading {
        /// <summary>
        /// This delegate is used to connect a file name pattern to a specific loading routine- typically a layer loader.
        /// </summary>
        /// <param name="fileName">the volume path of the file to load</param>
        /// <param name="se">the SourceEntry that matched it</param>
        public delegate void SourceOpenerDelegate(string fileName, SourceEntry se, object associated, bool under);

        /// <summary>
        /// The object representing a source in the sources table
        /// </summary>
        public class SourceEntry
        {
            public string Pattern;    // pattern to match in wildcard format (*, ?)
            public string Description;  // Description in the open dialog
            public Type LoaderType;    // If this is a layer, Type of Layerloader
            public bool Prompt;  // whether to include this in the openfile dialogs
            public SourceOpenerDelegate Handler; // unbox and invoke the open delegate.

            /// <summary>
            /// Initializes a new instance of the SourceEntry class.
            /// </summary>
            /// <param name="pat"> Pattern</param>
            /// <param name="desc">Description</param>
            /// <param name="loaderType">Lodader type if a layer loader</param>
            /// <param name="handler">delegate to call to invoke loading</param>
            /// <param name="prompt">whether the source is visible in open dialogs</param>
            public SourceEntry(string pat, string desc, Type loaderType, SourceOpenerDelegate handler, bool prompt = true)
            {
                this.Pattern = pat;
                this.Description = desc;
                this.LoaderType = loaderType;
                this.Handler = handler;
                this.Prompt = prompt;
            }

            /// <summary>
            /// This routine builds a windows dialog filter string based on the properties in the source object.
            /// </summary>
            /// <returns></returns>
            public string FilterString()
            {
                // Produces one description and pattern pair, e.g. "Shapefile (*.shp)|*.shp". A '|'
                // inside Description would shift every later pair in the joined filter.
                return Description + " (" + Pattern + ")|" + Pattern;
            }

        }

        /// <summary>
        /// The list of sources to pattern-match against. This can be added to by anyone.
        /// </summary>
        public static List<SourceEntry> Sources = new List<SourceEntry>();

        /// <summary>
        /// Given a file path, apply the patterns to the path and return the matching source's SourceEntries
        /// </summary>
        /// <param name="path">the path to the file.</param>
        /// <returns>An enumerable collection a sources that can open that file type.</returns>
        public static List<SourceEntry> MatchingSources(string path)
        {
            // Returns every matching entry in Sources order, or an empty list when none match.
            List<SourceEntry> matches = new List<SourceEntry>();

            // Wildcards to regex-  works for * and ; characters
            foreach (SourceEntry s in Sources)
            {
                // The catch-all pattern is skipped so it never counts as a loader for a specific
                // file.
                if (s.Pattern != "*.*")   // don't allow this.
                {
                    // For example, "*.shp" becomes "(?:[\w. ]*[.]shp)$". There is no start anchor, so
                    // it matches the end of a full path such as C:\data\roads.shp, and case is
                    // ignored.
                    string pattern =
                        "(?:" + s.Pattern.Replace(".", "[.]").Replace("*", "[\\w. ]*")
                         .Replace(';', '|') + ")$";

                    Regex pathMatch = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

                    if (pathMatch.IsMatch(path))
                    {
                        matches.Add(s);
                    }
                }
            }

            return matches;
        }

        /// <summary>
        /// Builds a filter string aggregating all of the filterstrings for the source list. This is the list shown in
        /// File/Open/Type of File dialogs.
        /// </summary>
        /// <returns>A filter string for use with any of the normal file dialog classes that accept filters.</returns>
        public static string FilterString()
        {
            StringBuilder filterString = new StringBuilder();

            // Append all of the FilterStrings in a list with | dividers
            foreach (SourceEntry s in Sources)
            {
                // Entries are joined with '|' so the dialog sees alternating description and
                // pattern fields. An empty Sources yields an empty string.
                if (filterString.Length > 0)
                {
                    filterString.Append('|');
                }

                filterString.Append(s.FilterString());
            }

            return filterString.ToString();
        }


    }
}

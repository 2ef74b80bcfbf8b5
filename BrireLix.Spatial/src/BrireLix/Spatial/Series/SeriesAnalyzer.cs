using BrireLix.Spatial.Scripting;
using System.Collections.Generic;

namespace BrireLix.Spatial.Series {
    public static class SeriesAnalyzer {

        /// <summary>
        /// Obtain a list of distinct values
        /// </summary>
        /// <param name="max">Maximum number of values required</param>
        public static IEnumerable<T> DistinctValues<T>(this IEnumerable<T> values, int max = 0) {
            var tr = new HashSet<T>();
            var i = 0;
            foreach (var x in values) {
                tr.Add(x);
                i++;
                // Stops reading the input as soon as max distinct values are found, so later
                // values are not enumerated.
                if (max > 0 && tr.Count >= max) {
                    break;
                }
            }
            return tr;
        }
    }
}

/*
 * Turns wildcard patterns into two forms kept side by side: an anchored, case-insensitive regex
 * for testing names in memory, and a SQL LIKE string. Match holds an object-name pattern and an
 * optional table pattern. An object matches when its name matches and, if a table pattern is set,
 * at least one of its tables matches too.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BrireLix.QubeXL.Objects
{
    public partial class ObjectMatcher
    {
        /// <summary>
        /// A wildcard pattern (* any run, ? one character) as a case-insensitive whole-name regex.
        /// </summary>
        private static Regex WildcardRegex(string pattern)
        {
            // Escaping first turns * and ? into \* and \?, which are then swapped for .* and a
            // single dot. For "ab*" the regex is ^ab.*$, which matches "ABC" but not "xab".
            return new Regex("^" + Regex.Escape(pattern.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
        }

        /// <summary>The same pattern for SQL LIKE.</summary>
        private static string SqlPattern(string pattern)
        {
            // For "t?x*" this gives "t_x%".
            return pattern.Trim().Replace('*', '%').Replace('?', '_');
        }

        private sealed partial class Match
        {
            public void SetNamePattern(string pattern)
            {
                m_namePattern = pattern;
                m_name = WildcardRegex(pattern);
                m_sqlNamePattern = SqlPattern(pattern);
            }

            public void SetTablePattern(string pattern)
            {
                m_tablePattern = pattern;
                m_tablePatternRegex = WildcardRegex(pattern);
                m_sqlTablePattern = SqlPattern(pattern);
            }

            public List<NameValueMatch> GetNameValuePairs() => m_nameValuePair;

            public List<NameValueMatch> GetTableNameValuePairs() => m_tableNameValuePair;

            /// <summary>
            /// The object's name matches, and with a table pattern the object holds a matching table.
            /// </summary>
            public bool IsMatch(QubeXLObject obj)
            {
                // SetNamePattern must have run before this, since m_name is used directly; a null
                // name is tested as an empty string.
                if (obj == null || !m_name.IsMatch(obj.Name ?? string.Empty))
                    return false;
                if (string.IsNullOrEmpty(m_tablePattern))
                    return true;
                return obj.Tables.Cast<Table>().Any(IsMatch);
            }

            public bool IsMatch(Table table)
            {
                // With no table pattern set, every table matches.
                return string.IsNullOrEmpty(m_tablePattern) || m_tablePatternRegex.IsMatch(table.Name ?? string.Empty);
            }
        }

        private sealed partial class NameValueMatch
        {
            public void SetNamePattern(string pattern) => m_name = WildcardRegex(pattern);

            public void SetValuePattern(string pattern)
            {
                m_valuePattern = pattern;
                m_valuePatternRegex = WildcardRegex(pattern);
                m_sqlValuePattern = SqlPattern(pattern);
            }
        }
    }
}

/*
 * Caches parsed Scriptlet objects keyed by their exact script text, so repeated Lookup calls with
 * the same text reuse one parse. Each CacheEntry records when its scriptlet was last read. When
 * Lookup misses while the cache is full, it first trims the least recently read entries.
 * RemoveOlderThan and Clear drop entries explicitly. Reading ScriptLet refreshes the timestamp,
 * and that is what makes trimming follow actual use.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BrireLix.Spatial.Scripting {

    public partial class ExecutionCache {

        /// <summary>
        /// Process-wide shared instance, so every caller that uses Default sees the same entries.
        /// </summary>
        static public readonly ExecutionCache Default = new ExecutionCache();

        public ExecutionCache() {
        }

        Dictionary<string, CacheEntry> entries = new Dictionary<string, CacheEntry>();
        int maxSize = 5000;

        public int MaxSize {
            get {
                return maxSize;
            }
            set {
                maxSize = value;
            }
        }

        /// <summary>
        /// Sorts a snapshot of the entries oldest LastUsed first and removes the first Count - size
        /// of them. Example: trimming 10 entries to 7 removes the 3 least recently read. A size at
        /// or above Count does nothing.
        /// </summary>
        public void Trim(int size) {
            if (size >= Count)
                return;
            List<CacheEntry> entryList = new List<CacheEntry>(entries.Values);
            entryList.Sort((ce1, ce2) => ce1.LastUsed.CompareTo(ce2.LastUsed));
            int num_to_trim = Count - size;
            for (int i=0; i<num_to_trim; i++) {
                entries.Remove(entryList[i].ScriptText);
            }
        }

        public int Count {
            get {
                return entries.Count;
            }
        }

        public void Clear() {
            entries.Clear();
        }

        /// <summary>
        /// On a miss with the cache full, the cache is trimmed to 90% of MaxSize before the new
        /// entry is added. With the default 5000 that removes 500 entries and leaves 4501 after the
        /// add. The CacheEntry constructor parses the text, so a parse error propagates and nothing
        /// is added, although the trim has already happened.
        /// </summary>
        public Scriptlet Lookup(string scriptText) {
            CacheEntry ce;
            if (!entries.TryGetValue(scriptText, out ce)) {
                if (Count >= maxSize) {
                    Trim(maxSize * 9 / 10);
                }
                ce = new CacheEntry(scriptText);
                entries.Add(scriptText, ce);
            }
            return ce.ScriptLet;
        }

        public void RemoveOlderThan(DateTime date) {
            // Matches are collected first because removing from the dictionary while enumerating
            // its Values would invalidate the enumeration.
            List<CacheEntry> tr = new List<CacheEntry>();
            foreach (CacheEntry ce in entries.Values) {
                if (ce.LastUsed < date) {
                    tr.Add(ce);
                }
            }
            foreach (CacheEntry ce in tr) {
                entries.Remove(ce.ScriptText);
            }
        }

        /// <summary>
        /// Each item is read through ScriptLet, so enumerating refreshes LastUsed on every entry.
        /// </summary>
        public IEnumerable<Scriptlet> Items {
            get {
                foreach (var x in entries.Values) {
                    yield return x.ScriptLet;
                }
            }
        }

        public class CacheEntry {
            Scriptlet scriptlet;
            string scriptText;
            DateTime lastUsed = DateTime.Now;

            public CacheEntry(string scriptText) {
                ScriptText = scriptText;
            }

            public DateTime LastUsed {
                get {
                    return lastUsed;
                }
            }
            
            public Scriptlet ScriptLet {
                get {
                    lastUsed = DateTime.Now;
                    return scriptlet;
                }
            }

            /// <summary>
            /// Returns the scriptlet without updating lastUsed, unlike ScriptLet.
            /// </summary>
            internal Scriptlet GetScriptlet() {
                return scriptlet;
            }

            public string ScriptText {
                get {
                    return scriptText;
                }
                // Assigning new text reparses it immediately and resets the timestamp.
                set {
                    scriptText = value;
                    scriptlet = Scriptlet.FromStringParser(new StringParser(value));
                    lastUsed = DateTime.Now;
                }
            }
        }
        
    }
}

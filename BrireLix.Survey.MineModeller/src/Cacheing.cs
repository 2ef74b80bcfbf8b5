/*
 * A key/value store shared across the program: the static instance exposed as Cacheing.Cache wraps
 * a Dictionary whose keys are compared with IgnoreCaseComparer.
 */
using System.Collections.Generic;
using BrireLix.Survey.MineModellerBLL;

namespace BrireLix.Survey.MineModeller
{
    public class Cacheing
    {
        private Dictionary<string, object> theThings = new Dictionary<string, object>(new IgnoreCaseComparer());

        public Cacheing()
        {
        }
        private static Cacheing _instance = new Cacheing();

        /// <summary>
        /// Setting an existing key replaces its value; getting a missing key throws
        /// KeyNotFoundException, so check ContainsKey first.
        /// </summary>
        public object this[string key]
        {
            set { theThings[key] = value; }
            get { return theThings[key]; }

        }
        /// <summary>
        /// Removing a key that is not present does nothing.
        /// </summary>
        public void Delete(string key)
        {
            theThings.Remove(key);
        }
        public bool ContainsKey(string key)
        {
            return theThings.ContainsKey(key);
        }
        public void Clear()
        {
            theThings.Clear();
        }
        public static Cacheing Cache
        {
            get { return _instance; }
        }
    }
}

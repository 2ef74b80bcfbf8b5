using System.Collections.Generic;
using Jint;
using Jint.Parser;

namespace BrireLix.Spatial.Scripting
{
    #region Class ExecutionCache

    /// <summary>
    /// Stores a pre-parsed list of JavaScript objects for computing performance statistics, etc.
    /// </summary>
    public partial class ExecutionCache
    {
        #region Methods

        // Enumerate all parsed scripts.
        private IEnumerable<Scriptlet> GetEnumerator()
        {
            // Order follows the dictionary's value enumeration, which is not a guaranteed order.
            foreach (CacheEntry ce in entries.Values)
            {
                yield return ce.GetScriptlet();
            }
            yield break;
        }

        #endregion
    }

    #endregion
}

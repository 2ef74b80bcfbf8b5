using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer.Scripting;

/// <summary>
/// A cache of compiled scriptlets
/// </summary>
public partial class ExecutionCache
{
    /// <summary>
    /// Enumerates the compiled scripts held in the cache
    /// </summary>
    /// <returns>The compiled scripts</returns>
    internal IEnumerable<Scriptlet> Scripts
    {
        get
        {
            // Calls GetCompiled for every entry while the caller iterates; a change to entries
            // during that time makes the dictionary enumerator throw.
            foreach (var item in entries.Values)
                yield return item.GetCompiled();
        }
    }
}

/*
 * Defines a named list of SpatialVUScene items that adds no members to List.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// All behavior, including allowing duplicates, comes from List.
    /// </summary>
    public class SceneList : List<SpatialVUScene>
    {
    }
}

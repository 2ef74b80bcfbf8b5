/*
 * Declares what a tesselator exposes: a name, axes, editable boundary geometries and a read-only
 * sequence of tesselation geometries.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.Tesselation
{
    public interface ITesselator
    {
        string Name { get; }
        Axes Axes { get; }
        IList<Geometry> BoundaryGeometries { get; }
        IEnumerable<Geometry> Tesselation { get; }
        
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    public partial class TinZ
    {
        /// <summary>
        /// Cleans the surface in place (045's clean-surface tool): vertices closer than <paramref name="tolerance"/> are merged and the
        /// facets that collapse are dropped; then connected parts with fewer than <paramref name="minFacets"/> facets or less area than
        /// <paramref name="minArea"/> are removed as small artefacts. The largest part always stays. The four repair switches are not
        /// in the sources: setting one throws.
        /// </summary>
        public void Cleanup(double tolerance, int minFacets, double minArea, bool repair1, bool repair2, bool repair3, bool repair4)
        {
            if (repair1 || repair2 || repair3 || repair4)
                throw new NotSupportedException("TinZ.Cleanup: its repair options are not in the sources");
            if (_Facets.Count == 0)
                return;
            TinZ merged = Thin(tolerance).BaseObject() as TinZ;
            IList<TinZ> parts = merged.GetConnectedComponents();
            List<TinZ> keep = parts.Where(p => p.Facets.Count >= minFacets && p.Facets.Sum(f => f.Area()) >= minArea).ToList();
            if (keep.Count == 0)
                keep.Add(parts.OrderByDescending(p => p.Facets.Count).First());
            Clear();
            foreach (TinZ part in keep)
                foreach (Facet f in part.Facets)
                    TryAddFacet(AddVertex(f.Vertex1.Position), AddVertex(f.Vertex2.Position), AddVertex(f.Vertex3.Position));
            MakeDirty();
        }
    }
}

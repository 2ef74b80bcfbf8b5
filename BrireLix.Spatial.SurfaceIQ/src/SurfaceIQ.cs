using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SurfaceIQ
{
    /// <summary>SurfaceIQ's surface algorithms (frmEqualVolumeSplit's split), written from their callers.</summary>
    public static class SurfaceIQ
    {
        /// <summary>
        /// Splits a closed surface into parts of equal volume, each at most <paramref name="maximumVolume"/>, by planes across
        /// <paramref name="direction"/>. The planes are found by bisection on the volume below them (at most
        /// <paramref name="maxIterations"/> steps each). The first part is written into the surface itself; all parts are returned,
        /// the first one included. More than <paramref name="maxParts"/> parts throw.
        /// </summary>
        public static IList<TinZ> EqualVolumeSplit(Geometry g, SPoint3D direction, double maximumVolume, int maxParts, int maxIterations)
        {
            TinZ tin = g.BaseObject() as TinZ ?? throw new ArgumentException("Not a triangulated surface");
            double volume = Math.Abs(tin.Volume());
            int n = Math.Max(1, (int)Math.Ceiling(volume / maximumVolume));
            if (n > maxParts)
                throw new InvalidOperationException(string.Format("The surface would need {0} parts, more than {1}", n, maxParts));
            var parts = new List<TinZ>();
            if (n == 1)
            {
                parts.Add(tin);
                return parts;
            }
            double low = tin.Vertices.Min(v => v.Position.Dot(direction)), high = tin.Vertices.Max(v => v.Position.Dot(direction));
            var cuts = new List<double> { low };
            for (int k = 1; k < n; k++)
            {
                double target = volume * k / n, a = cuts[k - 1], b = high;
                for (int i = 0; i < maxIterations && b - a > 1e-12 * Math.Max(1, Math.Abs(high - low)); i++)
                {
                    double m = (a + b) / 2;
                    if (tin.VolumeBelowPlane(direction, m) < target) a = m; else b = m;
                }
                cuts.Add((a + b) / 2);
            }
            cuts.Add(high);
            SPoint3D opposite = direction * -1;
            for (int k = 0; k < n; k++)
            {
                TinZ below = tin.ClipPlane(direction, cuts[k + 1]).BaseObject() as TinZ;
                parts.Add(k == 0 ? below : below.ClipPlane(opposite, -cuts[k]).BaseObject() as TinZ);
            }
            // The first part stays in the surface itself.
            TinZ first = parts[0];
            tin.Clear();
            foreach (TinZ.Facet f in first.Facets)
                tin.TryAddFacet(tin.AddVertex(f.Vertex1.Position), tin.AddVertex(f.Vertex2.Position), tin.AddVertex(f.Vertex3.Position));
            tin.MakeDirty();
            BrireLix.Spatial.VU.Layer.FromObject(g.Tag)?.RefreshGeometry(g);
            parts[0] = tin;
            return parts;
        }
    }
}

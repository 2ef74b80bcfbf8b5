/*
 * Holds an ordered series of 3D rings in the inherited _Objects list and treats each consecutive
 * pair of rings as a band of surface. InsertProjections adds rings made by offsetting a base line
 * by running totals of a series of 2D offsets, then calls MakeDirty. ToSurface returns a cached
 * TinZ from BuildSurface and rebuilds it when _BoundsDirty is set or nothing is cached.
 * BuildSurface joins each ring to the next with facets, and Area sums the area between consecutive
 * rings. Centroid and PointOnSurface are answered from that triangulated surface.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    [SpatialType(IsMining = true)]
    public sealed class RingSurface : MultiLineStringZ
    {
        /// <summary>
        /// Cached triangulation from BuildSurface; it stays null until ToSurface first runs.
        /// </summary>
        private TinZ _Surface;
        public RingSurface()
        {
        }

        /// <summary>
        /// Rings keep the given order, and that order decides which rings BuildSurface and Area
        /// pair up.
        /// </summary>
        public RingSurface(params LineStringZ[] rings)
        {
            _Surface = null;
            _Objects.AddRange(rings);
        }

        public override int Dimension => 3;

        public void AddProjections(Geometry baseLs, Geometry offsets, bool forward)
        {
            InsertProjections(baseLs, offsets, _Objects.Count, forward);
        }

        /// <summary>
        /// Offsets are cumulative: offsets (1,0),(1,0),(0,2) give rings offset by
        /// (1,0),(2,0),(2,2). With forward they appear in that order from position on; otherwise
        /// each is inserted at the same index, so they end up reversed ahead of the entry that was
        /// at position.
        /// </summary>
        public void InsertProjections(Geometry baseLs, Geometry offsets, int position, bool forward)
        {
            // A plain 2D LineString is lifted to 3D before projecting; any other type that is not
            // LineStringZ is rejected.
            if (!(baseLs is LineStringZ) && baseLs is LineString lls)
                baseLs = lls.Project3D();
            else if (!(baseLs is LineStringZ))
                throw new SpatialVUException("First parameter to AddProjections must be a LineString or LineStringZ");

            if (!(offsets is IVertexEnumerable2D offsetsEnum))
                throw new SpatialVUException("Second parameter to AddProjections must be a 2D");

            var x = 0.0;
            var y = 0.0;

            foreach (var pt in offsetsEnum.Vertices2D)
            {
                x += pt.X;
                y += pt.Y;
                _Objects.Insert(position, baseLs.ProjectOut(x, y));
                if (forward)
                    position++;
            }

            MakeDirty();
        }


        public override Geometry ToSurface()
        {
            if (_BoundsDirty || _Surface == null)
                _Surface = BuildSurface();
            return _Surface;
        }


        /// <summary>
        /// Each non-null ring's vertices are registered with the TIN, then facets join ring i to
        /// ring i+1. A null ring is skipped, which makes its neighbours adjacent, and fewer than
        /// two rings give a TIN with no facets.
        /// </summary>
        private TinZ BuildSurface()
        {
            var tin = new TinZ();
            // The vertex store gets the bounds of the whole ring set before any vertex is added.
            tin.Vertices.Bounds = Bounds();
            var rings = new List<IList<TinZ.Vertex>>();
            foreach (LineStringZ ls in _Objects)
                if (ls != null)
                {
                    var row = new List<TinZ.Vertex>();
                    foreach (var vertex in ls.Vertices)
                        row.Add(tin.AddVertex(vertex));
                    rings.Add(row);
                }

            for (var i = 0; i < rings.Count - 1; i++)
                tin.AddFacetsBetween(rings[i], rings[i + 1]);
            return MakeSame(tin) as TinZ;
        }


        public override double Area()
        {
            var areaSum = 0.0;
            // A pair contributes only when both entries are LineStringZ, so a null entry drops
            // both of its bands instead of bridging its neighbours as BuildSurface does.
            for (var i = 0; i < _Objects.Count - 1; i++)
                if (_Objects[i] is LineStringZ ls1 && _Objects[i + 1] is LineStringZ ls2)
                    areaSum += GeometryOps.AreaBetween(ls1.VertexList, ls2.VertexList);
            return areaSum;
        }

        public override Geometry Centroid()
        {
            return ToSurface().Centroid();
        }

        public override Geometry PointOnSurface()
        {
            return ToSurface().PointOnSurface();
        }

        public override GeometryTypeCode GeometryCode => GeometryTypeCode.RINGSURFACE;

        public static RingSurface Parse(string s)
        {
            var sp = new StringParser(s);
            var mpz = new RingSurface();
            mpz.FromString(sp);
            return mpz;
        }

        /// <summary>
        /// Each access builds a new empty instance.
        /// </summary>
        public static new RingSurface Null => new RingSurface();

        public override Geometry Clone()
        {
            return MakeSame(new RingSurface(_Objects.ConvertAll(l => l as LineStringZ).ToArray()));
        }

    }
}

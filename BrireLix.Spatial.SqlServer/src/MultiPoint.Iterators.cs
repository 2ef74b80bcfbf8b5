/*
 * Exposes the stored points as vertices and builds one cell per point from a triangulation of
 * them. The vertex iterators walk the points in stored order, either as flat 2D positions or as
 * one single-vertex 3D sequence per point. VoronoiPolygons triangulates the points. For each
 * vertex it intersects polygons built from that vertex and each neighbour, then optionally clips
 * the result to a boundary polygon.
 */
using System;
using System.Data.SqlTypes;
using System.Collections.Generic;
using BrireLix.Algorithms;
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Represents a collection of SQL Points that have no particular topological order
    /// </summary>
    public sealed partial class MultiPoint : GeometryCollection, IVertexEnumerable2D, IVertexSnapable, IVertexEnumerable
    {
        /// <summary>
        /// Each inner sequence holds one point's underlying 3D position. The local iterator
        /// captures that iteration's loop variable, so deferred enumeration still sees the right
        /// point.
        /// </summary>
        public IEnumerable<IEnumerable<SPoint3D>> GetVertices3D()
        {
            foreach (Point pnt in _Objects)
            {
                IEnumerable<SPoint3D> EnumerateVertex()
                {
                    yield return pnt.UnderlyingPoint;
                }

                yield return EnumerateVertex();
            }
        }

        public IEnumerable<SPoint2D> GetVertices2D()
        {
            foreach (Point pnt in _Objects)
                yield return pnt._Point;
        }

        /// <summary>
        /// Builds one cell per point from the triangulation of the points, optionally clipped to a boundary polygon
        /// </summary>
        public IEnumerable<Geometry> VoronoiPolygons(Geometry boundary, double boundaryExtent, double interiorExtent)
        {
            // Fewer than three points yield no cells at all, not even empty ones.
            if (_Objects.Count < 3)
                yield break;

            Polygon clipPolygon = boundary.BaseObject() as Polygon;
            TinZ tin = TinZ.BuildFromPoints(this.Project3D(), new SPoint3D(0d, 0d, -1d));

            // A zero extent selects a default of a tenth of the triangulation's bounds size; for
            // example, a bounds size of 500 gives 50.
            double boundarySize = boundaryExtent != 0d ? boundaryExtent : tin.Bounds().Size() / 10d;
            double interiorSize = interiorExtent != 0d ? interiorExtent : tin.Bounds().Size() / 10d;
            // With a clip polygon, its bounds size replaces the boundary extent, even one the
            // caller passed.
            if (clipPolygon != null)
                boundarySize = clipPolygon.Bounds().Size();

            foreach (TinZ.Vertex vertex in tin.Vertices)
            {
                // Vertices with a boundary edge use the boundary size and may add a second polygon
                // per edge. That polygon points toward the far end of the facet's opposite edge
                // when that edge has no twin or its twin has no facet.
                if (vertex.BoundaryEdge != null)
                {
                    Geometry cell = null;
                    int count = 0;
                    foreach (TinZ.Edge edge in vertex.Edges)
                    {
                        TinZ.Vertex other = edge.Vertex2;
                        Polygon halfPlane = CreateSegmentPolygon(vertex.Position.Project(), other.Position.Project(), boundarySize);
                        if (cell == null)
                            cell = halfPlane;
                        else
                            cell = cell.Intersection(halfPlane);
                        count++;

                        TinZ.Facet facet = edge.Facet;
                        if (facet != null)
                        {
                            TinZ.Edge opposite = facet.OppositeEdge(other);
                            if (opposite.Other == null || opposite.Other.Facet == null)
                            {
                                other = opposite.Vertex1 == vertex ? opposite.Vertex2 : opposite.Vertex1;
                                halfPlane = CreateSegmentPolygon(vertex.Position.Project(), other.Position.Project(), boundarySize);
                                if (cell == null)
                                    cell = halfPlane;
                                else
                                    cell = cell.Intersection(halfPlane);
                                count++;
                            }
                        }
                    }

                    // A cell built from one polygon or none is skipped, so no entry is yielded for
                    // this vertex and the output no longer pairs one-to-one with the vertices.
                    if (count <= 1)
                        continue;

                    // The exterior ring is closed in place before the cell is clipped or returned.
                    if (clipPolygon != null && cell != null && !cell.IsNull)
                    {
                        (cell.ExteriorRing() as LineString).CloseInPlace();
                        yield return cell.Intersection(clipPolygon);
                    }
                    else if (cell != null && !cell.IsNull)
                    {
                        (cell.ExteriorRing() as LineString).CloseInPlace();
                        yield return cell;
                    }
                    else
                    {
                        // When no cell remains, a polygon is yielded whose only ring holds just
                        // the vertex's projected point.
                        yield return new Polygon(new LineString[] { new LineString(new SPoint2D[] { vertex.Position.Project() }) });
                    }
                }
                else if (vertex.Edges.Count == 0)
                {
                    // A vertex with no edges yields an empty polygon.
                    yield return new Polygon();
                }
                else
                {
                    // Interior vertices intersect one polygon per edge using the interior size,
                    // with no count check, so a single edge still gives a cell.
                    Geometry cell = null;
                    foreach (TinZ.Edge edge in vertex.Edges)
                    {
                        TinZ.Vertex other = edge.Vertex2;
                        if (cell == null)
                            cell = CreateSegmentPolygon(vertex.Position.Project(), other.Position.Project(), interiorSize);
                        else
                            cell = cell.Intersection(CreateSegmentPolygon(vertex.Position.Project(), other.Position.Project(), interiorSize));
                    }

                    if (cell != null && !cell.IsNull && clipPolygon != null)
                    {
                        (cell.ExteriorRing() as LineString).CloseInPlace();
                        yield return clipPolygon.Intersection(cell);
                    }
                    else if (cell != null && !cell.IsNull)
                    {
                        (cell.ExteriorRing() as LineString).CloseInPlace();
                        yield return cell;
                    }
                    else
                    {
                        yield return new Polygon(new LineString[] { new LineString(new SPoint2D[] { vertex.Position.Project() }) });
                    }
                }
            }
        }
    }
}

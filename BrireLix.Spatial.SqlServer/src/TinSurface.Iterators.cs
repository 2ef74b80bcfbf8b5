/*
 * Lazy iterators over the triangulated surface's topology: edges meeting an edge at its end
 * vertices, edges of the one or two facets beside an edge, closed facet outlines, vertex
 * positions, and a walk along the outer boundary. Each is a yield-based iterator, so it reads the
 * vertex, edge and facet links only as the caller advances it. Edges link to their two vertices,
 * an owning facet and an opposite edge, and vertices link to their edges and a boundary edge;
 * these links are the only state the iterators use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.IO;
using Microsoft.SqlServer.Server;
using System.ComponentModel;
using Ionic.Zip;

namespace BrireLix.Spatial.SqlServer
   {
   #region TinZ
   /// <summary>
   /// A TIN
   /// </summary>
   public unsafe partial class TinZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
      {
      #region Edge
      /// <summary>
      /// Edge
      /// </summary>
      [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
      public sealed partial class Edge
         {
         #region TouchingEdges
         /// <summary>
         /// TouchingEdges
         /// </summary>
         public IEnumerable<Edge> TouchingEdges
            {
            // Edges come first from the first vertex, then from the second. Only the first
            // vertex's list is checked against this edge, and an edge is yielded once for each
            // list it appears in.
            get
               {
               foreach (Edge e in firstVertex.Edges)
                  {
                  if (e == this)
                     continue;
                  yield return e;
                  }
               foreach (Edge e in secondVertex.Edges)
                  yield return e;
               yield break;
               }
            }
         #endregion
         #region NeighbourFacetEdges
         /// <summary>
         /// NeighbourFacetEdges
         /// </summary>
         public IEnumerable<Edge> NeighbourFacetEdges
            {
            // Yields up to two edges from the owning facet and up to two from the facet beyond the
            // opposite edge. It yields nothing when both links are null. Edges are compared by
            // reference.
            get
               {
               if (owningFacet != null)
                  {
                  Edge e = owningFacet.Edge1;
                  if (e != this)
                     yield return e;
                  Edge e1 = owningFacet.Edge2;
                  if (e1 != this)
                     yield return e1;
                  Edge e2 = owningFacet.Edge3;
                  if (e2 != this)
                     yield return e2;
                  }
               if (otherEdge != null)
                  {
                  Facet otherFacet = otherEdge.owningFacet;
                  if (otherFacet != null)
                     {
                     // Edges here are compared with otherEdge rather than this, so the opposite
                     // edge itself is left out of that facet's edges.
                     Edge e3 = otherFacet.Edge1;
                     if (e3 != otherEdge)
                        yield return e3;
                     Edge e4 = otherFacet.Edge2;
                     if (e4 != otherEdge)
                        yield return e4;
                     Edge e5 = otherFacet.Edge3;
                     if (e5 != otherEdge)
                        yield return e5;
                     }
                  }
               yield break;
               }
            }
         #endregion
         }
      #endregion
      #region FacetRings
      /// <summary>
      /// The closed outline of every facet.
      /// </summary>
      public IEnumerable<IEnumerable<SPoint3D>> FacetRings()
         {
         foreach (Facet facet in Facets)
            yield return FacetCorners(facet);
         }

      /// <summary>
      /// Repeats the first corner to close the ring, so corners A, B, C yield A, B, C, A.
      /// </summary>
      private static IEnumerable<SPoint3D> FacetCorners(Facet facet)
         {
         yield return facet.Vertex1.Position;
         yield return facet.Vertex2.Position;
         yield return facet.Vertex3.Position;
         yield return facet.Vertex1.Position;
         }
      #endregion
      #region VertexPositions
      /// <summary>
      /// The positions of all vertices.
      /// </summary>
      public IEnumerable<SPoint3D> VertexPositions()
         {
         // Positions are yielded in the order of the vertex list.
         foreach (Vertex vertex in _Vertices)
            yield return vertex.Position;
         }
      #endregion
      #region RotationEnumerator
      /// <summary>
      /// The boundary vertices from one vertex up to another.
      /// </summary>
      public IEnumerable<Vertex> RotationEnumerator(Vertex from, Vertex to)
        {
        // Yields nothing unless both vertices have a boundary edge.
        var boundary = from.BoundaryEdge;
        if ((boundary == null) || (to.BoundaryEdge == null))
          yield break;

        // from is always yielded first, but to never is. For a boundary A→B→C→D→A, going from A to
        // D yields A, B, C.
        yield return from;

        // Also stops on returning to from, so if to is never reached the ring is yielded once.
        while ((boundary.Vertex2 != to) && (boundary.Vertex2 != from))
          {
          yield return boundary.Vertex2;
          boundary = boundary.Vertex2.BoundaryEdge;
          // Ends the walk early at a vertex that has no boundary edge.
          if (boundary == null)
            yield break;
          }
        }
      #endregion
      }
   #endregion
   }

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
   #region TinSurface
   /// <summary>
   /// A TIN
   /// </summary>
   [Serializable]
   public unsafe partial class TinSurface : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
      {
      #region EdgeFacetMap
      /// <summary>
      /// Facet information keyed by edge.
      /// </summary>
      private sealed class EdgeFacetMap : Dictionary<Edge, EdgeFacetInfo>
         {
         #region TouchingFacets
         /// <summary>
         /// Facet information of the edges touching the source edge.
         /// </summary>
         public IEnumerable<EdgeFacetInfo> TouchingFacets(EdgeFacetInfo info)
            {
            // The map may hold an edge under either direction, so each touching edge is looked up
            // as itself first and then through its Other. Each touching edge yields at most one
            // entry, and it yields nothing if neither direction is present.
            foreach (Edge e in info.SourceEdge.TouchingEdges)
               {
               EdgeFacetInfo found;
               if (TryGetValue(e, out found))
                  {
                  yield return found;
                  continue;
                  }
               Edge other = e.Other;
               if ((other != null) && TryGetValue(other, out found))
                  yield return found;
               }
            }
         #endregion
         #region NeighbourFacets
         /// <summary>
         /// Facet information of the edges of the neighbouring facets.
         /// </summary>
         public IEnumerable<EdgeFacetInfo> NeighbourFacets(EdgeFacetInfo info)
            {
            // This uses the same two-way lookup as TouchingFacets, applied to the edges of the
            // facets on both sides.
            foreach (Edge e in info.SourceEdge.NeighbourFacetEdges)
               {
               EdgeFacetInfo found;
               if (TryGetValue(e, out found))
                  {
                  yield return found;
                  continue;
                  }
               Edge other = e.Other;
               if ((other != null) && TryGetValue(other, out found))
                  yield return found;
               }
            }
         #endregion
         }
      #endregion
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
            get
               {
               // This edge is excluded only from the first vertex's edges. Every edge of the
               // second vertex is yielded as it stands.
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
            get
               {
               // This yields up to two edges from this edge's own facet and up to two from the
               // facet of its other half. A side with no facet contributes nothing.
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
      /// The first corner is repeated to close the ring, so every facet gives four points.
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
        // Nothing is yielded unless both ends lie on the boundary.
        var boundary = from.BoundaryEdge;
        if ((boundary == null) || (to.BoundaryEdge == null))
          yield break;

        yield return from;

        // The walk follows boundary edges from vertex to vertex. It stops before yielding to, when
        // it comes back round to from, or when it reaches a vertex with no boundary edge.
        while ((boundary.Vertex2 != to) && (boundary.Vertex2 != from))
          {
          yield return boundary.Vertex2;
          boundary = boundary.Vertex2.BoundaryEdge;
          if (boundary == null)
            yield break;
          }
        }
      #endregion
      }
   #endregion
   #region VDraw
   public unsafe partial class VDraw
      {
      #region Methods
      /// <summary>
      /// Loads every entry of a zip archive into a table named after the entry.
      /// </summary>
      public IEnumerable<DataTable> ReadTables(string zipFileName)
         {
         // The archive is opened only when enumeration starts, and each table is built as it is
         // requested.
         ZipFile zip = new ZipFile(zipFileName);
         foreach (ZipEntry entry in zip.Entries)
            {
            DataTable table = LoadIntoDataTable(entry.OpenReader());
            table.TableName = entry.FileName;
            yield return table;
            }
         }

      /// <summary>
      /// Loads every entry of a zip archive as a document.
      /// </summary>
      public static IEnumerable<FastXml.Document> ReadDocuments(string zipFileName)
         {
         // The documents are loaded lazily, one entry per step of the enumeration.
         ZipFile zip = new ZipFile(zipFileName);
         foreach (ZipEntry entry in zip.Entries)
            {
            FastXml.Document document = new FastXml.Document();
            document.FileName = entry.FileName;
            document.Load(entry.OpenReader());
            yield return document;
            }
         }

      /// <summary>
      /// The geometries of a drawing, tagged with their level names.
      /// </summary>
      public IEnumerable<Geometry> ReadGeometries(FastXml.Document document)
         {
         Dictionary<string, string> levelnumbers = new Dictionary<string, string>(new CaseInsensitiveStringComparer());
         FastXml.NodeNavigator attNumber = new FastXml.NodeNavigator("P@F=\"Name\"?@V");
         FastXml.NodeNavigator numberNav = new FastXml.NodeNavigator("P@F=\"Handle\"?@V");
         FastXml.NodeNavigator entNav = new FastXml.NodeNavigator(".?@T");
         FastXml.NodeNavigator layerNav = new FastXml.NodeNavigator("H@F=\"Layer\"?@V");
         FastXml.NodeNavigator item = new FastXml.NodeNavigator("O@F=\"VertexList\"/P@T=\"Vertex\"?@V");
         FastXml.NodeNavigator itemg = new FastXml.NodeNavigator("O@F=\"VertexList\"/P@T=\"gPoint\"?@V");
         FastXml.NodeNavigator idx = new FastXml.NodeNavigator("O@F=\"FaceList\"/P@F=\"_Item\"?@V");
         FastXml.NodeNavigator streamed = new FastXml.NodeNavigator("O@F=\"VertexList\"/P@F=\"streamed\"?@V");

         foreach (FastXml.Document.MatchResult result in SearchNodes(document))
            {
            FastXml.Node node = result.BottomNode;
            currentNode = node;
            // Level records only fill the table that maps handles to names. They yield no
            // geometry.
            if (object.ReferenceEquals(result.Match, levelMatch))
               {
               levelnumbers[numberNav.Value(node, null)] = attNumber.Value(node, null);
               continue;
               }
            // Entities inside block definitions or dimension styles are skipped.
            if ((node.LookupAncestor("O", "F", "Blocks") != null) || (node.LookupAncestor("O", "F", "DimStyles") != null))
               continue;

            Geometry g = null;
            string vdWhat = entNav.Value(node, null);
            string layer = layerNav.Value(node, null);
            // Dictionary lookups throw on a null key, so an entity with no layer is looked up as
            // an empty string.
            if (layer == null)
               layer = "";
            string levelName;
            // An unknown layer leaves levelName null, and the geometry's Tag is then null.
            levelnumbers.TryGetValue(layer, out levelName);

            switch (vdWhat)
               {
               case "VDPOLYFACE_SYBEVAN":
               case "dwPolyface":
                  {
                  TinSurface tinz = new TinSurface();
                  List<SPoint3D> verts = new List<SPoint3D>();
                  SPoint3D v;
                  BoundingBox box = new BoundingBox() { Empty = true };
                  foreach (string coords in itemg.Values(node))
                     {
                     // Commas become spaces so that Parse sees whitespace-separated coordinates.
                     v = SPoint3D.Parse(coords.Replace(',', ' '));
                     verts.Add(v);
                     box.UnionWithSPoint3D(v);
                     }
                  // The bounds come from the complete point list and are set before any vertex is
                  // added.
                  tinz.Vertices.Bounds = box;
                  foreach (SPoint3D vv in verts)
                     {
                     tinz.Vertices.AddNoCheck(vv);
                     }

                  int nverts = 0;
                  // Face indices arrive in groups of five. Only the first three values of each
                  // group form a facet.
                  int[] iv = new int[5];
                  foreach (string indexTxt in idx.Values(node))
                     {
                     int index = 0;
                     // A value that fails to parse counts as 0.
                     int.TryParse(indexTxt, out index);
                     // The stored indices are one-based. For example, 1 becomes vertex 0, and a 0
                     // or an unparsable value becomes -1.
                     iv[nverts] = index - 1;
                     nverts++;
                     if (nverts == 5)
                        {
                        // A group with any negative index among its first three is dropped, and
                        // counting restarts for the next group.
                        if ((iv[0] >= 0) && (iv[1] >= 0) && (iv[2] >= 0))
                           tinz.TryAddFacet(iv[0],iv[1],iv[2]);
                        nverts = 0;
                        }
                     }
                  g = tinz;
                  }
                  break;
               // Inserts and texts still yield a plain Geometry, so they carry their level name
               // like every other entity.
               case "vdInsert":
               case "vdText":
                  g = new Geometry();
                  break;
               case "vdPolyline":
               case "dwPolyline":
               case "VDPOLYLINE_SYBEVAN":
                  {
                  LineStringZ vl = new LineStringZ();
                  foreach (string coords in item.Values(node))
                     vl.Add(SPoint3D.Parse(coords.Replace(',', ' ')));
                  foreach (string stream in streamed.Values(node))
                     {
                     // Each streamed record takes 32 bytes: two Int32 values followed by six
                     // Single values.
                     MemoryStream ms = new MemoryStream(Convert.FromBase64String(stream));
                     BinaryReader br = new BinaryReader(ms);

                     int remaining = -1;
                     // Reading stops once the declared count runs out or the position passes
                     // Length - 32.
                     while((ms.Position < ms.Length - 32) && (remaining != 0))
                        {
                        // Only the first record's leading integer is read as the record count. In
                        // later records that integer is read and discarded.
                        if (remaining == -1)
                           remaining= br.ReadInt32();
                         else
                           br.ReadInt32();
                        br.ReadInt32();
                        // Only the singles at offsets 8, 16 and 24 of a record become x, y and z.
                        // The singles between them are skipped.
                        float x = br.ReadSingle();
                        br.ReadSingle();
                        float y = br.ReadSingle();
                        br.ReadSingle();
                        float z = br.ReadSingle();
                        br.ReadSingle();
                        vl.Add(new SPoint3D(x, y, z));
                        remaining--;
                        }
                     }
                  g = vl;
                  break;
                  }
               // Every unrecognised entity also yields a plain Geometry, so each matched node
               // produces exactly one result.
               default:
                  g = new Geometry();
                  break;
               }

            g.Tag = levelName;
            yield return g;
            }
         }
      #endregion
      }
   #endregion
   }

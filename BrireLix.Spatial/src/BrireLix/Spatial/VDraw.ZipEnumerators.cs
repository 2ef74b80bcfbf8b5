/*
 * Reads a zip archive of VDraw data lazily in one of three ways: each entry as a loaded Document,
 * each entry as a DataTable named after the entry, or the archive's matched nodes as Geometry
 * objects. Each enumerator keeps the ZipFile open until enumeration finishes or the enumerator is
 * disposed, so a caller that stops early should dispose it. EnumerateGeometry walks the nodes from
 * SearchNodes in order. It records layer handle-to-name pairs first, then turns polyline and
 * polyface nodes into line strings and TINs tagged with their layer name. While it runs,
 * BottomNode exposes the node currently being processed.
 */
using Ionic.Zip;
using BrireLix.Spatial.FastXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.XPath;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Utility functions for loading VDraw jobs.
    /// </summary>
    public partial class VDraw
    {
        /// <summary>
        /// Enumerates the <see cref="Document"/> resources contained within an archive.
        /// </summary>
        /// <param name="archivePath"></param>
        /// <returns></returns>
        public IEnumerable<Document> EnumerateZipAsXml(string archivePath)
        {
            // Entries are opened one at a time, only as the caller advances the sequence.
            using (var zip = new ZipFile(archivePath))
            foreach (var entry in zip.Entries)
            {
                var o = new Document();
                o.FileName = entry.FileName;
                // The entry stream is closed before the document is yielded, so at most one entry
                // stream is open at any time.
                using (var reader = entry.OpenReader())
                    o.Load(reader);
                yield return o;
            }
        }

        /// <summary>
        /// Enumerates the data tables contained in a archive.
        /// </summary>
        /// <param name="archivePath"></param>
        /// <returns></returns>
        public IEnumerable<DataTable> EnumerateZipAsTables(string archivePath)
        {
            using (var zip = new ZipFile(archivePath))
            foreach (var entry in zip.Entries)
            {
                DataTable n;
                using (var reader = entry.OpenReader())
                    n = LoadIntoDataTable(reader);
                // The name is set after loading, so it replaces any name LoadIntoDataTable gave
                // the table.
                n.TableName = entry.FileName;
                yield return n;
            }
        }
        /// <summary>
        /// Holds the last node taken from SearchNodes by EnumerateGeometry on this instance, and
        /// stays null until that enumeration has begun.
        /// </summary>
        Node _node;

        /// <summary>
        /// The bottom node for a series of matches.
        /// </summary>
        public Node BottomNode
        {
            get { return _node; }
        }

        /// <summary>
        /// Loads an archive and converts it into a series of vector objects.
        /// </summary>
        /// <param name="archivePath"></param>
        /// <returns></returns>
        public IEnumerable<Geometry> EnumerateGeometry(string archivePath)
        {
            var headerMap = new Dictionary<String, String>(new Comparer());
            var levelMatch = new NodeNavigator("P@F=\"Name\"?@V");
            var handleMatch = new NodeNavigator("P@F=\"Handle\"?@V");
            var idMatch = new NodeNavigator(".?@T");
            var layerMatch = new NodeNavigator("H@F=\"Layer\"?@V");
            var vertexMatch = new NodeNavigator("O@F=\"VertexList\"/P@T=\"Vertex\"?@V");
            var vertexMatch2 = new NodeNavigator("O@F=\"VertexList\"/P@T=\"gPoint\"?@V");
            var faceMatch = new NodeNavigator("O@F=\"FaceList\"/P@F=\"_Item\"?@V");

            foreach (var m in SearchNodes(archivePath))
            {
                var n = m.BottomNode;
                // This is set before any filtering, so BottomNode also reports nodes that are
                // skipped.
                _node = n;
                // This is a reference comparison against the static VDraw.levelMatch, not the
                // local of the same name. Such nodes only store a handle-to-layer-name entry and
                // yield no geometry, and a repeated handle replaces the earlier name.
                if ((object)m.Match == (object)VDraw.levelMatch)
                {
                    headerMap[handleMatch.Value(n)] = levelMatch.Value(n);
                    continue;
                }

                if (n.LookupAncestor("O", "F", "Blocks") != null || n.LookupAncestor("O", "F", "DimStyles") != null)
                {
                    continue;
                }

                Geometry shape = null;
                var nodeId = idMatch.Value(n);
                var handleId = layerMatch.Value(n);
                // A missing layer handle becomes an empty string because Dictionary keys cannot be
                // null. An unknown handle leaves layerName null, so layer entries must come before
                // the shapes that refer to them.
                if (handleId == null)
                    handleId = "";
                string layerName;
                headerMap.TryGetValue(handleId, out layerName);

                switch (nodeId)
                {
                    case "VDPOLYLINE_GIJIMA":
                    case "dwPolyline":
                    case "vdPolyline":
                        var line = new LineStringZ();
                        foreach (var value in vertexMatch.Values(n))
                        {
                            // Commas become spaces before parsing, so "1,2,3" is parsed as "1 2
                            // 3".
                            var vertextext = value
                                .Replace(',', ' ');
                            line.Add(SPoint3D.Parse(vertextext));
                        }
                        shape = line;
                        break;

                    case "VDPOLYFACE_GIJIMA":
                    case "dwPolyface":
                        var tin = new TinZ();
                        var vertices = new List<SPoint3D>();
                        // The bounds start empty and grow over every vertex. They are assigned to
                        // the vertex collection before any vertex is added to it.
                        var bounds = new BoundingBox()
                        {
                            Empty = true
                        };
                        foreach (var value in vertexMatch2.Values(n))
                        {
                            var vertextext = SPoint3D.Parse(value
                                .Replace(',', ' '));
                            vertices.Add(vertextext);
                            bounds.UnionWithSPoint3D(vertextext);
                        }
                        tin.Vertices.Bounds = bounds;
                        foreach (var vertex in vertices)
                        {
                            tin.Vertices.AddNoCheck(vertex);
                        }
                        // Face values are read in groups of five, and only the first three are
                        // used, converted from 1-based to 0-based indices. For example,
                        // "3","7","9","0","0" adds the facet 2, 6, 8. A value that fails to parse
                        // becomes 0 and then -1, which drops that face. A trailing group of fewer
                        // than five values is ignored.
                        var facetVertex = 0;
                        var facetVectors = new int[5];
                        foreach (var value in faceMatch.Values(n))
                        {
                            var v = 0;
                            int.TryParse(value, out v);
                            facetVectors[facetVertex] = (v - 1);
                            facetVertex++;
                            if (facetVertex == 5)
                            {
                                if (facetVectors[0] >= 0 && facetVectors[1] >= 0 && facetVectors[2] >= 0)
                                {
                                    tin.TryAddFacet(facetVectors[0], facetVectors[1], facetVectors[2]);
                                }
                                facetVertex = 0;
                            }
                        }
                        shape = tin;
                        break;
                    case "vdText":
                        shape = new Geometry();
                        break;
                    case "vdInsert":
                        shape = new Geometry();
                        break;
                    // Text, inserts and every other type become an empty Geometry, so each node
                    // that is not skipped still yields a shape that carries its layer tag.
                    default:
                        shape = new Geometry();
                        break;
                }

                shape.Tag = layerName;
                yield return shape;
            }
        }
    }
}

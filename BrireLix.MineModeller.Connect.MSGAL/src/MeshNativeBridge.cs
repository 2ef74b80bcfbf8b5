/*
 * Reads a MicroStation mesh element through native calls and rebuilds it as a TinZ surface.
 * BuildTin copies the mesh vertices into a temporary native point buffer, measures their extent,
 * and adds them to the TIN while recording which TIN vertex index each native position became. It
 * then reads the face indices into a native integer buffer and turns them into facets. Each native
 * buffer is grabbed, read and dropped within the method, so nothing native is held after it
 * returns. The count the native index call leaves in its by-ref argument decides whether faces are
 * read as fixed triangles or as variable-length runs separated by terminators.
 */
using BrireLix.Spatial;
using Bentley.Interop.MicroStationDGN;

internal static class MeshNativeBridge
{
    [System.Runtime.InteropServices.DllImport("stdmdlbltin.dll")] private static extern int mdlElmdscr_add(long buffer);
    [System.Runtime.InteropServices.DllImport("stdmdlbltin.dll")] private static extern void mdlElmdscr_display(int elemDscr, int display, int mode);
    [System.Runtime.InteropServices.DllImport("stdmdlbltin.dll")] private static extern void mdlElmdscr_freeAll(ref int headerPP);
    /// <summary>
    /// Returns a new TinZ holding the mesh's vertices and faces. In the variable-length case, a
    /// face the TIN rejects is skipped rather than failing the whole mesh.
    /// </summary>
    public static TinZ BuildTin(Element element)
    {
        TinZ result = new TinZ();
        // This native point buffer is dropped only after every vertex has been copied out of it,
        // so it must not be read after that drop.
        long verticesBuffer = jmdlEmbeddedDPoint3dArray_grab();
        int numPts = 0;
        mdlMesh_getVertices(element.MdlElementDescrP(false), verticesBuffer, ref numPts, 1);
        int numVertices = jmdlEmbeddedDPoint3dArray_getCount(verticesBuffer);
        // Maps each native vertex position to the index of its TIN vertex, so face indices can be
        // translated even when two positions share one TIN vertex.
        var resultVertices = new int[numVertices];

        Point3d pt = new Point3d();

        // The first pass only measures the extent. The bounds are assigned to the vertex
        // collection before the second pass adds any vertex.
        var bounds = default(BoundingBox);
        bounds.Empty = true;
        for (int ipt = 0; ipt < numVertices; ipt++)
        {
            jmdlEmbeddedDPoint3dArray_getDPoint3d(verticesBuffer, out pt, ipt);
            bounds.UnionWithSPoint3D(new SPoint3D(pt.X, pt.Y, pt.Z));
        }

        result.Vertices.Bounds = bounds;

        for (int ipt = 0; ipt < numVertices; ipt++)
        {
            jmdlEmbeddedDPoint3dArray_getDPoint3d(verticesBuffer, out pt, ipt);
            var v = result.Vertices.Add(new SPoint3D(pt.X, pt.Y, pt.Z));
            // A vertex without a Tag is new and is tagged with the index it was added at. A vertex
            // that comes back with a Tag already set keeps that earlier index, so two native
            // positions can map to the same TIN vertex.
            if (v.Tag == null)
                v.Tag = result.VertexCount - 1;
            resultVertices[ipt] = (int)v.Tag;
        }
        jmdlEmbeddedDPoint3dArray_drop(verticesBuffer);

        long normalsBuffer = jmdlEmbeddedIntArray_grab();
        int faceIndexPtrs = 0, normalIndexPtrs = 0;
        // Passed in as 3 to ask for triangles. The native call may change it, and the value it
        // leaves selects which branch below reads the indices.
        int numReqFacetInds = 3;
        mdlMesh_getIndices(element.MdlElementDescrP(false), normalsBuffer, 1, ref numReqFacetInds, ref faceIndexPtrs, ref normalIndexPtrs);
        int NumberIndices = jmdlEmbeddedIntArray_getCount(normalsBuffer);

        int[] indices = new int[NumberIndices];

        for (int i = 0; i < NumberIndices; i++)
        {
            jmdlEmbeddedIntArray_getInt(normalsBuffer, out indices[i], i);
            // Native indices are one-based, so subtracting one makes them zero-based and turns a
            // zero terminator into -1. For example, native 1,2,3,0 becomes 0,1,2,-1.
            indices[i] -= 1;
        }

        jmdlEmbeddedIntArray_drop(normalsBuffer);

        if (numReqFacetInds == 3)
        {
            if (NumberIndices > 0)
            {
                // Indices are read in consecutive triples, and each triple is translated through
                // resultVertices into one triangle.
                for (int i = 0; i < NumberIndices; i += 3)
                {
                    result.AddFacet(resultVertices[indices[i]], resultVertices[indices[i + 1]], resultVertices[indices[i + 2]]);
                }
            }
            else
            {
                // With no index list, consecutive vertex triples form the triangles in order,
                // added with TryAddFacet.
                for (int i = 0; i < resultVertices.Length; i += 3)
                {
                    result.TryAddFacet(resultVertices[i], resultVertices[i + 1], resultVertices[i + 2]);
                }
            }
        }
        else if (numReqFacetInds == 1)
        {
            // Each pass measures the run up to the next -1 or the end of the list, then steps past
            // it. For shifted indices 0,1,2,-1,2,3,0,-1, the first face is positions 0 to 2 and
            // the next starts at 4.
            int startOfFacet = 0;
            int facetLength = 0;
            while (startOfFacet < NumberIndices)
            {
                for (facetLength = 0;; facetLength++)
                {
                    if (startOfFacet + facetLength >= NumberIndices)
                        break;
                    // negative facet indexes end the current facet and
                    // start a new one.
                    if (indices[startOfFacet + facetLength] == -1)
                        break;
                }
                int next = startOfFacet + facetLength + 1;
                // A face that repeats its first vertex at the end is shortened by one, so 0,1,2,0
                // gives the three-vertex face 0,1,2. The check runs on native positions, before
                // remapping.
                if (facetLength > 0 && indices[startOfFacet + facetLength - 1] == indices[startOfFacet + 0])
                    facetLength--;
                // Any exception while remapping or adding this face drops only this face, and the
                // loop goes on with the next one.
                try
                {
                    
                    // Face indices are overwritten in place with TIN vertex indices before the run
                    // is handed to AddStrip.
                    for (int i = 0; i < facetLength; i++)
                    {
                        indices[startOfFacet + i] = resultVertices[indices[startOfFacet + i]];
                    }

                    result.AddStrip(indices, startOfFacet, facetLength);
                        
                }
                catch
                {
                }
            
            
                // Moves past the whole face, before any trimming, and the terminator after it.
                startOfFacet = next;
            }
              
        }

        return result;
    }

    #region MdlMesh
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_getVertices(long mesh, long vertices, ref int numVertices, int runOption);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_getNormals(int mesh, int normals, int flag);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern void mdlMesh_dropColors(ref int rgb, ref int transparency, ref int rgbTable, ref int transparenctTable);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_edgeCoordinates(int mesh, int edges, int reqType, int reqOrientation, int edgeMask);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_searchAndGrabColors(long mesh, ref int reqNumColors, ref int reqNumTransparency, ref int reqNumRGBTable, ref int reqNumTransTable, ref int reqColorLevel, int flag);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_getIndices(long mesh, long face, int runOption, ref int requiredNumPolyTerm, ref int reqFaceIndexPtrs, ref int reqNormalIndexPtrs);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_getIntColors(long colorIndices, int USE_COLOR_TABLE);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_getTableColors(long colorList, int i);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_filterMultiplyDrawnEdges(long meshPtr, int filterType, int flags);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern unsafe int mdlMesh_newPolyface(ref long dest, int addConnects,
                                                                                                 int* indices, int numVerts, int numFaces, Point3d* verts, int copyVerts);
    [System.Runtime.InteropServices.DllImport("stdbspline.dll")] private static extern int mdlMesh_newVariablePolyface(ref int dest, int addFlags,
                                                                                                 ref int pointIndices, int numPoints, ref Point3d pointArray, int nPerFace);
    #endregion


    #region EmbeddedDPoint3dArray
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern int jmdlEmbeddedDPoint3dArray_getDPoint3d(long buffer, out Point3d point, int i);
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern int jmdlEmbeddedDPoint3dArray_getCount(long buffer);
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern long jmdlEmbeddedDPoint3dArray_grab();
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern int jmdlEmbeddedDPoint3dArray_drop(long buffer);
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern int jmdlEmbeddedDPoint3dArray_insertDPoint3dArray(int buffer, ref Point3d point, int i, int numVertices);
    #endregion
    #region EmbeddedIntArray
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern int jmdlEmbeddedIntArray_getInt(long buffer, out int point, int i);
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern int jmdlEmbeddedIntArray_getCount(long buffer);
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern long jmdlEmbeddedIntArray_grab();
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern int jmdlEmbeddedIntArray_drop(long buffer);
    [System.Runtime.InteropServices.DllImport("stdmtg.dll")] private static extern int jmdlEmbeddedIntArray_insertIntArray(int buffer, ref int point, int i, int numIndices);
    #endregion

    [System.Runtime.InteropServices.DllImport("kernel32.dll")] private static extern void RtlMoveMemory(object dest, object src, int size);
}

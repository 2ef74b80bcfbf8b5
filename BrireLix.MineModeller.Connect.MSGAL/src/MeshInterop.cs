using System.Linq;
using Bentley.Interop.MicroStationDGN;
using System.Runtime.InteropServices;

internal static class MeshInterop {
    #region "External declarations"
    // There are 2 categories of polyfaces: fixed and variable.
    // Fixed size polyfaces are allocated in a single block of memory 
    // with a fixed maximum size for face lists, 
    // meaning the number of faces and the number of vertices per face.
    // Variable size polyfaces are allocated using embedded
    // arrays that can be grown as needed.
    //
    // There are four main phases in the lifetime of a polyface:
    //  - building: This is preceded by a call to mdlMesh_new or mdlMesh_newVariable to allocate and
    //      initialize the polyface. At this point calls to mdlMesh_appendVertex, mdlMesh_appendNormal and
    //      mdlMesh_dropFace can be used to add to the polyface.
    //  - filtering: This is usually followed by a call to mdlMesh_filterMakeOutputArrays.
    // At this point you would inquire about information associated
    // with the polyface using, for example, mdlMesh_getVertices
    // or mdlMesh_getNormals.
    //  - output generation: Typically this would be certain inquiry functions used to fetch relevant
    // data from the mesh in preparation for calls to mdlOutput functions. Most likely, this would also
    // be followed by a call to mdlMesh_free to free the polyface.
    //  - discarding: If you need to work with the same polyface data again, you can call mdlMesh_discardOutputArrays to return
    // to the filtering phase.

    /// <summary>
    /// Copies vertex buffer data to a caller's buffer with a contributed transform
    /// </summary>
    /// <param name="pMesh"></param>
    /// <param name="pVertices"></param>
    /// <param name="pPerm">Optional index permutation. Can be 0 if indices in pVertices</param>
    /// <param name="nullTransform"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern int mdlMesh_getVertices(long pMesh, long pVertices, ref int pPerm, int nullTransform);
    
    /// <summary>
    /// Copies normal buffer data to a caller's buffer with backface resolution and a contributed transform
    /// </summary>
    /// <param name="pMesh"></param>
    /// <param name="pNormals"></param>
    /// <param name="resolveBackfaceNormals"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern int mdlMesh_getNormals(int pMesh, int pNormals, int resolveBackfaceNormals);
    
    /// <summary>
    /// Deallocates the point/normal colors array
    /// </summary>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern void mdlMesh_dropColors(ref int pPointColors, ref int pFaceColors, ref int pDisplayTableEntry, ref int pDisplayTable);

    /// <summary>
    /// Retrieves a mesh edge visibility
    /// </summary>
    /// <param name="pMesh"></param>
    /// <param name="index"></param>
    /// <param name="edge"></param>
    /// <param name="pCoordinates"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern int mdlMesh_edgeCoordinates(int pMesh, int index, int edge, int indexOrder, int pCoordinates);
    
    /// <summary>
    /// Copies mesh color data to a caller's buffer by searching for a color
    /// </summary>
    /// <param name="pMesh"></param>
    /// <param name="pPointColorIndices"></param>
    /// <param name="pPointIndices"></param>
    /// <param name="pFaceColorIndices"></param>
    /// <param name="pDisplayTableEntry"></param>
    /// <param name="pDisplayTable"></param>
    /// <param name="colorToSearchFor"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern int mdlMesh_searchAndGrabColors(long pMesh, ref int pPointColorIndices, ref int pPointIndices, ref int pFaceColorIndices, ref int pDisplayTableEntry, ref int pDisplayTable, int colorToSearchFor);
    
    // INPUT:
    //   pMesh 
    //   pIndices
    //   param adjust = 1 => reduce each index by 1.   (Compensate for pth difference in 1 basis vs zero basis)
    
    /// <summary>
    /// Copies index buffer data to a caller's buffer
    /// </summary>
    /// <param name="pMesh"></param>
    /// <param name="pIndices"></param>
    /// <param name="adjust"></param>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern int mdlMesh_getIndices(long pMesh, long pIndices, int adjust, ref int param3, ref int param4, ref int param5);
    
    /// <summary>
    /// Returns a pointer to a caller's buffer containing a copy of the mesh point color indices.
    /// </summary>
    /// <param name="pMesh"></param>
    /// <param name="adjust"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern int mdlMesh_getIntColors(long pMesh, int adjust);
    
    /// <summary>
    /// Returns a pointer to a caller's buffer containing a copy of the mesh colors from the color table
    /// </summary>
    /// <param name="pMesh"></param>
    /// <param name="adjust"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern int mdlMesh_getTableColors(long pMesh, int adjust);
    
    /// <summary>
    /// Filters out edges that are drawn multiple times in the setsymb's actual view drawing object
    /// </summary>
    /// <param name="pMesh"></param>
    /// <param name="pMdlDesc"></param>
    /// <param name="isDrawingMesh"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("stdbspline.dll")]
    private static extern int mdlMesh_filterMultiplyDrawnEdges(long pMesh, int pMdlDesc, int isDrawingMesh);
    
    [DllImport("StdMdlbltin.dll")]
    private static extern int mdlElmdscr_add(long pMesh);
    
    [DllImport("StdMdlbltin.dll")]
    private static extern void mdlElmdscr_display(int pMesh, int context, int drawMode);
    
    [DllImport("StdMdlbltin.dll")]
    private static extern void mdlElmdscr_freeAll(ref int pMesh);
    
    // Creates a new polyface of a specified fixed size
    // 
    // INPUT:
    //   pMesh - the MeshHeaderP
    //   status
    //   *pFaceIndex - an array of integers used to specify the connectivity of vertices for each facet. 0 values are not allowed.
    //                 For a triangle facet of vertex1, vertex2, vertex3: int[10} pFaceIndex = { 1, 2, 3, 0, 0, 0, 0, 0, 0, 0 };
    //   numFaces - to be used for face index
    //   numPerFace - 1, 2, 3, or 4.  No other values OK
    //   pPoint - an array of input vertices, CANNOT BE NULL!
    //   numVertices - Number of Vertices in array. Must be positive!
    // 
    // Max faces is ?1024? MDLMESH_TYPE_FIXEDSIZE_MAXFACES
    [DllImport("StdBspline.dll")]
    private static extern unsafe int mdlMesh_newPolyface(ref long pMesh, int status, int* pFaceIndex, int numFaces, int numPerFace, Bentley.Interop.MicroStationDGN.Point3d* pPoint, int numVertices);
    
    // Creates a new polyface with no predefined size
    // 
    [DllImport("StdBspline.dll")]
    private static extern int mdlMesh_newVariablePolyface(ref int pMesh, int status, ref int pFaceIndex, int numIndices, ref Bentley.Interop.MicroStationDGN.Point3d pPoint, int numPoints);
    
    [DllImport("stdmtg.dll")]
    private static extern int jmdlEmbeddedDPoint3dArray_getDPoint3d(long pArray, ref Bentley.Interop.MicroStationDGN.Point3d pPnt, int index);
    
	/// <summary>
	/// returns the number of items in the array
	/// </summary>
	/// <param name="pArray"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	[DllImport("stdmtg.dll")]
    private static extern int jmdlEmbeddedDPoint3dArray_getCount(long pArray);
    
	/// <summary>
	/// Creates a new DPoint3d array. This array will grow over time.
	/// </summary>
	/// <returns></returns>
	/// <remarks></remarks>
	[DllImport("stdmtg.dll")]
    private static extern long jmdlEmbeddedDPoint3dArray_grab();
    
    /// <summary>
    /// Releases the array
    /// </summary>
    /// <param name="pArray"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("stdmtg.dll")]
    private static extern int jmdlEmbeddedDPoint3dArray_drop(long pArray);
    
	/// <summary>
	/// Copies an array of 3D points into a polyface. The mesh must be of variable size
	/// </summary>
	/// <param name="pDestination"></param>
	/// <param name="pSource"></param>
	/// <param name="numSource"></param>
	/// <param name="position"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	[DllImport("stdmtg.dll")]
    private static extern int jmdlEmbeddedDPoint3dArray_insertDPoint3dArray(int pDestination, ref Bentley.Interop.MicroStationDGN.Point3d pSource, int numSource, int position);

	/// <summary>
	/// Returns an integer from an embedded int array
	/// </summary>
	/// <param name="pArray"></param>
	/// <param name="pDestination"></param>
	/// <param name="index"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	[DllImport("stdmtg.dll")]
    private static extern int jmdlEmbeddedIntArray_getInt(long pArray, ref int pDestination, int index);

	/// <summary>
	/// returns the number of elements in the array
	/// </summary>
	/// <param name="pArray"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	[DllImport("stdmtg.dll")]
    private static extern int jmdlEmbeddedIntArray_getCount(long pArray);
    
	/// <summary>
	/// Grabs an integer array
	/// </summary>
	/// <returns></returns>
	/// <remarks></remarks>
	[DllImport("stdmtg.dll")]
    private static extern long jmdlEmbeddedIntArray_grab();
    
    [DllImport("stdmtg.dll")]
    private static extern int jmdlEmbeddedIntArray_drop(long pArray);
    
    [DllImport("stdmtg.dll")]
    private static extern int jmdlEmbeddedIntArray_insertIntArray(int pDestination, ref int pSource, int numSource, int position);
    
	[DllImport("kernel32.dll")]
    private static extern void RtlMoveMemory(object pDestination, object pSource, int length);
    #endregion
    
    /// <summary>
    /// Copies the mesh's vertices and face indices out of native arrays into a TinZ. Each native
    /// array is released right after it is copied, so no native memory remains in use after the
    /// method returns.
    /// </summary>
    public static TinZ BuildTin(Element el) {
		TinZ ret = new TinZ();
        int count;
        int j;
        int k;
        int l;
        
        // The native array is grown by mdlMesh_getVertices and read back point by point.
        long vertexArray = jmdlEmbeddedDPoint3dArray_grab();
        int dummy = 0;
        // The vertices are added without checks. Their order must match the indices read later,
        // because facets refer to vertices by position.
        mdlMesh_getVertices(el.MdlElementDescrP(false), vertexArray, ref dummy, 1);
        int x = jmdlEmbeddedDPoint3dArray_getCount(vertexArray);
        for (l = 0; (l <= (x - 1)); l++) {
            Point3d ret2 = default(Point3d);
            jmdlEmbeddedDPoint3dArray_getDPoint3d(vertexArray, ref ret2, l);
            ret.Vertices.AddNoCheck(new SPoint3D(ret2.X, ret2.Y, ret2.Z));
        }
        // The vertex array is dropped before the index array is grabbed, so at most one native
        // array is alive at a time.
        jmdlEmbeddedDPoint3dArray_drop(vertexArray);
        long indexArray = jmdlEmbeddedIntArray_grab();
        int width = 0; int height = 0;
        // nIndices is passed by reference and the native call may overwrite it. After the call it
        // decides between triangles (3) and index runs (1). For any other value, the TIN is
        // returned with vertices and no facets.
        int nIndices = 3;
        mdlMesh_getIndices(el.MdlElementDescrP(false), indexArray, 1, ref nIndices, ref width, ref height);

        count = jmdlEmbeddedIntArray_getCount(indexArray);
        int[] indices = new int[count];
        for (j = 0; (j <= (count - 1)); j++) {
            jmdlEmbeddedIntArray_getInt(indexArray, ref indices[j], j);
            // Each fetched index is lowered by one. A 0 in the native list therefore becomes -1,
            // which the run branch below treats as a separator.
            indices[j] = (indices[j] - 1);
        }
        jmdlEmbeddedIntArray_drop(indexArray);
        
        if (nIndices == 3) {
            // Here we gave triangles;
            if (count > 0) {
                // Reads indices three at a time. count must be a multiple of 3, otherwise the last
                // triple reads past the end of the array.
                for (k = 0; (k <= (count - 1)); k = (k + 3)) {
                    ret.AddFacet(indices[k], indices[(k + 1)], indices[(k + 2)]);
                }
            } else {
                // With no index list, every three consecutive vertices form one triangle. For
                // example, 6 vertices give facets (0,1,2) and (3,4,5).
                for (l = 0; (l <= (((Geometry)(ret)).VertexCount - 1)); l = (l + 3)) {
                    ret.AddFacet(l, (l + 1), (l + 2));
                }
            }
        } else if (nIndices == 1) {
            int n = 0;
            int inc = 0;
            // Walks runs of indices separated by -1. Each run is passed to AddStrip as a start
            // position and a length.
            while ((n < count)) {
                inc = 0;
                while (((n + inc) < count)) {
                    if (indices[(n + inc)] == -1) {
                        break;
                    }
                    inc++;
                }
                int next = (n + (inc + 1));
                // When a run ends on its own first index, as a closed loop does, the repeated
                // closing index is left out of the length.
                if (((inc > 0) && (indices[((n + inc) - 1)] == indices[n]))) {
                    inc--;
                }
                try {
                    // A run that AddStrip rejects is skipped, and the remaining runs are still
                    // read.
                    ret.AddStrip(indices, n, inc);
                } catch {
                }
                // Moves past the whole run plus one position, which would be the separator.
                n = next;
            }
        }
        return ret;
    }
}

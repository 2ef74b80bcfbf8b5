/*
 * Exposes the image's outline as a lazily produced sequence of 2D points, taken from the vertices
 * of its exterior ring.
 */
#region Namespaces

    using GeoJSON.Net.Geometry;
    using Newtonsoft.Json;
    using BrireLix.Algorithms;
    using BrireLix.Algorithms.Math.Geometry;
    using BrireLix.Algorithms.Math.LinearAlgebra;
    using BrireLix.Core.OGC;
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using static BrireLix.Algorithms.Constants;
    using PointExtensions = BrireLix.Algorithms.Math.Geometry.PointExtensions;

#endregion

namespace BrireLix.Spatial
    {
    [Serializable()]
    public sealed partial class Image2D : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable
    {

        #region Public Methods

        /// <summary>
        /// As an iterator, nothing runs until enumeration starts, and each new enumeration calls
        /// ExteriorRing again.
        /// </summary>
        public IEnumerable<SPoint2D> GetEnumerator2D()
        {
            // Points pass through unchanged, in the order Vertices2D returns them.
            foreach (SPoint2D epv in this.ExteriorRing().Vertices2D)

                yield return epv;
        }

        #endregion

    }

    }

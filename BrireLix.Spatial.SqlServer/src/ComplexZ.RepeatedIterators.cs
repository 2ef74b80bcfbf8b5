/*
 * Yields the vertex positions of a multi-part geometry and the corner lists of its nested
 * three-vertex facets and four-vertex simplices, each in a fixed field order.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Provides a structure that supports multi-part geometries
    /// </summary>
    public partial class ComplexZ : BoundedGeometry, IVertexEnumerable
    {
        /// <summary>
        /// Only positions leave this member, one per entry of vertexSet in its enumeration order.
        /// </summary>
        IEnumerable<SPoint3D> IVertexEnumerable.Vertices
        {
            get
            {
                foreach (Vertex vertex in this.vertexSet)
                    yield return vertex.Position;
                yield break;
            }
        }

        #region Nested type: Facet

        public partial class Facet
        {
            public IEnumerable<Vertex> Vertices
            {
                get
                {
                    // There are always exactly three items, first to third, and the fields are not
                    // checked.
                    yield return this.firstVertex;
                    yield return this.secondVertex;
                    yield return this.thirdVertex;

                    yield break;
                }
            }
        }

        #endregion

        #region Nested type: Simplex

        public partial class Simplex
        {
            public IEnumerable<Vertex> Vertices
            {
                get
                {
                    // Four vertices are returned in field order, first to fourth.
                    yield return this.firstVertex;
                    yield return this.secondVertex;
                    yield return this.thirdVertex;
                    yield return this.fourthVertex;

                    yield break;
                }
            }

            public IEnumerable<Facet> Facets
            {
                get
                {
                    // The four facets are returned in field order, first to fourth, with no
                    // filtering.
                    yield return this.firstFacet;
                    yield return this.secondFacet;
                    yield return this.thirdFacet;
                    yield return this.fourthFacet;
                    yield break;
                }
            }
        }

        #endregion
    }
}

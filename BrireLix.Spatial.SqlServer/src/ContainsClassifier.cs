using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Collections;



namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A helper class for classifying areas into regions determined by a datatable.
    /// An octree is used for rapid search and the containment query is used to determine
    /// the target region of each bounding polygon.
    /// Example use: [From Area] means that the first column in the lookup
    /// dataset is taken from the first column of the drillhole or polygon
    /// data being classified 
    /// e.g.
    /// 
    /// <sql>
    /// <para>DECLARE @dt as DataTable</para>
    /// <para>set @dt = dbo.SqlToDT("select BoundingGeom geom, Material, Area from Shapes")</para>
    /// <para>declare @cc as ContainsClassifier;</para>
    /// <para>set @cc = new ContainsClassifier(@dt);</para>
    /// <para>-- Create a cluster on rock type</para>
    /// <para>select Material, avg([From Area]), sum([From Area])</para>
    /// <para>from Drillholes DH</para>
    /// <para>group by dh.type -- Sample length is calculated as the area of the bounds</para>
    /// </sql>
    /// </summary>
    public class ContainsClassifier
    {
        private DataTable lookup = null;
        private Octree<DataRow> octree = null;
        /// <summary>
        /// Column ordinal read by Classify; it is range checked on every call instead of when set.
        /// </summary>
        private int classIndex;
        private IList<int> classIndices = new int[] { };
        private int geomCol = -1;
        /// <summary>
        /// Depth for the octree, 8 by default; changing it only rebuilds when a table is already
        /// set.
        /// </summary>
        private int indexDepth = 8;

        #region Constructors

        /// <summary>
        /// Default setup classifier
        /// </summary>
        public ContainsClassifier()
        {
        }


        #endregion Constructors

        #region Properties

        /// <summary>
        /// The region table to classify into. Must contain a geometry column.
        /// </summary>
        public DataTable Table
        {
            get { return lookup; }
            set
            {
                lookup = value;
                // Setting Table rebuilds the index at once and throws if the table has no geometry
                // column.
                if (lookup != null)
                    Setup();
            }
        }

        /// <summary>
        /// Ordinal of the classification column (0 based). This column will contain the
        /// result of the classification when the expression 
        /// Classify(geom) is evaluated
        /// </summary>
        public int ClassificationIndex
        {
            get { return classIndex; }
            set { classIndex = value; }
        }

        /// <summary>
        /// Ordinal(s) of the classification column(s) (0 based). 
        /// This function can be used instead of the index by calling the
        /// ClassifyMulti function. This will return a table-value result.
        /// </summary>
        public IList<int> ClassificationIndices
        {
            get { return classIndices; }
            set { classIndices = value; }
        }


        /// <summary>
        /// Optional extra control over the index grid size. Default = 8
        /// </summary>
        public int IndexDepth
        {
            get { return indexDepth; }
            set
            {
                if (indexDepth != value)
                {
                    indexDepth = value;
                    if (lookup != null)
                        Setup();
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Configure internal state following any changes
        /// </summary>
        private void Setup()
        {
            // Reset first so a table with no geometry column fails the check below instead of
            // reusing an old ordinal.
            geomCol = -1;

            // Find the geometry column

            foreach (DataColumn dc in lookup.Columns)
            {
                // The first column whose type is a Geometry is used; later geometry columns are
                // ignored.
                if (typeof(BrireLix.Spatial.SqlServer.Geometry).IsAssignableFrom(dc.DataType))
                {
                    geomCol = dc.Ordinal;
                    break;
                }
            }
            if (geomCol == -1)
                throw new SpatialVUException("Datatable must have a geometry column in ContainsClassifier");

            // The octree must cover the bounds of every region, so the union is taken before any
            // row is added.
            BoundingBox bb = BoundingBox.Null;
            foreach (DataRow dr in lookup.Rows)
            {
                // Each row's cell is cast with as, so a null or non-geometry value would fail
                // here.
                bb.UnionWithBox((dr[geomCol] as Geometry).Bounds());
            }

            octree = new Octree<DataRow>(bb, IndexDepth);

            foreach (DataRow dr in lookup.Rows)
            {
                Geometry geom = dr[geomCol] as Geometry;
                octree.Add(geom.Bounds(), dr);
            }
        }

        /// <summary>
        /// Return a classification for a given geometry
        /// </summary>
        public object Classify(Geometry geo)
        {
            if (lookup == null)
                return null;

            // An out of range ordinal gives null, not an exception, so a bad setting looks like
            // "no region found".
            if (classIndex < 0 || classIndex >= lookup.Columns.Count)
                return null;

            BoundingBox geoBox = geo.Bounds();

            // See what classes this touches
            foreach (DataRow dr in octree.TouchingBounds(geoBox))
            {
                // Does it contain
                if ((dr[geomCol] as Geometry).Contains(geo) == 1)
                    return dr[classIndex];
            }
            return null;

        }

        /// <summary>
        /// Return a multiple classifications for a given geometry from the indices 
        /// determined by the ClassificationIndices property
        /// </summary>
        public object[] ClassifyMulti(Geometry geo)
        {
            if (lookup == null)
                return null;
            // No ordinals configured gives an empty array, while no table or no containing region
            // gives null.
            if (classIndices == null)
                return new object[] { };

            int c = lookup.Columns.Count;
            int nc = classIndices.Count;
            BoundingBox geoBox = geo.Bounds();

            // See what classes this touches
            foreach (DataRow dr in octree.TouchingBounds(geoBox))
            {
                // Does it contain
                if ((dr[geomCol] as Geometry).Contains(geo) == 1)
                {
                    object[] res = new object[nc];

                    for (int i = 0; i < nc; i++)
                    {
                        int ci = classIndices[i];

                        // Each bad ordinal gives a null in its own slot so the result keeps one
                        // entry per requested index.
                        if (ci < 0 || ci >= c)
                        {
                            res[i] = null;
                        }
                        else
                        {
                            res[i] = dr[ci];
                        }
                    }
                    return res;
                }
            }

            return null;

        }

        #endregion Methods
    }
}

/*
 * Exposes the geometry library to SQL Server as CLR functions and procedures. Each static method
 * takes SQL-facing values, builds or unwraps library objects such as LineString, Polygon,
 * BoundingBox and AffineTransform, and wraps the result back into SqlGeometry, SqlBoundingBox or
 * SqlAffineTransform. The settings pairs write and read fields of the shared
 * Parameters.TheParameters object, so a Get function returns what the matching Set procedure last
 * stored. The LineString and collection methods unwrap a SqlGeometry with BaseObject and check its
 * concrete type with an as cast. They throw SpatialVUException when the type does not match, and
 * otherwise change the object and wrap it again.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Holds non service functional methods suitable for loading into the Database
    /// </summary>
    public class FunctionalMethods
    {
        // **********       Convert a Geometry from WKB to SqlGeometry
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry GeometryFromBinary(SqlBytes blob)
        {
            // Decodes the bytes of the blob as well-known binary before wrapping it
            // for SQL.
            return new SqlGeometry(Geometry.FromBinary(blob.Value));
        }

        // **********       Obtain a SqlBoundingBox from a SqlGeometry
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlBoundingBox Bounds(SqlBytes blob)
        {
            // Takes raw well-known binary bytes rather than a SqlGeometry, decodes them and wraps
            // the decoded geometry's bounds; a SQL NULL argument makes blob.Value throw
            // SqlNullValueException.
            return (new SqlBoundingBox(Geometry.FromBinary(blob.Value).Bounds()));
        }

        /// **********              SETTINGS

        [Microsoft.SqlServer.Server.SqlProcedure]
        public static void Set2DTolerance(Double val)
        {
            // Writes straight into the shared parameter object with no range check, so any double,
            // including zero or a negative value, is stored as given.
            Parameters.TheParameters.TOLERANCE2D = val;
        }

        /// <summary>
        /// Unlike the geometry makers, this is not marked deterministic, which fits a result that
        /// changes whenever Set2DTolerance runs.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlFunction]
        public static Double Get2DTolerance()
        {
            return Parameters.TheParameters.TOLERANCE2D;
        }


        /// <summary>
        /// Same pattern as the 2D pair but for the separate TOLERANCE3D field, so the two
        /// tolerances are set independently.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlProcedure]
        public static void Set3DTolerance(Double val)
        {
            Parameters.TheParameters.TOLERANCE3D = val;
        }
        [Microsoft.SqlServer.Server.SqlFunction]
        public static Double Get3DTolerance()
        {
            return Parameters.TheParameters.TOLERANCE3D;
        }

        /// <summary>
        /// The count is stored as given; nothing here keeps it positive.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlProcedure]
        public static void SetArcLineSegmentCount(int val)
        {
            Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT = val;
        }

        [Microsoft.SqlServer.Server.SqlFunction]
        public static int GetArcLineSegmentCount()
        {
            return Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
        }

        /// <summary>
        /// This is a separate field from ARC_LINE_SEGMENT_COUNT, so setting one leaves the other
        /// unchanged.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlProcedure]
        public static void SetBufferArcLineSegmentCount(int val)
        {
            Parameters.TheParameters.BUFFER_ARC_LINE_SEGMENT_COUNT = val;
        }

        [Microsoft.SqlServer.Server.SqlFunction]
        public static int GetBufferArcLineSegmentCount()
        {
            return Parameters.TheParameters.BUFFER_ARC_LINE_SEGMENT_COUNT;
        }

        [Microsoft.SqlServer.Server.SqlProcedure]
        public static void RefreshLicense()
        {
        }
        [Microsoft.SqlServer.Server.SqlFunction]
        public static Int32 IsLicenseChecked()
        {
            // SQL callers get 1 when the Checked flag is set and 0 otherwise, because the function
            // returns an Int32 rather than a bool.
            return (Parameters.TheParameters.Checked) ? 1 : 0;
        }

        /// **********      AFFINE TRANSFORM         
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlAffineTransform MakeAffineTransform(double xOff, double yOff, double zOff, double xx, double xy, double xz, double yx, double yy, double yz, double zx, double zy, double zz)
        {
            // Offset takes the three offset arguments, and the nine matrix arguments fill Rows in
            // order: xx, xy, xz form row 0, yx, yy, yz row 1 and zx, zy, zz row 2.
            AffineTransform t = new AffineTransform();
            t.Offset = new SPoint3D(xOff, yOff, zOff);
            t.Rows[0] = new SPoint3D(xx, xy, xz);
            t.Rows[1] = new SPoint3D(yx, yy, yz);
            t.Rows[2] = new SPoint3D(zx, zy, zz);
            return new SqlAffineTransform(t);
        }

        /******   SqlGeometry MAKERS **********/
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry MakePoint(double x, double y)
        {
            return (new SqlGeometry(new Point { X = x, Y = y }));
        }
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry MakePointZ(double x, double y, double z)
        {
            return (new SqlGeometry(new PointZ { X = x, Y = y, Z = z }));
        }

        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry MakePolyFrom4Coords(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            // The four corners become a closed exterior ring of five vertices, because the first
            // corner is added again at the end. The code adds to l and then returns p, so it
            // depends on ExteriorRing handing back the polygon's own ring object.
            Polygon p = new Polygon();
            LineString l = (p.ExteriorRing()) as LineString;
            l.Add(new SPoint2D(x1, y1));
            l.Add(new SPoint2D(x2, y2));
            l.Add(new SPoint2D(x3, y3));
            l.Add(new SPoint2D(x4, y4));
            l.Add(new SPoint2D(x1, y1));
            // A negative signed area triggers Reverse, so corners given in either winding order
            // end up in the same orientation.
            if (l.SignedArea() < 0)
            {
                l.Reverse();
            }
            return (new SqlGeometry(p));
        }

        /// Linestring methods
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static bool SelfIntersects(SqlGeometry geo)
        {
            // Any geometry that is not a LineString fails the as cast and raises
            // SpatialVUException instead of returning false.
            LineString l = (geo.BaseObject() as LineString);
            if (l == null)
            {
                throw new SpatialVUException("SelfIntersects method only applies to LineString(Z) objects");
            }
            return (l.SelfIntersects());
        }
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry AddPoint(SqlGeometry geo, SqlPoint2D pt)
        {
            LineString l = (geo.BaseObject() as LineString);
            if (l == null)
            {
                throw new SpatialVUException("AddPoint method only applies to LineString objects");
            }
            // pt.BaseObject is appended after the last vertex, and the changed line is wrapped in
            // a new SqlGeometry for the return value.
            l.Add(pt.BaseObject);
            return (new SqlGeometry(l));
        }
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry InsertPoint(SqlGeometry geo, SqlPoint2D pt, int index)
        {
            LineString l = (geo.BaseObject() as LineString);
            if (l == null)
            {
                throw new SpatialVUException("InsertPoint method only applies to LineString objects");
            }
            // index is passed straight to Insert, so its valid range is whatever LineString.Insert
            // accepts; no check is made here.
            l.Insert(index, pt.BaseObject);
            return (new SqlGeometry(l));
        }
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry AddPointZ(SqlGeometry geo, SqlPoint3D pt)
        {
            // Mirrors AddPoint for the 3D type: the cast is to LineStringZ and the point comes
            // from a SqlPoint3D.
            LineStringZ l = (geo.BaseObject() as LineStringZ);
            if (l == null)
            {
                throw new SpatialVUException("AddPointZ method only applies to LineStringZ objects");
            }
            l.Add(pt.BaseObject);
            return (new SqlGeometry(l));
        }
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry InsertPointZ(SqlGeometry geo, SqlPoint3D pt, int index)
        {
            LineStringZ l = (geo.BaseObject() as LineStringZ);
            if (l == null)
            {
                throw new SpatialVUException("InsertPointZ method only applies to LineStringZ objects");
            }
            l.Insert(index, pt.BaseObject);
            return (new SqlGeometry(l));
        }
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static double LengthIfClosed(SqlGeometry geo)
        {
            // Delegates to LineString.LengthIfClosed after the same type check, so input that is
            // not a LineString throws rather than giving zero.
            LineString l = (geo.BaseObject() as LineString);
            if (l == null)
            {
                throw new SpatialVUException("LengthIfClosed method only applies to LineString objects");
            }
            return (l.LengthIfClosed());
        }
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static double SignedArea(SqlGeometry geo)
        {
            LineString l = (geo.BaseObject() as LineString);
            if (l == null)
            {
                throw new SpatialVUException("SignedArea method only applies to LineString objects");
            }
            return (l.SignedArea());
        }

        // SqlBoundingBox makers

        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlBoundingBox MakeBoundingBox(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            // The minimum corner is built from the three min arguments and the maximum corner from
            // the three max arguments; nothing here swaps them if a min exceeds its max.
            return (new SqlBoundingBox(new BoundingBox(new SPoint3D(xMin, yMin, zMin), new SPoint3D(xMax, yMax, zMax))));
        }

        // SqlBoundingBox maker which provides for bounds of given size around the specified location
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlBoundingBox MakeBoundingBoxAbout(double x, double y, double z, double xSize, double ySize, double zSize)
        {
            // Each size is split evenly around the given centre. For example, x = 10 with xSize =
            // 4 gives an x range of 8 to 12, and a size of zero gives a flat box at that
            // coordinate.
            return (new SqlBoundingBox(new BoundingBox(new SPoint3D(x - xSize / 2, y - ySize / 2, z - zSize / 2),
                    new SPoint3D(x + xSize / 2, y + ySize / 2, z + zSize / 2))));
        }

        // GeometryCollection methods
        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry AddGeometry(SqlGeometry geo, SqlGeometry obj)
        {
            // The added geometry is first converted into the collection's SRID, so all members
            // share one coordinate system. This conversion runs before the collection check, so a
            // failing conversion is raised even when geo is not a collection.
            Geometry g = (obj.BaseObject().TransformCoordinates(geo.SRID));
            GeometryCollection c = (geo.BaseObject() as GeometryCollection);
            if (c == null)
            {
                throw new SpatialVUException("AddGeometry needs first argument to be a collection");
            }
            c.Add(g);
            return (new SqlGeometry(c));
        }

        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry MergeLineString(SqlGeometry g1, SqlGeometry g2)          // merges the linestings into the first, second can be subsequent
        {
            LineString l1 = (g1.BaseObject() as LineString);              // main line
            LineString l2 = (g2.BaseObject() as LineString);              // the line to add
            if ((l1 == null) || (l2 == null))
            {
                throw new SpatialVUException("MergeLineString method only applies to two Linestrings");
            }
            l2 = (l2.TransformCoordinates(l1.SRID) as LineString);        // make its coordinates the same as the existing line
            // Every vertex of the second line is appended, so when it starts at the first line's
            // last point, that point appears twice in the result.
            l1.LineVertices.AddRange(l2.LineVertices);                    // put the extra points on this line
            return (new SqlGeometry(l1));
        }

        [Microsoft.SqlServer.Server.SqlFunction(IsDeterministic = true)]
        public static SqlGeometry MergeLineStringZ(SqlGeometry g1, SqlGeometry g2)        // merges the linestings into the first, second can be subsequent
        {
            // The 3D counterpart of MergeLineString: both arguments must cast to LineStringZ, or
            // SpatialVUException is thrown.
            LineStringZ l1 = (g1.BaseObject() as LineStringZ);         // main line
            LineStringZ l2 = (g2.BaseObject() as LineStringZ);            // the line to add
            if ((l1 == null) || (l2 == null))
            {
                throw new SpatialVUException("MergeLineStringZ method only applies to two Linestringz's");
            }
            l2 = (l2.TransformCoordinates(l1.SRID) as LineStringZ);        // make its coordinates the same as the existing line
            l1.LineVertices.AddRange(l2.LineVertices);                    // put the extra points on this line
            return (new SqlGeometry(l1));
        }
    }
}

using System.Collections;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

#pragma warning disable 1591

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Contour generating procedures
    /// </summary>
    public static partial class ContourProcedures
    {
        /// <summary>
        /// Row object handed from Contours to ContoursValues; the fill method casts it back, so the
        /// enumerable must yield this type.
        /// </summary>
        public struct ContourItem
        {
            public Geometry Geometry;
            public double Level;
        }

        /// <summary>
        /// Return contours at a level, produces space separated lines of the form:
        /// &lt;MULTILINESTRING M&gt; &lt;L&gt;<para/>
        /// e.g.<para/>
        /// 
        /// SELECT * FROM Contours(
        /// 		      'MULTIPOINTZM( (0 0 45, 1 0 50, 2 0 45, 1 1 49, 0 1 40, 1 2 21, 0 2 18, 2 2 21) )'
        /// 		      , '0,0,1', 21.0, 6.0, 5)<para/>
        ///
        /// &lt;!-- produces the following triples (as strings shown here) --&gt;
        /// 'MULTILINESTRING M ((1 0, 1 1, 0 1), (2 0, 2 1, 1 0.90483741803596))'
        ///   , '21'
        /// 
        /// 'MULTILINESTRING M ((1 1, 1 2, 0 2), (0 1, 1 0.90483741803596), (2 2, 2 1))'
        ///   , '27'
        /// 
        /// 'MULTILINESTRING M ((0.904837418035961 1, 1 2), (2 2, 2 1), (0 2, 0.904837418035961 1))'
        ///   , '33'
        /// 
        /// 'MULTILINESTRING M ((2 2, 2 1, 1 0.90483741803596), (1 2, 0.904837418035961 1))'
        ///   , '39'
        /// 
        /// 'MULTILINESTRING M ((1 2, 0.904837418035961 1))'
        ///   , '45'
        /// </summary>
        [SqlFunction(
                FillRowMethodName = "ContoursValues",
                TableDefinition = "Contour ST.GeometryPlus, level float",
                DataAccess = DataAccessKind.Read,
                SystemDataAccess = SystemDataAccessKind.Read,
                IsDeterministic = true)]
        public static IEnumerable Contours(Geometry geo,SPoint3D normal,
              double levelFrom, double interval, int count, double tension=0.0)
        {

            // Each item must be a ContourItem because ContoursValues casts it to that type; count
            // levels run from levelFrom in interval steps, such as 21, 27, 33, 39, 45 for 21, 6,
            // 5.
            return geo.Contours(normal,levelFrom,interval,count,tension) ;
        }

        /// <summary>
        /// Fill method named by FillRowMethodName; the signature must match TableDefinition column
        /// by column.
        /// </summary>
        public static void ContoursValues(
            object obj,
            out SqlGeometry contour,
            out double level)
        {
            ContourItem ci = (ContourItem)obj;
            contour = new SqlGeometry(ci.Geometry);
            level = ci.Level;
        }

        /// <summary>
        /// Row object for FilledContours: one band with its lower and upper level.
        /// </summary>
        public struct FilledContourItem
        {
            public Geometry Geometry;
            public double LevelFrom;
            public double LevelTo;
        }

        /// <summary>
        /// Return filled contours at a level, produces space separated lines of the form:
        /// &lt;MULTIPOLYGON M&gt; &lt;L&gt;<para/>
        /// e.g.<para/>
        /// 
        /// SELECT * FROM FilledContours(
        /// 		      'MULTIPOINTZM( (0 0 45, 1 0 50, 2 0 45, 1 1 49, 0 1 40, 1 2 21, 0 2 18, 2 2 21) )'
        /// 		      , '0,0,1', 21.0, 6.0, 5)<para/>
        ///
        /// &lt;!-- produces the following triples (as strings shown here) --&gt;
        /// 'MULTIPOLYGON M (((2 0, 2 1, 1 0.90483741803596)))'
        /// , '21'
        /// , '27'
        ///
        /// 'MULTIPOLYGON M (((0.904837418035961 1, 1 1, 1 2, 0 2, 0 1), (2 2, 2 1, 1 0.90483741803596), (2 0, 1 0, 1 1, 0.90483741803596 1)))'
        /// , '27'
        /// , '33'
        /// 
        /// 'MULTIPOLYGON M (((1 2, 0 2, 0 1, 0.904837418035961 1, 1 1, 1 0.90483741803596, 2 0, 2 2)))'
        /// , '33'
        /// , '39'
        /// 
        /// 'MULTIPOLYGON M (((1 2, 2 2, 2 1, 1 0.90483741803596, 1 0, 1 1, 0.904837418035961 1)))'
        /// , '39'
        /// , '45'
        /// 
        /// 'MULTIPOLYGON M (((1 2, 0.904837418035961 1, 1 0.90483741803596)))'
        /// , '45'
        /// , '51'
        /// </summary>
        [SqlFunction(
                FillRowMethodName = "FilledContoursValues",
                TableDefinition = "Contour ST.GeometryPlus, levelFrom float, levelTo float",
                DataAccess = DataAccessKind.Read,
                SystemDataAccess = SystemDataAccessKind.Read,
                IsDeterministic = true)]
        public static IEnumerable FilledContours(Geometry geo, SPoint3D normal,
              double levelFrom, double interval, int count, double tension = 0.0)
        {

            // Items must be FilledContourItem; each band is [level, level + interval], such as
            // 21..27 up to 45..51 for 21, 6, 5.
            return geo.FilledContours(normal, levelFrom, interval, count, tension);
        }
        public static void FilledContoursValues(
            object obj,
            out SqlGeometry contour,
            out double levelFrom,
            out double levelTo
)
        {
            // A direct cast, so any other element type throws InvalidCastException.
            FilledContourItem fci = (FilledContourItem)obj;
            contour = new SqlGeometry(fci.Geometry);
            levelFrom = fci.LevelFrom;
            levelTo = fci.LevelTo;
        }

    }
}

#pragma warning restore 1591

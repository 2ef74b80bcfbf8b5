using System.Collections;
using System.Data.SqlTypes;
using System.Collections.Generic;


using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Table-valued functions for control point transform
    /// </summary>
    public static class ControlPointTransformTableValuedFunctions
    {

        #region Control points

        /// <summary>
        /// Query control points within a given bounding box. Passing an empty
        /// bounding box will return all records, which may be extensive
        /// </summary>
        [SqlFunction(DataAccess = DataAccessKind.None
            , IsDeterministic = true
            , SystemDataAccess = SystemDataAccessKind.None
            , FillRowMethodName = "SelectControlPoints"
            , TableDefinition = "PtFrom ST.SqlPoint3D, PtTo ST.SqlPoint3D")]
        public static IEnumerable ControlPoints(SqlControlPointTransform tx, SqlBoundingBox bounds)
        {
            // An empty bounds box returns every pair, which may be a large result.
            return tx.BaseObject.Entries(bounds.BaseObject);
        }

        public static void SelectControlPoints(object obj, out SqlPoint3D ptFrom, out SqlPoint3D ptTo)
        {
            // Items come from Entries and are always PointMap.
            ControlPointTransform.PointMap pm = obj as ControlPointTransform.PointMap;
            ptFrom = new SqlPoint3D(pm.From);
            ptTo = new SqlPoint3D(pm.To);
        }

        #endregion Control points
    }
}

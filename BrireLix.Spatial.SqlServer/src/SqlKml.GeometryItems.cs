using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
#if !DOTNETCORE
using Microsoft.SqlServer.Server;
#endif

namespace BrireLix.Spatial.SqlServer
{
    public static partial class SqlKml
    {

#if !DOTNETCORE
        /// <summary>
        /// Creates a table from a kml file stored as CLOB
        /// </summary>
        /// <param name="propertyName1"></param>
        /// <param name="propertyName2"></param>
        /// <param name="propertyName3"></param>
        /// <param name="propertyName4"></param>
        /// <param name="kmlContent"></param>
        /// <param name="levelOfDetail"></param>
        /// <returns></returns>
        [SqlFunction(FillRowMethodName = "GeometryRows", DataAccess = DataAccessKind.None, TableDefinition= "GeographyShape geography, Name nvarchar(255), Description nvarchar(255), Color nvarchar(10)")]
        public static IEnumerable<object> ReadKmlGeometries(string propertyName1, string propertyName2, string propertyName3, string propertyName4, SqlChars kmlContent, SqlInt32 levelOfDetail = new SqlInt32())
        {
            string[] propertyNames = new[] { propertyName1, propertyName2, propertyName3, propertyName4 };
            Topological coordinateSystem = null;
            foreach (var geoNode in Kml.GeometryNodes(new String(kmlContent.Value), levelOfDetail))
            {
                if (coordinateSystem == null)
                {
                    coordinateSystem = Kml.GetNSManager(geoNode.OwnerDocument);
                }

                yield return new KmlGeometryItem(geoNode, propertyNames, coordinateSystem);
            }
        }
#endif

    }
}

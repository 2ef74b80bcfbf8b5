using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    public static partial class SqlLandXML
    {
#if !DOTNETCORE

        /// <summary>
        /// Creates a table from a LandXML file read from disk
        /// </summary>
        /// <param name="landXMLFileName"></param>
        /// <param name="propertyName1"></param>
        /// <param name="propertyName2"></param>
        /// <param name="propertyName3"></param>
        /// <param name="propertyName4"></param>
        /// <param name="levelOfDetail"></param>
        /// <returns></returns>
        [SqlFunction(FillRowMethodName = "GeometricObject", DataAccess = DataAccessKind.None, 
            TableDefinition = "GeographyObject geography, ProfileName nvarchar(255), CrossSectionName nvarchar(255)")]
        public static IEnumerable<object> ReadLandXMLObjects(string landXMLFileName, string propertyName1, string propertyName2, string propertyName3, string propertyName4, SqlInt32 levelOfDetail)
        {
            var xmlText = System.IO.File.ReadAllText(landXMLFileName);
            string[] propertyNames = new[] { propertyName1, propertyName2, propertyName3, propertyName4 };
            var landXML = new LandXML(xmlText);
            foreach (var geoNode in landXML.GeometryNodes(levelOfDetail))
            {
                yield return new LandXMLGeometryItem(geoNode, propertyNames, landXML);
            }
        }

        /// <summary>
        /// Creates a table from LandXML content
        /// </summary>
        /// <param name="propertyName1"></param>
        /// <param name="propertyName2"></param>
        /// <param name="propertyName3"></param>
        /// <param name="propertyName4"></param>
        /// <param name="landXML"></param>
        /// <param name="levelOfDetail"></param>
        /// <returns></returns>
        [SqlFunction(FillRowMethodName = "GeometricObject", DataAccess = DataAccessKind.None,
            TableDefinition = "GeographyObject geography, ProfileName nvarchar(255), CrossSectionName nvarchar(255)")]
        public static IEnumerable<object> ReadLandXMLGeometricObjects(string propertyName1, string propertyName2, string propertyName3, string propertyName4, SqlString landXML, SqlInt32 levelOfDetail)
        {
            string[] propertyNames = new[] { propertyName1, propertyName2, propertyName3, propertyName4 };
            var landXMLObj = new LandXML(landXML.Value);
            foreach (var geoNode in landXMLObj.GeometryNodes(levelOfDetail))
            {
                yield return new LandXMLGeometryItem(geoNode, propertyNames, landXMLObj);
            }
        }

#endif
    }
}

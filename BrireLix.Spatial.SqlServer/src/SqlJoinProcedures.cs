using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Collections;

namespace BrireLix.Spatial.SqlServer
{
	public static class SqlJoinProcedures
	{
#region Simple intersection join
		#region CLR reading from SQL Server
		/// <summary>
		/// Reads the tables through its queries, so it is declared with data access. Each row comes
		/// from IntersectionJoinValues.
		/// </summary>
		[SqlFunction(DataAccess = DataAccessKind.Read,
		FillRowMethodName = "IntersectionJoinValues",
		IsDeterministic = true,
		SystemDataAccess = SystemDataAccessKind.Read,
		TableDefinition = "leftID nvarchar(4000), rightID nvarchar(4000), intersection ST.GeometryPlus")]
		public static IEnumerable IntersectionJoin(String leftQuery, String rightQuery, BoundingBox bounds,
			bool intersections, bool leftRemainders, bool allLeft, bool rightRemainders, bool allRight, int splits, bool cacheLeft)
		{
			// The parameters are passed in a different order from the one declared above, with
			// splits moved ahead of the flags.
			return JoinProcedures.HandleIntersectionJoin(leftQuery, rightQuery, bounds, splits, intersections, leftRemainders, allLeft, rightRemainders, allRight, cacheLeft);
		}
		#endregion
		#region CLR reading into SQL Server table
		/// <summary>
		/// Joins left and right geometry tables together creating and saving results to a table
		/// </summary>
		/// <param name="leftQuery"></param>
		/// <param name="rightQuery"></param>
		/// <param name="tableName"></param>
		/// <param name="bounds"></param>
		/// <param name="splits">The number of splits used to subdivide the area into. This typically depends on the size of your geometry and the bounds.</param>
		/// <param name="intersections">True to return a geometry representing the area of intersection between the left and right geometries (the "union" joptions are ignored in this context). False to return a geometry representing the single right-side geometry less all the left-side geometries.</param>
		/// <param name="leftRemainders">True to return all the left side geometry minus any right side geometries. Overrided for each left side geometry by the "allLeft" option.</param>
		/// <param name="allLeft">True to return each left side geometry fully for every bounding box it intersects with right side geometries. This overrides the "leftRemainders" option</param>
		/// <param name="rightRemainders">True to return all the right side geometry minus any left side geometries. Overrided for each right side geometry by the "allRight" option</param>
		/// <param name="allRight">True to return each right side geometry fully for every bounding box it intersects with right side geometries. This overrides the "rightRemainders" option</param>
		[SqlProcedure]
		public static void IntersectionJoinTable(String leftQuery, String rightQuery, string tableName, BoundingBox bounds,
			int splits, bool intersections, bool leftRemainders, bool fullLeft, bool rightRemainders, bool fullRight)
		{
			// The context connection runs in the caller's session and transaction without opening
			// a new login.
			using (SqlConnection conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				// The licence is checked before the join runs, so if the check throws, no table is
				// written.
				SqlGeometry.VerifyLicense(conn);
				// The fullLeft and fullRight parameters are the ones documented above as allLeft
				// and allRight.
				JoinProcedures.HandleIntersectionJoinTableWithConn(leftQuery, rightQuery, tableName, bounds, splits,
					intersections, leftRemainders, fullLeft, rightRemainders, fullRight, conn);
			}
		}
		#endregion
#endregion
	}
}

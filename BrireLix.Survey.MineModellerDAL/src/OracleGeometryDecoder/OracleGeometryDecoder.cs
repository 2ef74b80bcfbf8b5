using System;
using BrireLix.Spatial;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Types;

namespace BrireLix.Survey.MineModellerDAL.OracleGeometryDecoder
{
	[Serializable]
	[Oracle.ManagedDataAccess.Types.OracleCustomTypeMapping("MDSYS.SDO_GEOMETRY")]
	public partial class OracleGeometry : OracleCustomTypeBase<OracleGeometry>
	{
	#region Private Nested Classes
		/// <summary>
		/// This class overcomes the need for a multidimensional ordinate array
		/// structure.
		/// </summary>
		private sealed partial class GeoItem
		{	
			/// <summary>
			/// Returns a list of all 2D points.
			/// </summary>
			/// <returns>All the points as an SPoint2D.</returns>
			public IEnumerable<SPoint2D> Enumerate2DPoints() 
			{
				// Steps one point's worth of ordinates at a time; stopping below Count - 1 leaves
				// room for both ordinates of the last point. With Count 6 and ZDim 2, i runs 0, 2,
				// 4.
				for (int i = 0;i < Count - 1; i += ZDim) 
				{
					yield return this[i];
				}
			}
			/// <summary>
			/// Returns a list of all 3D points.
			/// </summary>
			/// <returns>All the points as an SPoint3D.</returns>
			public IEnumerable<SPoint3D> Enumerate3DPoints() 
			{
				// Stopping below Count - 2 keeps i + 2 in range for the third ordinate. With Count
				// 6 and ZDim 3, i runs 0, 3, giving two points.
				for (int i = 0;i < Count - 2; i += ZDim) 
				{
					yield return this[i];
				}
			}
		}
	#endregion
	}
}

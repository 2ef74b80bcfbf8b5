using System;

namespace BrireLix.Spatial.SqlServer
{
	public partial class Geometry
	{
		/// <summary>
		/// Does this geometry cover another: no point of rhs lies outside this one (OGC covers: one of the
		/// four DE-9IM patterns, over Relate).
		/// </summary>
		public virtual bool Covers( Geometry rhs ) {
			return this.Relate( rhs, "T*****FF*" ) == 1 || this.Relate( rhs, "*T****FF*" ) == 1
				|| this.Relate( rhs, "***T**FF*" ) == 1 || this.Relate( rhs, "****T*FF*" ) == 1;
		}

		/// <summary>
		/// Is this geometry spatially equal to another (DE-9IM "T*F**FFF*"), whatever their types; Equals(Geometry)
		/// compares the types only.
		/// </summary>
		public virtual bool EqualsGeom( Geometry rhs ) {
			return this.Relate( rhs, "T*F**FFF*" ) == 1;
		}
	}
}

/*
 * Stores geometries as WKB byte arrays instead of server geometry values; the base class calls
 * these overrides when decoding fetched rows and encoding updated ones.
 */
using System;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerDAL
{
	public class SqlServerWKBGraphicSource : SqlServerGraphicSource
	{
		public SqlServerWKBGraphicSource() { }

		public override string Name { get { return "SQL Server (WKB)"; } }

		protected override object ConvertFromGeo(Geometry geo)
		{
			return geo.ToWKB();
		}

		protected override Geometry ConvertToGeo(object obj)
		{
			// obj must be a byte array holding WKB
			return Geometry.FromBinary(obj as byte[]);
		}

		/// <summary>
		/// The first byte-array column in a query result becomes the geometry column.
		/// </summary>
		protected override bool IsGeo(Type type) { return type == typeof(byte[]); }
	}
}

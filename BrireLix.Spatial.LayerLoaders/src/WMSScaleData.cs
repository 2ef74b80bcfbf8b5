/*
 * Holds one zoom band from the loader's scale table: its index, an inclusive scale range, and a
 * table that receives that band's tile rows.
 */
using System.Data;
using System;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// Initializes a new instance of the <see cref="WMSScaleData"/> class.
	/// </summary>
	public class WMSScaleData
	{

		private int indexScale;
		private double scaleFrom, scaleTo;
		private DataTable bounds;

		public WMSScaleData(int scaleIndex, double scaleFrom, double scaleTo)
		{
			this.scaleFrom = scaleFrom;
			this.scaleTo = scaleTo;
			this.indexScale = scaleIndex;
			this.bounds = new DataTable();
			this.bounds.Columns.Add("Geometry", typeof(Geometry));
			this.bounds.Columns.Add("Description", typeof(string));
			this.bounds.Columns.Add("XMin", typeof(Double));
			this.bounds.Columns.Add("YMin", typeof(Double));
			this.bounds.Columns.Add("Width", typeof(Double));
			this.bounds.Columns.Add("Height", typeof(Double));
			// Keying on Description, which holds each tile's bound string, lets LoadDataRow update
			// a tile's row instead of adding a duplicate.
			this.bounds.PrimaryKey = new DataColumn[] { this.bounds.Columns[1] };
		}

		public int ScaleIndex
		{
			get { return this.indexScale; }
		}

		public double ScaleFrom
		{
			get { return this.scaleFrom; }
		}

		public double ScaleTo
		{
			get { return this.scaleTo; }
		}

		public DataTable Table
		{
			get { return this.bounds; }
		}
	}
}

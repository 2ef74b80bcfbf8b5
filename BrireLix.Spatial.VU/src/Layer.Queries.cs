using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;

using BrireLix.Spatial.Tabular;

namespace BrireLix.Spatial.VU
{
	/// <summary> A layer. </summary>
	public partial class Layer : IXmlPersistable, IDisposable, IModifyDetectable
	{

		#region ***********   enums and classes   *******************************************

		/// <summary>	A data row wrapper. </summary>
		public partial class DataRowWrapper
		{
			/// <summary> Get the children of the wrapped row. </summary>
			public IEnumerable<DataRowWrapper> GetChildren(string relationName)
			{
				var childRows = this.row.GetChildRows(relationName);
				for (int i = 0; i < childRows.Length; i++)
				{
					yield return new DataRowWrapper(childRows[i]);
				}
			}
		}

		#endregion

		/// <summary> Gets the names of the data columns and of the calculated columns. </summary>
		public IEnumerable<string> GetColumnNames(bool includeData, bool includeCalculated)
		{
			if (includeData)
			{
				var table = this.Data as DataTable;
				if (table != null)
				{
					foreach (DataColumn column in table.Columns)
						yield return column.ColumnName;
				}
				else
				{
					var rowSet = this.Data as IRowSet;
					if (rowSet != null)
					{
						foreach (var column in rowSet.Table.Columns)
							yield return column.Name;
					}
				}
			}

			if (includeCalculated)
			{
				foreach (var column in this.CalculatedColumns)
					yield return column.Name;
			}
		}

		/// <summary> Gets the connection names of this layer set and of the sets above it. </summary>
		public IEnumerable<string> GetConnectionNames()
		{
			var set = this.ParentSet;
			while (set != null)
			{
				foreach (string name in set.ConnectionStrings.Keys)
					yield return name;

				// The walk climbs through the layer that owns each set; a set with no owning layer
				// is the top.
				if (set.AssociatedLayer == null)
					break;

				set = set.AssociatedLayer.ParentSet;
			}
		}

		/// <summary> Gets the projection names of this layer set and of the sets above it. </summary>
		public IEnumerable<string> GetProjectionNames()
		{
			var set = this.ParentSet;
			while (set != null)
			{
				foreach (string name in set.Projections.Keys)
					yield return name;

				if (set.AssociatedLayer == null)
					break;

				set = set.AssociatedLayer.ParentSet;
			}
		}

		/// <summary> Places images at the start of a line and then at every gap along it. </summary>
		public IEnumerable<ImageItem> GetImageItems(System.Windows.Point[] points, ImageWrapper image, Rectangle bounds, double scale, float firstScale)
		{
			// Only the first image takes firstScale; later images use scale 1. Points must hold at
			// least one element.
			var first = new ImageItem(new PointF((float)points[0].X, (float)points[0].Y), image, this, firstScale);
			if (this.AlignImageAlongObject && points.Length > 1)
				first.SetDirection((int)(points[1].X - points[0].X), (int)(points[1].Y - points[0].Y));
			yield return first;

			// A single point has no segments to walk.
			if (points.Length == 1)
				yield break;

			var segmentLengths = new double[points.Length - 1];
			double totalLength = 0d;
			for (int i = 0; i < segmentLengths.Length; i++)
			{
				double dx = points[i + 1].X - points[i].X;
				double dy = points[i + 1].Y - points[i].Y;
				segmentLengths[i] = Math.Sqrt(dx * dx + dy * dy);
				totalLength += segmentLengths[i];
			}

			double gap = this.MillimetresToPixels(this.ImageGap, scale);
			double travelled = gap;
			int segment = 0;
			double offset = gap;

			// Skips whole segments until the offset lies inside one, so offset always stays below
			// the current segment's length. Example: segments 3 and 4, gap 5: offset 5 passes
			// segment 0 and becomes 2 within segment 1.
			while (segment < segmentLengths.Length && offset >= segmentLengths[segment])
			{
				offset -= segmentLengths[segment];
				segment++;
			}

			// Stops once the travelled distance reaches the total length; images are spaced by the
			// gap measured along the line, not in a straight line.
			while (segment < segmentLengths.Length && travelled < totalLength)
			{
				// Linear interpolation within the current segment; offset divided by the segment
				// length gives the fraction along it.
				double x = points[segment].X + (points[segment + 1].X - points[segment].X) * offset / segmentLengths[segment];
				double y = points[segment].Y + (points[segment + 1].Y - points[segment].Y) * offset / segmentLengths[segment];

				// Points outside the bounds are skipped but still advance the walk, so spacing
				// stays even when the line leaves the view.
				if (bounds.Contains((int)x, (int)y))
				{
					var item = new ImageItem(new PointF((float)x, (float)y), image, this, 1f);
					if (this.AlignImageAlongObject)
						item.SetDirection((int)(points[segment + 1].X - points[segment].X), (int)(points[segment + 1].Y - points[segment].Y));
					yield return item;
				}

				travelled += gap;
				offset += gap;
				while (segment < segmentLengths.Length && offset >= segmentLengths[segment])
				{
					offset -= segmentLengths[segment];
					segment++;
				}
			}
		}

		/// <summary> Gets the geometries that intersect the bounds, followed by the loose geometries. </summary>
		public IEnumerable<Geometry> GetGeometriesIn(BoundingBox bounds)
		{
			var octree = this.geometryOctree;
			if (octree != null)
			{
				foreach (var geometry in octree.TouchingBounds(bounds))
				{
					// The octree may return candidates near the bounds, so each one is checked
					// against the exact bounds before it is yielded.
					if (geometry.Bounds().Intersects(bounds))
						yield return geometry;
				}
			}

			// Loose geometries are always yielded, whatever the bounds.
			foreach (var geometry in this.geometries)
				yield return geometry;
		}

		/// <summary> Gets the geometries that intersect the bounds, followed by the loose geometries. </summary>
		public IEnumerable<Geometry> GetGeometriesIn(BoundingBox bounds, double tolerance)
		{
			var octree = this.geometryOctree;
			if (octree != null)
			{
				foreach (var geometry in octree.TouchingBounds(bounds.Expand(tolerance)))
				{
					if (geometry.Bounds().Intersects(bounds))
						yield return geometry;
				}
			}

			foreach (var geometry in this.geometries)
				yield return geometry;
		}

		/// <summary> Gets the geometries held in the data. </summary>
		public IEnumerable<Geometry> GetGeometries(object data)
		{
			var table = data as DataTable;
			if (table != null)
			{
				// The lock is held for the whole enumeration, including while the caller handles
				// each yielded item.
				lock (table)
				{
					if (table.Rows.Count == 0)
						yield break;

					var geometryColumns = new List<int>();
					for (int i = 0; i < table.Columns.Count; i++)
					{
						if (table.Columns[i].DataType == typeof(Geometry))
							geometryColumns.Add(i);
					}

					for (int r = 0; r < table.Rows.Count; r++)
					{
						var row = table.Rows[r];
						// Reading values of deleted or detached rows would throw, so these rows
						// are skipped.
						if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
							continue;

						for (int c = 0; c < geometryColumns.Count; c++)
						{
							var geometry = row[geometryColumns[c]] as Geometry;
							// Links the geometry to its row only the first time, so an existing
							// tag is never overwritten. Null cells are still yielded.
							if (geometry != null && geometry.Tag == null)
								geometry.Tag = row;
							yield return geometry;
						}
					}
				}
			}

			// A DataTable never reaches this point with data that is an IRowSet only if the
			// table's own branch ends first; the row set check runs after any table branch.
			var rowSet = data as IRowSet;
			if (rowSet != null)
			{
				lock (rowSet)
				{
					if (rowSet.Table.RowCount == 0L)
						yield break;

					var geometryColumns = new List<int>();
					for (int i = 0; i < rowSet.Table.Columns.Count; i++)
					{
						if (rowSet.Table.Columns[i].Type == typeof(Geometry))
							geometryColumns.Add(i);
					}

					foreach (var row in rowSet)
					{
						for (int c = 0; c < geometryColumns.Count; c++)
							yield return row.Values[geometryColumns[c]] as Geometry;
					}
				}
			}
			else
			{
				var dataSet = data as DataSet;
				if (dataSet != null)
				{
					foreach (DataTable childTable in dataSet.Tables)
					{
						foreach (var geometry in this.GetGeometries(childTable))
							yield return geometry;
					}
				}
				else
				{
					var grid = data as GridZ;
					if (grid != null)
						yield return grid;
					else if (!(data is IDynamicData))
					{
						var list = data as IList;
						if (list != null)
						{
							// The cast in foreach throws if the list holds an item that is not a
							// Geometry.
							foreach (Geometry geometry in list)
								yield return geometry;
						}
					}
				}
			}
		}

		/// <summary> Gets the parent-relative forms of a path, from the file name upwards. </summary>
		private static IEnumerable<string> GetPathSuffixes(string path)
		{
			string fileName = System.IO.Path.GetFileName(path);
			string directory = System.IO.Path.GetDirectoryName(path);
			string relative = string.Empty;

			// Example: "a\b\c.txt" yields "c.txt", then "b\c.txt"; the form with the root
			// directory is never yielded.
			while (!string.IsNullOrEmpty(directory))
			{
				yield return System.IO.Path.Combine(relative, fileName);

				relative = System.IO.Path.Combine(System.IO.Path.GetFileName(directory), relative);
				directory = System.IO.Path.GetDirectoryName(directory);
			}
		}

		/// <summary> Gets this layer if selected, followed by the selected child layers. </summary>
		public IEnumerable<Layer> GetSelectedLayers()
		{
			if (this.IsSelected)
				yield return this;

			// The child query is passed true, which its name suggests includes deeper descendants.
			foreach (var layer in this.Children.GetSelected(true))
				yield return layer;
		}

		/// <summary> Gets the ancestors of this layer, nearest first. </summary>
		public IEnumerable<Layer> GetAncestors()
		{
			for (var layer = this.Parent; layer != null; layer = layer.Parent)
				yield return layer;
		}

	}
}

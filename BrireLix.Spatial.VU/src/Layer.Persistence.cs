using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// The rest of Layer that no other piece holds: change tracking, disposal, XML persistence,
	/// bounds and the geometry enumeration the view draws from.
	/// </summary>
	public partial class Layer
	{
		/// <summary>Sets a layer or theme field and marks the layer changed when the value differs.</summary>
		public void SetValue<T>(ref T field, T value)
		{
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				field = value;
				isDirty = true;
				isThemeDirty = true;
			}
		}

		public bool IsModified() => isDirty || (childSet != null && childSet.IsModified());

		public void SetBaseline(bool recursive)
		{
			isDirty = false;
			if (recursive)
			{
				childSet?.SetBaseline(true);
			}
		}

		public void Dispose()
		{
			thumbNail?.Dispose();
			lastThumbNail?.Dispose();
			ClearData();
		}

		/// <summary>The geometries of the layer's data (a table's geometry columns, a row set, a list, a grid).</summary>
		public IEnumerable<Geometry> AllGeometries => GetGeometries(Data).Where(g => g != null);

		/// <summary>Union of the bounds of the layer's geometries; Empty when it has none.</summary>
		public BoundingBox Bounds()
		{
			BoundingBox b = new BoundingBox { Empty = true };
			foreach (Geometry g in AllGeometries)
			{
				BoundingBox gb = g.Bounds();
				if (gb.Empty) continue;
				if (b.Empty) b = gb;
				else b.UnionWithBox(gb);
			}
			return b;
		}

		public void WriteXML(XmlWriter xw, bool serializeData)
		{
			xw.WriteStartElement("layer");
			xw.WriteAttributeString("key", Key ?? string.Empty);
			xw.WriteAttributeString("visible", Visible.ToString());
			xw.WriteAttributeString("selectable", Selectable.ToString());
			xw.WriteAttributeString("snapable", Snapable.ToString());
			xw.WriteAttributeString("showInLegend", ShowInLegend.ToString());
			xw.WriteAttributeString("description", Description ?? string.Empty);
			xw.WriteAttributeString("sourcePath", SourcePath);
			xw.WriteAttributeString("connectionString", ConnectionString ?? string.Empty);
			xw.WriteAttributeString("commandText", CommandText ?? string.Empty);
			xw.WriteAttributeString("dimension", Dimension.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// A loader is kept by its type, so reading builds it again and it loads from the source named above.
			if (!(loader is NullLayerLoader))
			{
				xw.WriteAttributeString("loader", loader.GetType().FullName + ", " + loader.GetType().Assembly.GetName().Name);
			}
			Themes.WriteXML(xw, serializeData);
			if (childSet != null && childSet.Count > 0)
			{
				childSet.WriteXML(xw, serializeData);
			}
			// Rows that no loader can bring back are written with the session.
			if (serializeData && loader is NullLayerLoader && Data is DataTable table)
			{
				WriteData(xw, table);
			}
			xw.WriteEndElement();
		}

		/// <summary>The table as the table writer writes it, with its geometry columns as well known binary.</summary>
		private static void WriteData(XmlWriter xw, DataTable table)
		{
			var plain = new DataTable("row");
			var shapes = new List<string>();
			foreach (DataColumn c in table.Columns)
			{
				bool shape = c.DataType == typeof(Geometry);
				if (shape) shapes.Add(c.ColumnName);
				plain.Columns.Add(c.ColumnName, shape ? typeof(byte[]) : c.DataType);
			}
			foreach (DataRow r in table.Rows)
			{
				if (r.RowState == DataRowState.Deleted) continue;
				object[] values = r.ItemArray;
				for (int i = 0; i < values.Length; i++)
				{
					if (values[i] is Geometry g) values[i] = g.AsBinary().Value;
				}
				plain.Rows.Add(values);
			}
			xw.WriteStartElement("data");
			xw.WriteAttributeString("name", table.TableName);
			xw.WriteAttributeString("geometryColumns", string.Join(",", shapes));
			plain.WriteXml(xw, XmlWriteMode.WriteSchema);
			xw.WriteEndElement();
		}

		private static DataTable ReadData(XmlNode xn)
		{
			var plain = new DataTable();
			plain.ReadXml(new XmlNodeReader(xn.FirstChild));
			var shapes = XmlHelper.Attribute(xn, "geometryColumns", string.Empty).Split(',');
			var table = new DataTable(XmlHelper.Attribute(xn, "name", string.Empty));
			foreach (DataColumn c in plain.Columns)
			{
				table.Columns.Add(c.ColumnName, shapes.Contains(c.ColumnName) ? typeof(Geometry) : c.DataType);
			}
			foreach (DataRow r in plain.Rows)
			{
				object[] values = r.ItemArray;
				for (int i = 0; i < values.Length; i++)
				{
					if (values[i] is byte[] wkb && table.Columns[i].DataType == typeof(Geometry)) values[i] = Geometry.FromWKB(wkb);
				}
				table.Rows.Add(values);
			}
			return table;
		}

		public void ReadXML(XmlNode xn)
		{
			Visible = XmlHelper.AttributeBool(xn, "visible", true);
			Selectable = XmlHelper.AttributeBool(xn, "selectable", true);
			Snapable = XmlHelper.AttributeBool(xn, "snapable", true);
			ShowInLegend = XmlHelper.AttributeBool(xn, "showInLegend", true);
			Description = XmlHelper.Attribute(xn, "description", string.Empty);
			SourcePath = XmlHelper.Attribute(xn, "sourcePath", string.Empty);
			ConnectionString = XmlHelper.Attribute(xn, "connectionString", string.Empty);
			CommandText = XmlHelper.Attribute(xn, "commandText", string.Empty);
			Dimension = XmlHelper.AttributeInt(xn, "dimension", Dimension);
			XmlNode themes = xn.SelectSingleNode("LayerThemeSet");
			if (themes != null)
			{
				Themes.ReadXML(themes);
			}
			XmlNode children = xn.SelectSingleNode("layers");
			if (children != null)
			{
				childSet.ReadXML(children);
			}
			XmlNode rows = xn.SelectSingleNode("data");
			if (rows != null)
			{
				Data = ReadData(rows);
			}
			string loaderType = XmlHelper.Attribute(xn, "loader", string.Empty);
			if (loaderType.Length > 0)
			{
				Loader = (ILayerLoader)Activator.CreateInstance(Type.GetType(loaderType, true));
				Loader.Layer = this;
				Load();
			}
		}
	}
}

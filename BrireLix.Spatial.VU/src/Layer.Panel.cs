// Layer members the layer panel (026 ucLayerSet) reads and sets: the saved file path, read-only and
// publish flags, the current theme's image column, transparency and heat-map colours, counts,
// bookmarks, theme refreshes and the make-internal / new-keys / relative-paths operations.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU.Filtering;

namespace BrireLix.Spatial.VU
{
	/// <summary>Saves the layer through its loader to the loader's own source.</summary>
	public static class LayerLoaderSaving
	{
		public static void Save(this ILayerLoader loader) => loader.Save(null, null, null);
	}

	public partial class Layer
	{
		private ViewStateList bookmarks;

		/// <summary>The file the layer was read from and is saved to (SourcePath).</summary>
		public string Path { get => SourcePath; set => SourcePath = value; }

		/// <summary>The layer may not be edited through the viewer.</summary>
		public bool IsReadOnly { get; set; }
		/// <summary>Published copies of the layer are read-only.</summary>
		public bool PublishReadOnly { get; set; }
		/// <summary>Published copies of the layer's data are read-only.</summary>
		public bool PublishDataReadOnly { get; set; }

		public string ImageColumn { get => CurrentTheme.ImageColumn; set => CurrentTheme.ImageColumn = value; }
		public float Transparency { get => CurrentTheme.Transparency; set => CurrentTheme.Transparency = value; }
		public System.ComponentModel.BindingList<LayerThemeItem> HeatMapColours => CurrentTheme.HeatMapColours;

		/// <summary>The layer's own view bookmarks.</summary>
		public ViewStateList Bookmarks => bookmarks ?? (bookmarks = new ViewStateList());

		public int TotalCount => RecordCount();
		public int VisibleCount => AllGeometries.Count(g => g.Visible);

		/// <summary>The layer has changes not yet saved.</summary>
		public bool DataDirty => isDirty;

		/// <summary>A filter form filters the layer's rows.</summary>
		public bool IsFiltered()
		{
			IEnumerable<IFormDataFilter> filters = Data is DataTable dt ? Manager.GetFilterFormsFor(dt)
				: Data is IRowSet rs ? Manager.GetFilterFormsFor(rs) : null;
			return filters != null && filters.Any();
		}

		/// <summary>Shows and counts the records again after the theme changed.</summary>
		public void UpdateTheme() => Manager.UpdateLayerVisibility(this);

		/// <summary>Gives the string theme one item per text value of the colour column, dropping values no record holds.</summary>
		public string RefreshStringTheme()
		{
			StringThemeMapper mapper = StringColourMapper;
			string column = (ColourColumn ?? string.Empty).Trim('[', ']');
			if (mapper == null || column.Length == 0 || !(Data is DataTable dt)) return null;
			var values = new List<string>();
			foreach (DataRow row in dt.Rows)
			{
				if (row.RowState == DataRowState.Deleted) continue;
				object v = ColumnValue(column, row);
				string s = v == null || v == DBNull.Value ? string.Empty : v.ToString();
				if (!values.Contains(s, StringComparer.OrdinalIgnoreCase)) values.Add(s);
			}
			foreach (LayerThemeItem item in mapper.Where(i => !values.Contains(i.StringMapped ?? string.Empty, StringComparer.OrdinalIgnoreCase)).ToList())
				mapper.Remove(item);
			foreach (string s in values.Where(s => mapper.MapItem(s) == null))
				mapper.Add(new LayerThemeItem(this) { StringMapped = s, Description = s, Colour = DefaultColour });
			return null;
		}

		/// <summary>Spreads the number theme's first count stops evenly from the colour column's least to its greatest value.</summary>
		public void RefreshNumberThemeBestFit(int count)
		{
			string column = (ColourColumn ?? string.Empty).Trim('[', ']');
			if (NumberColourMapper == null || column.Length == 0 || !(Data is DataTable dt)) return;
			var numbers = dt.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
				.Select(r => ColumnValue(column, r)).Where(DataSourceComputedValue.IsNumeric).Select(Convert.ToDouble).ToList();
			var stops = NumberColourMapper.Items.Where(i => i.NumberMapped.HasValue).OrderBy(i => i.NumberMapped).Take(count).ToList();
			if (numbers.Count == 0 || stops.Count == 0) return;
			double min = numbers.Min(), max = numbers.Max();
			for (int i = 0; i < stops.Count; i++)
				stops[i].NumberMapped = stops.Count == 1 ? min : min + (max - min) * i / (stops.Count - 1);
			NumberColourMapper.Items.ReIndex();
			NumberColourMapper.RegenerateDescriptions();
		}

		/// <summary>New unique keys for the layer and its descendants (a pasted copy beside its original).</summary>
		public void MakeNewKeys()
		{
			key = Guid.NewGuid().ToString();
			foreach (Layer child in Children.ItemsPlusDescendents) child.key = Guid.NewGuid().ToString();
		}

		/// <summary>Keeps the layer's current rows as its own data: the raw-data loader replaces its source.</summary>
		public void MakeInternal()
		{
			if (!(Data is DataTable)) throw new SpatialVUException("The layer has no table data");
			Loader = new NullLayerLoader { Layer = this };
			ConnectionString = string.Empty;
			CommandText = string.Empty;
			SetModified();
		}

		/// <summary>The layer as an XML document (the clipboard copy of a layer).</summary>
		public string ToString(bool serializeData)
		{
			var sb = new System.Text.StringBuilder();
			using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb, new System.Xml.XmlWriterSettings { Indent = true }))
			{
				xw.WriteStartDocument();
				WriteXML(xw, serializeData);
			}
			return sb.ToString();
		}

		/// <summary>A new layer of the manager read from the XML document ToString(bool) writes.</summary>
		public static Layer FromString(SceneManager manager, string xml)
		{
			var doc = new System.Xml.XmlDocument();
			doc.LoadXml(xml);
			// Built as the layer-file loader builds one (SceneManager.LoadLayerFile): named, then read.
			var layer = new Layer(manager, XmlHelper.Attribute(doc.DocumentElement, "name", string.Empty), (LayerSet)null, true);
			layer.ReadXML(doc.DocumentElement);
			return layer;
		}

		/// <summary>The layer's file path made relative to the folder when it lies under it (undone by MakeImagePathsAbsolute).</summary>
		public void MakeImagePathsRelative(string directory) => SourcePath = RelativeTo(directory, SourcePath);
	}
}

// Layer members the layer properties panel (026 ucLayerProperties) reads and sets: the current theme's
// thickness, image scaling, line, grid, heat-map, scene-tip and text settings, the layer's lock and
// create-dialog flags, its new-row script, the named connections and projections of the sets above it,
// and the number theme filled from the colour column; the step number mapper the panel switches to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Xml;
using BrireLix.Spatial.VU.Aggregation;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		public string ThicknessColumn { get => CurrentTheme.ThicknessColumn; set => CurrentTheme.ThicknessColumn = value; }
		public float MinThickness { get => CurrentTheme.MinThickness; set => CurrentTheme.MinThickness = value; }
		public float MaxThickness { get => CurrentTheme.MaxThickness; set => CurrentTheme.MaxThickness = value; }
		public double ThicknessMinValue { get => CurrentTheme.ThicknessMinValue; set => CurrentTheme.ThicknessMinValue = value; }
		public double ThicknessMaxValue { get => CurrentTheme.ThicknessMaxValue; set => CurrentTheme.ThicknessMaxValue = value; }
		public string ImageSizeColumn { get => CurrentTheme.ImageSizeColumn; set => CurrentTheme.ImageSizeColumn = value; }
		public double ImageScaleMinValue { get => CurrentTheme.ImageScaleMinValue; set => CurrentTheme.ImageScaleMinValue = value; }
		public double ImageScaleMaxValue { get => CurrentTheme.ImageScaleMaxValue; set => CurrentTheme.ImageScaleMaxValue = value; }
		public bool ShowEndImageIfClosed { get => CurrentTheme.ShowEndImageIfClosed; set => CurrentTheme.ShowEndImageIfClosed = value; }
		public string SceneTip { get => CurrentTheme.SceneTip; set => CurrentTheme.SceneTip = value; }
		public bool ShowSceneTip { get => CurrentTheme.ShowSceneTip; set => CurrentTheme.ShowSceneTip = value; }
		public LinePattern LinePattern { get => CurrentTheme.LinePattern; set => CurrentTheme.LinePattern = value; }
		public float LineDashLength { get => CurrentTheme.LineDashLength; set => CurrentTheme.LineDashLength = value; }
		public float LineSpaceLength { get => CurrentTheme.LineSpaceLength; set => CurrentTheme.LineSpaceLength = value; }
		public GridZ.PresentationStyles GridDisplay { get => CurrentTheme.GridDisplay; set => CurrentTheme.GridDisplay = value; }
		public GridZ.PresentationStyles SelectedGridDisplay { get => CurrentTheme.SelectedGridDisplay; set => CurrentTheme.SelectedGridDisplay = value; }
		public double SelectedThickness { get => CurrentTheme.SelectedThickness; set => CurrentTheme.SelectedThickness = value; }
		public bool FillSelected { get => CurrentTheme.FillSelected; set => CurrentTheme.FillSelected = value; }
		public int AnnotationPriority { get => CurrentTheme.AnnotationPriority; set => CurrentTheme.AnnotationPriority = value; }
		public double MinimumScaleText { get => CurrentTheme.MinimumScaleText; set => CurrentTheme.MinimumScaleText = value; }
		public bool UniqueTextLabels { get => CurrentTheme.UniqueTextLabels; set => CurrentTheme.UniqueTextLabels = value; }
		public AggregationEnum HeatMapAggregation { get => CurrentTheme.HeatMapAggregation; set => CurrentTheme.HeatMapAggregation = value; }
		public int HeatMapXCells { get => CurrentTheme.HeatMapXCells; set => CurrentTheme.HeatMapXCells = value; }
		public int HeatMapYCells { get => CurrentTheme.HeatMapYCells; set => CurrentTheme.HeatMapYCells = value; }
		public BrireLix.Spatial.ViewRenderer.DrapeSet DrapeSet => CurrentTheme.DrapeSet;

		/// <summary>The layer's editable flag may not be changed.</summary>
		public bool Locked { get; set; }
		/// <summary>The properties dialog opens when the layer is added.</summary>
		public bool ShowDialogOnCreate { get; set; }
		/// <summary>Script run when a row is added.</summary>
		public string RowNewScript { get; set; } = string.Empty;

		/// <summary>The topmost layer set holding the layer is read-only.</summary>
		public bool TopLevelLayerSetReadonly
		{
			get
			{
				LayerSet top = ParentSet;
				while (top?.AssociatedLayer?.ParentSet != null) top = top.AssociatedLayer.ParentSet;
				return top != null && top.IsReadOnly;
			}
		}

		/// <summary>Names of the connections of the layer's set and the sets above it.</summary>
		public IEnumerable<string> ContextConnectionStrings => GetConnectionNames();
		/// <summary>Names of the projections of the layer's set and the sets above it.</summary>
		public IEnumerable<string> ContextProjections => GetProjectionNames();

		/// <summary>The projection definition named in the layer's set or a set above it (spaces in the name aside), else null.</summary>
		public string LookupProjection(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			for (var set = ParentSet; set != null; set = set.AssociatedLayer?.ParentSet)
			{
				if (set.Projections.TryGetValue(name, out string value))
					return value;
				// The projection editor hands names on without their spaces.
				foreach (var p in set.Projections)
					if (string.Equals(p.Key.Replace(" ", ""), name.Replace(" ", ""), StringComparison.OrdinalIgnoreCase))
						return p.Value;
			}
			return null;
		}

		/// <summary>
		/// Gives the number theme count stops spread evenly from the colour column's least to its greatest value,
		/// coloured along the theme's current first and last colours. Returns an error text, or null when done.
		/// </summary>
		public string RefreshNumberTheme(int count)
		{
			string column = (ColourColumn ?? string.Empty).Trim('[', ']');
			if (!(Data is DataTable dt))
				return "The layer has no table data";
			var numbers = dt.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
				.Select(r => ColumnValue(column, r)).Where(DataSourceComputedValue.IsNumeric).Select(Convert.ToDouble).ToList();
			if (numbers.Count == 0)
				return "No numbers in " + column;
			NumberThemeList items = NumberColourMapper.Items;
			SVUColor from = items.Count > 0 ? items.Values[0].Colour : SVUColor.FromArgb(0, 0, 255);
			SVUColor to = items.Count > 1 ? items.Values[items.Count - 1].Colour : SVUColor.FromArgb(255, 0, 0);
			double min = numbers.Min(), max = numbers.Max();
			count = Math.Max(1, count);
			items.Clear();
			for (int i = 0; i < count; i++)
			{
				double value = count == 1 ? min : min + (max - min) * i / (count - 1);
				items.Add(new LayerThemeItem(this) { NumberMapped = value, Colour = count == 1 ? from : SVUColor.Interpolate(from, to, 0, count - 1, i) });
			}
			items.ReIndex();
			// Descriptions and icons follow when the theme is saved with its number format (ucLayerProperties).
			return null;
		}
	}

	public static class StringThemeMapperSorting
	{
		/// <summary>Sorts the string theme by its mapped text (the panel's sort buttons).</summary>
		public static void ApplySort(this StringThemeMapper mapper, PropertyDescriptor property, ListSortDirection direction)
			=> ((IBindingList)mapper).ApplySort(property, direction);
	}

	/// <summary>
	/// Maps numbers to colours in steps: a value takes the colour of the stop at or below it (no blending);
	/// values below the first stop take the first stop's colour.
	/// </summary>
	public class StepColourMapper : INumberColourMapper
	{
		private readonly LinearColourMapper stops;

		public StepColourMapper(Layer layer) { stops = new LinearColourMapper(layer); }

		public Layer Layer => stops.Layer;
		public NumberThemeList Items { get => stops.Items; set => stops.Items = value; }

		public SVUColor Map(double? value) => MapItem(value).Colour;
		public LayerThemeItem MapItem(double? value) => stops.MapItem(value);

		public void WriteXML(XmlWriter xw)
		{
			xw.WriteStartElement("NumberColourMapper");
			xw.WriteAttributeString("Type", GetType().Assembly.FullName.Split(',')[0]);
			xw.WriteAttributeString("Class", GetType().FullName);
			foreach (LayerThemeItem item in Items)
			{
				xw.WriteStartElement("Map");
				XmlHelper.WriteAttribute(xw, "Number", item.NumberMapped);
				xw.WriteAttributeString("Visible", item.Visible.ToString());
				xw.WriteAttributeString("Colour", XmlHelper.ColorToString(item.Colour));
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
		}

		public void ReadXML(XmlNode xn, bool isForLayerTheme) => stops.ReadXML(xn, isForLayerTheme);
		public void RegenerateDescriptions() => stops.RegenerateDescriptions();

		public void RegenerateIcons()
		{
			foreach (LayerThemeItem item in Items)
				item.MakeThumbnailFromColour(item.Colour.Color(), 16, 16);
		}

		public void DrawThumbnail(Graphics g, int index, int left, int top, int width, int height)
		{
			using (var brush = new SolidBrush(Items[Items.Key(index)].Colour.Color()))
				g.FillRectangle(brush, new Rectangle(left, top, width, height));
		}

		/// <summary>Replaces the stops with the colour codes 1 to 16, one basic colour each (a code column coloured as in a mining package).</summary>
		public void SetDataMineColourMap()
		{
			Color[] colours = { Color.Black, Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta, Color.Cyan, Color.White,
				Color.Maroon, Color.Green, Color.Navy, Color.Olive, Color.Purple, Color.Teal, Color.Silver, Color.Gray };
			Items.Clear();
			for (int i = 0; i < colours.Length; i++)
				Items.Add(new LayerThemeItem(Layer) { NumberMapped = i + 1, Colour = SVUColor.FromArgb(colours[i].R, colours[i].G, colours[i].B) });
			Items.ReIndex();
			RegenerateDescriptions();
			RegenerateIcons();
		}

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			using (XmlWriter xw = XmlWriter.Create(sb)) WriteXML(xw);
			return sb.ToString();
		}

		public IEnumerator<LayerThemeItem> GetEnumerator() => Items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
	}
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using BrireLix.Spatial.Tabular;
using Jint;
using BrireLix.Spatial.VU.Relations;

namespace BrireLix.Spatial.VU
{
	/// <summary>Most representative dimension of a layer's data (OGC geometry dimension).</summary>
	public static class GeoDataDimension
	{
		public const int Unknown = -1;
		public const int Point = 0;
		public const int Line = 1;
		public const int Surface = 2;
		public const int Volume = 3;
	}

	/// <summary>
	/// The Layer members that no piece of the class holds, written from their callers: the
	/// current theme's settings shown on the layer, selection, editing of the layer's table,
	/// source settings and lookups.
	/// </summary>
	public partial class Layer
	{
		#region Current theme settings
		public bool AlignEndImage { get => CurrentTheme.AlignEndImage; set => CurrentTheme.AlignEndImage = value; }
		public bool AlignImageAlongObject { get => CurrentTheme.AlignImageAlongObject; set => CurrentTheme.AlignImageAlongObject = value; }
		public bool AlignStartImage { get => CurrentTheme.AlignStartImage; set => CurrentTheme.AlignStartImage = value; }
		public bool AlignText { get => CurrentTheme.AlignText; set => CurrentTheme.AlignText = value; }
		public Color BorderColor { get => CurrentTheme.BorderColor; set => CurrentTheme.BorderColor = value; }
		public float BorderDashLength { get => CurrentTheme.BorderDashLength; set => CurrentTheme.BorderDashLength = value; }
		public float BorderDashSpaceLength { get => CurrentTheme.BorderDashSpaceLength; set => CurrentTheme.BorderDashSpaceLength = value; }
		public LinePattern BorderPattern { get => CurrentTheme.BorderPattern; set => CurrentTheme.BorderPattern = value; }
		public double BorderWidth { get => CurrentTheme.BorderWidth; set => CurrentTheme.BorderWidth = value; }
		public IChartProvider ChartProvider { get => CurrentTheme.ChartProvider; set => CurrentTheme.ChartProvider = value; }
		public bool ChartVisible { get => CurrentTheme.ChartVisible; set => CurrentTheme.ChartVisible = value; }
		public SVUColor DefaultColour { get => CurrentTheme.DefaultColour; set => CurrentTheme.DefaultColour = value; }
		public ImageWrapper DefaultImage { get => CurrentTheme.DefaultImage; set => CurrentTheme.DefaultImage = value; }
		public ImageWrapper EndImage { get => CurrentTheme.EndImage; set => CurrentTheme.EndImage = value; }
		public Font Font { get => CurrentTheme.Font; set => CurrentTheme.Font = value; }
		public string HeatMapColumn { get => CurrentTheme.HeatMapColumn; set => CurrentTheme.HeatMapColumn = value; }
		public HorizontalPlacement HorizontalPlacement { get => CurrentTheme.HorizontalPlacement; set => CurrentTheme.HorizontalPlacement = value; }
		public double ImageGap { get => CurrentTheme.ImageGap; set => CurrentTheme.ImageGap = value; }
		public IDictionary<string, LayerThemeItem> ImageMap { get => CurrentTheme.ImageMap; set => CurrentTheme.ImageMap = value; }
		public float ImageScaleFrom { get => CurrentTheme.ImageScaleFrom; set => CurrentTheme.ImageScaleFrom = value; }
		public float ImageScaleTo { get => CurrentTheme.ImageScaleTo; set => CurrentTheme.ImageScaleTo = value; }
		public double LineWidth { get => CurrentTheme.LineWidth; set => CurrentTheme.LineWidth = value; }
		public double MaximumScale { get => CurrentTheme.MaximumScale; set => CurrentTheme.MaximumScale = value; }
		public double MinimumScale { get => CurrentTheme.MinimumScale; set => CurrentTheme.MinimumScale = value; }
		public INumberColourMapper NumberColourMapper { get => CurrentTheme.NumberColourMapper; set => CurrentTheme.NumberColourMapper = value; }
		public string NumberColourMapperFormatString { get => CurrentTheme.NumberColourMapperFormatString; set => CurrentTheme.NumberColourMapperFormatString = value; }
		public SVUColor SelectedColour { get => CurrentTheme.SelectedColour; set => CurrentTheme.SelectedColour = value; }
		public ImageWrapper SelectedImage { get => CurrentTheme.SelectedImage; set => CurrentTheme.SelectedImage = value; }
		public ImageWrapper StartImage { get => CurrentTheme.StartImage; set => CurrentTheme.StartImage = value; }
		public StringThemeMapper StringColourMapper { get => CurrentTheme.StringColourMapper; set => CurrentTheme.StringColourMapper = value; }
		public string TextColumn { get => CurrentTheme.TextColumn; set => CurrentTheme.TextColumn = value; }
		public HorizontalPlacement TextHorizontalPlacement { get => CurrentTheme.TextHorizontalPlacement; set => CurrentTheme.TextHorizontalPlacement = value; }
		public TextPlacementArray TextPlacements { get => CurrentTheme.TextPlacements; set => CurrentTheme.TextPlacements = value; }
		public VerticalPlacement TextVerticalPlacement { get => CurrentTheme.TextVerticalPlacement; set => CurrentTheme.TextVerticalPlacement = value; }
		public bool UseImageAsFill { get => CurrentTheme.UseImageAsFill; set => CurrentTheme.UseImageAsFill = value; }
		public VerticalPlacement VerticalPlacement { get => CurrentTheme.VerticalPlacement; set => CurrentTheme.VerticalPlacement = value; }
		public string ColourColumn { get => CurrentTheme.ColourColumn; set => CurrentTheme.ColourColumn = value; }
		public RenderAttributes DefaultRenderAttributes { get => CurrentTheme.DefaultRenderAttributes; set => CurrentTheme.DefaultRenderAttributes = value; }
		public RenderAttributes SelectedRenderAttributes { get => CurrentTheme.SelectedRenderAttributes; set => CurrentTheme.SelectedRenderAttributes = value; }
		public RenderAttributes BorderRenderAttributes { get => CurrentTheme.BorderRenderAttributes; set => CurrentTheme.BorderRenderAttributes = value; }
		public Color FontColour { get => CurrentTheme.FontColour; set => CurrentTheme.FontColour = value; }

		public GeoColumnSpecs ColumnSpecs { get => CurrentTheme.ColumnSpecs; set => CurrentTheme.ColumnSpecs = value; }
		#endregion

		/// <summary>Rebuilds what is derived from the data: the spatial index of its geometries (GetGeometriesIn), bounds and count.</summary>
		public void ReIndex()
		{
			bounds = BoundingBox.Null;
			geometryCount = -1;
			BoundingBox all = Bounds();
			geometryOctree = all.Empty ? null : new Octree<Geometry>(all.ExpandByFactor(0.01));
			if (geometryOctree != null) IndexGeometries();
		}

		public string Description { get => description; set => SetValue(ref description, value); }
		public string SourcePath { get => sourcePath; set => sourcePath = value ?? string.Empty; }
		public string ConnectionString { get; set; } = string.Empty;
		public string CommandText { get; set; } = string.Empty;
		/// <summary>The connection string as the loader uses it.</summary>
		public string MappedConnectionString => ConnectionString ?? string.Empty;
		public string SubstitutedCommandText() => CommandText ?? string.Empty;
		public string AssociatedPath() => string.IsNullOrEmpty(sourcePath) ? string.Empty : System.IO.Path.GetDirectoryName(sourcePath);
		public void MakeImagePathsAbsolute(string directory)
		{
			if (!string.IsNullOrEmpty(sourcePath) && !System.IO.Path.IsPathRooted(sourcePath)) sourcePath = System.IO.Path.Combine(directory, sourcePath);
		}

		/// <summary>The layer is selected in the layer list.</summary>
		public bool IsSelected { get; set; }
		public bool AllowGraphicEditing { get; set; } = true;
		public bool IsDataReadOnly { get; set; }
		public bool IsBackgroundLayer { get; set; }
		public bool Publish { get; set; } = true;
		/// <summary>Offset of the layer's images and labels, in inches.</summary>
		public double OffsetX { get; set; }
		public double OffsetY { get; set; }
		public ParameterSet Parameters => parameters;
		public ParameterSet GlobalParameters => engine?.Parameters ?? parameters;
		public BrireLix.Spatial.VU.Layers.CalculatedColumnList CalculatedColumns => calculatedColumns;
		public RelationList Relations => relationList ?? (relationList = new RelationList(this));
		public AffineTransformGroup InputTransform { get => inputTransform; set => inputTransform = value; }
		public BrireLix.Spatial.SqlServer.CoordinateTransformation CoordinateTransformation => coordinateTransform;
		// Layer.DataImport.cs's table import names the transformation field so.
		private BrireLix.Spatial.SqlServer.CoordinateTransformation coordinateTransformation { get => coordinateTransform; set => coordinateTransform = value; }
		public string ActualProjectionWKT() => string.IsNullOrEmpty(sourceProjectionWkt) ? engine?.ProjectionWKT ?? string.Empty : sourceProjectionWkt;
		public int Count => RecordCount();
		public LayerSet GetTopLevelLayerset() => TopLevelLayerSet;

		/// <summary>The geometries drawn in each scene at its last draw.</summary>
		public AttachedProperty<Scene.SceneSettings, IList<Geometry>> DisplayedGeometries => sceneGeometryProperty;

		public void SetModified() => isDirty = true;

		public void SetDefaultParameters()
		{
			parameters = new ParameterSet();
			foreach (var p in defaultParameters) parameters.Add(p);
		}

		/// <summary>Reports a change of the layer's data (columns added or removed).</summary>
		private void cni(object changed = null) => engine?.FireLayerDataChanged(this, EventArgs.Empty);

		/// <summary>Refreshes the loader's source and applies the themes' and filters' visibility to the features again.</summary>
		public void RefreshSource() { Loader?.RefreshSource(); Filtering.Manager.UpdateLayerVisibility(this); SourceRefreshed?.Invoke(this, EventArgs.Empty); }

		/// <summary>The layer that owns a table, row, row set or geometry, or null.</summary>
		public static Layer FromObject(object o)
		{
			switch (o)
			{
				case Layer l: return l;
				case Geometry g: return FromObject(g.Tag);
				case DataRow dr: return FromObject(dr.Table);
				case DataTable dt: return dt.ExtendedProperties["Layer"] as Layer;
				default: return null;
			}
		}

		/// <summary>Marks the table as this layer's, so rows and geometries lead back to it.</summary>
		internal void SetTableLayer(DataTable table) => table.ExtendedProperties["Layer"] = this;
		private void SetDataSetLayer(DataSet dataSet) => dataSet.ExtendedProperties["Layer"] = this;

		/// <summary>Marks the table with the projection its geometries stand in once imported; ComputeProjectionWKT reads it back (empty when unmarked).</summary>
		private void SetProjectionInfo(DataTable table, string wkt) => table.ExtendedProperties["ProjectionWKT"] = wkt;
		private string ComputeProjectionWKT(DataTable table) => table.ExtendedProperties["ProjectionWKT"] as string ?? string.Empty;

		public static Jint.Engine CreateScriptEngine() => new Jint.Engine(o => o.AllowClr(typeof(Geometry).Assembly));

		/// <summary>Adds a record holding the geometry to the layer's table; null when the layer has no table with a geometry column.</summary>
		public DataRow AddGeometry(Geometry g, Action<DataRow> setValues = null)
		{
			if (engine?.AddLayerRecordFunction != null) return engine.AddLayerRecordFunction(this, g, setValues);
			if (!(Data is DataTable table) || table.GetGeometryColumnIndex() < 0) return null;
			SetTableLayer(table);
			DataRow row = g.Tag as DataRow;
			if (row == null || row.Table != table || row.RowState == DataRowState.Detached && row.Table != table)
			{
				row = table.NewRow();
			}
			else if (row.RowState == DataRowState.Deleted)
			{
				row.RejectChanges();
				RefreshGeometry(g);
				return row;
			}
			row[table.GetGeometryColumnIndex()] = g;
			setValues?.Invoke(row);
			g.Tag = row;
			if (row.RowState == DataRowState.Detached) table.Rows.Add(row);
			RefreshGeometry(g);
			return row;
		}

		/// <summary>Deletes the record holding the geometry.</summary>
		public void DeleteGeometry(Geometry g)
		{
			if (g?.Tag is DataRow row && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached) row.Delete();
			RefreshGeometry(g);
		}

		/// <summary>The geometry changed: cached bounds are recomputed on next use.</summary>
		public void RefreshGeometry(Geometry g)
		{
			bounds = BoundingBox.Null;
			geometryCount = -1;
			isDirty = true;
			engine?.FireLayerDataChanged(this, EventArgs.Empty);
		}

		public void UpdateBounds(BoundingBox box, Geometry g) => RefreshGeometry(g);

		#region Selection
		public IList<Geometry> HighlightedGeometries() => AllGeometries.Where(g => g.Highlighted).ToList();
		public int HighlightedCount => AllGeometries.Count(g => g.Highlighted);

		public void SelectAll()
		{
			foreach (Geometry g in AllGeometries) if (g.Visible) g.Highlighted = true;
		}

		public void UnSelectAll(bool visibleOnly)
		{
			foreach (Geometry g in AllGeometries) if (!visibleOnly || g.Visible) g.Highlighted = false;
		}

		public void FlipSelection()
		{
			foreach (Geometry g in AllGeometries) if (g.Visible) g.Highlighted = !g.Highlighted;
		}
		#endregion

		#region Themes
		public bool HasThematics() => CurrentTheme != null && CurrentTheme.ActiveThemeItems.Any();

		public void ResetThemeCounts()
		{
			foreach (LayerThemeItem item in CurrentTheme.ActiveThemeItems)
			{
				item.Count = 0;
				item.VisibleCount = 0;
				item.Geometries.Clear();
			}
		}

		/// <summary>The theme item colouring the record: its text value in the string mapping, else its number in the number mapping.</summary>
		public LayerThemeItem ThemeItemFor(object row)
		{
			LayerTheme t = CurrentTheme;
			if (t == null || string.IsNullOrEmpty(t.ColourColumn)) return null;
			object v = ColumnValue(t.ColourColumn.Trim('[', ']'), row);
			if (v == null || v == DBNull.Value) return null;
			if (t.StringColourMapper != null && t.StringColourMapper.Count > 0) return t.StringColourMapper.MapItem(v.ToString());
			if (t.NumberColourMapper != null && DataSourceComputedValue.IsNumeric(v)) return t.NumberColourMapper.MapItem(Convert.ToDouble(v));
			return null;
		}

		/// <summary>Shows the record's geometry when it passes the filters (filtered) and its theme item is shown, else hides it; counts it against its theme item.</summary>
		public void SetGeometryAttributesFromTable(object row, bool count, bool filtered)
		{
			Geometry g = null;
			if (row is DataRow dr)
			{
				int gi = dr.Table.GetGeometryColumnIndex();
				g = gi < 0 ? null : dr[gi] as Geometry;
			}
			LayerThemeItem item = ThemeItemFor(row);
			bool visible = filtered && (item == null || item.Visible);
			if (g != null) g.Visible = visible;
			if (count && item != null)
			{
				item.Count++;
				if (visible) item.VisibleCount++;
				if (g != null) item.Geometries.Add(g);
			}
		}

		/// <summary>The attributes a geometry is drawn with: selected, themed colour (a number theme's mapped from the record's value), or the theme's default.</summary>
		public RenderAttributes RenderAttributesFor(Geometry g)
		{
			if (g.Highlighted) return SelectedRenderAttributes;
			LayerThemeItem item = ThemeItemFor(g.Tag);
			if (item == null) return DefaultRenderAttributes;
			RenderAttributes ra = DefaultRenderAttributes.Clone();
			LayerTheme t = CurrentTheme;
			ra.Colour = t.StringColourMapper != null && t.StringColourMapper.Count > 0 ? item.Colour : t.NumberColourMapper.Map(Convert.ToDouble(ColumnValue(t.ColourColumn.Trim('[', ']'), g.Tag)));
			return ra;
		}
		#endregion
	}
}

// Named by Layer.DataImport.cs's usings; no type of this suite stands in them.
namespace BrireLix.Spatial.Files.Tiff { }

namespace BrireLix.Spatial.VU
{
	/// <summary>Layer data made of image placements; such a layer is drawn as points.</summary>
	public class ImageAllocation
	{
	}
}

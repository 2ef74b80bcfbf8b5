/*
 * Legend measures and draws a legend box for the scene's layers through an IViewRenderer, and
 * saves or loads its settings as XML. Compute walks the layer tree with CountLayers to count rows
 * and size the label column. Draw calls Compute first, then places the box, draws the frame and
 * title, and walks the layers again through DrawLayerEntry and DrawChildren, which share a row
 * counter passed by ref. Both walks use the same per-layer order of content (theme name, then
 * image map, string mapper or number mapper, then chart). Scene must be set before Compute or
 * Draw, because both read scene.RenderProps and scene.Engine.
 */
using System;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Xml;
using System.Collections.Generic;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.ViewRenderer;

namespace BrireLix.Spatial.VU;

public class Legend
{
	private Font titleFont = new Font("Arial", 12f);

	private Font font = new Font("Arial", 8f);

	private string title = "Legend";

	private Pen borderPen = new Pen(Color.LightGray, 2f);

	/// <summary>
	/// Only Draw reads this: its width anchors right alignment, and its size scaled by UPIX or UPIY
	/// over 100 limits how far the box may reach before it is shifted back.
	/// </summary>
	private Size printAreaSize;

	private Color titleColour = Color.Gray;

	private Color legendColour = Color.Gray;

	private Color themeColour = Color.Gray;

	private Color backgroundColour = Color.White;

	private AlignmentEnum alignment;

	/// <summary>
	/// Offset of the box from the drawing origin; Draw can rewrite this field when the box
	/// overflows, so the shift carries into later draws, CopySettings and WriteXML.
	/// </summary>
	private Point location = new Point(5, 5);

	private bool visible;

	/// <summary>
	/// Width is the label column and height is the height of every row; Compute resets it, and
	/// MeasureLabel only ever grows it.
	/// </summary>
	private SizeF labelSize;

	private int layerRows;

	private int titleHeight;

	/// <summary>
	/// Converted to device units by dividing by 10 and by 2.54 and multiplying by UPIX;
	/// legendItemWidth goes through the same conversion.
	/// </summary>
	private int levelIndent = 5;

	private int legendItemWidth = 10;

	/// <summary>
	/// Set by Compute to 8 plus the title height plus, for each row, the row height as measured so
	/// far, so rows counted before a taller label add less.
	/// </summary>
	private double legendHeight = 16.0;

	private double legendWidth = 16.0;

	private SceneSettings scene;

	public Font TitleFont
	{
		get
		{
			return titleFont;
		}
		set
		{
			titleFont = value;
		}
	}

	public Font Font
	{
		get
		{
			return font;
		}
		set
		{
			font = value;
		}
	}

	public string Title
	{
		get
		{
			return title;
		}
		set
		{
			title = value;
		}
	}

	public Pen BorderPen
	{
		get
		{
			return borderPen;
		}
		set
		{
			borderPen = value;
		}
	}

	public Size PrintAreaSize
	{
		get
		{
			return printAreaSize;
		}
		set
		{
			printAreaSize = value;
		}
	}

	public Color TitleColour
	{
		get
		{
			return titleColour;
		}
		set
		{
			titleColour = value;
		}
	}

	public Color LegendColour
	{
		get
		{
			return legendColour;
		}
		set
		{
			legendColour = value;
		}
	}

	public Color ThemeColour
	{
		get
		{
			return themeColour;
		}
		set
		{
			themeColour = value;
		}
	}

	public Color BackgroundColour
	{
		get
		{
			return backgroundColour;
		}
		set
		{
			backgroundColour = value;
		}
	}

	public Point Location
	{
		get
		{
			return location;
		}
		set
		{
			location = value;
		}
	}

	public AlignmentEnum Alignment
	{
		get
		{
			return alignment;
		}
		set
		{
			alignment = value;
		}
	}

	public bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			visible = value;
		}
	}

	public int LevelIndent
	{
		get
		{
			return levelIndent;
		}
		set
		{
			levelIndent = value;
		}
	}

	public SizeF LabelSize => labelSize;

	public int LegendItemWidth
	{
		get
		{
			return legendItemWidth;
		}
		set
		{
			legendItemWidth = value;
		}
	}

	public int LayerRows => layerRows;

	public int TitleHeight => titleHeight;

	public double LengendHeight => legendHeight;

	public double LegendWidth => legendWidth;

	public SceneSettings Scene
	{
		get
		{
			return scene;
		}
		set
		{
			scene = value;
		}
	}

	public Legend(SceneSettings scene = null)
	{
		this.scene = scene;
	}

	/// <summary>
	/// Widens labelSize to the offset plus the text width, and raises its height to the tallest
	/// text seen; neither value ever shrinks here.
	/// </summary>
	private void MeasureLabel(IViewRenderer vr, int offset, string text)
	{
		SizeF sizeF = vr.MeasureString(text, font);
		float val = (float)offset + sizeF.Width;
		if (sizeF.Height > labelSize.Height)
		{
			labelSize.Height = sizeF.Height;
		}
		if (val > labelSize.Width)
		{
			labelSize.Width = val;
		}
	}

	/// <summary>
	/// Sizes the legend without drawing: it resets the sizes, measures the title, lets CountLayers
	/// add every row, then adds padding and derives the width.
	/// </summary>
	public void Compute(IViewRenderer vr)
	{
		LegendDrawState state;
		state.Owner = this;
		state.Renderer = vr;
		legendWidth = 16.0;
		legendHeight = 8.0;
		// With levelIndent 5 and UPIX 96 this gives 5 / 10 / 2.54 * 96 = 18.9, truncated to 18.
		state.Indent = (int)((double)levelIndent / 10.0 / 2.54 * scene.RenderProps.UPIX);
		int itemWidth = (int)((double)legendItemWidth / 10.0 / 2.54 * scene.RenderProps.UPIX);
		SizeF titleSize = vr.MeasureString(title, TitleFont);
		titleHeight = (int)titleSize.Height;
		legendHeight += titleHeight;
		// The label column starts wide enough that, with the item column, the box fits the title;
		// a title narrower than the item column gives 0.
		labelSize = new SizeF(Math.Max(titleSize.Width - (float)itemWidth, 0f), 0f);
		layerRows = 0;
		CountLayers(scene.Engine.LayerSet, ref state);
		// Four units of padding so the longest label does not touch the divider line.
		labelSize.Width += 4f;
		SizeF legendSize = new SizeF(labelSize.Width + (float)itemWidth, labelSize.Height * (float)layerRows + (float)titleHeight);
		Point point = new Point(location.X + scene.RenderProps.DrawingOriginX, location.Y + scene.RenderProps.DrawingOriginY);
		// Only the width is kept; the location shifts the rectangle but does not change its size.
		legendWidth = new Rectangle(point, legendSize.ToSize()).Width;
	}

	/// <summary>
	/// Always recomputes sizes first, so changes to fonts, layers or settings show on the next call
	/// without a separate Compute.
	/// </summary>
	public void Draw(IViewRenderer vr)
	{
		Compute(vr);
		Point location = Location;
		int x = location.X;
		location = Location;
		int y = location.Y;
		// Right alignment measures X from the right edge: print width 800, X 5 and legend width
		// 150 put the box at 645.
		if (alignment == AlignmentEnum.Right)
		{
			x = (int)(printAreaSize.Width - location.X - legendWidth);
		}
		// With no rows counted nothing is drawn, not even the frame or title.
		if (layerRows == 0)
		{
			return;
		}
		int indent = (int)((double)levelIndent / 10.0 / 2.54 * scene.RenderProps.UPIX);
		// The item column is converted here with UPIY, while Compute converted it with UPIX.
		int itemWidth = (int)((double)legendItemWidth / 10.0 / 2.54 * scene.RenderProps.UPIY);
		SizeF sizeF = new SizeF(labelSize.Width + (float)itemWidth, labelSize.Height * (float)layerRows + (float)titleHeight);
		// For example a print height of 500 with UPIY 300 gives a limit of 1500.
		double maxHeight = (double)printAreaSize.Height * scene.RenderProps.UPIY / 100.0;
		double maxWidth = (double)printAreaSize.Width * scene.RenderProps.UPIX / 100.0;
		// The box is moved up by exactly its overflow, only when UPIY is above 100 and the whole
		// box fits within the limit; the field itself is changed.
		if (this.location.Y + legendHeight > maxHeight && scene.RenderProps.UPIY > 100.0 && legendHeight < maxHeight)
		{
			int shiftY = (int)Math.Round((double)this.location.Y + legendHeight - maxHeight);
			this.location.Y -= shiftY;
			y = this.location.Y;
		}
		// Same rule for width; x is then taken from the shifted field, replacing any right-aligned
		// value.
		if (this.location.X + legendWidth > maxWidth && scene.RenderProps.UPIX > 100.0 && legendWidth < maxWidth)
		{
			int shiftX = (int)Math.Round((double)this.location.X + legendWidth - maxWidth);
			this.location.X -= shiftX;
			x = this.location.X;
		}
		Point point = new Point(x + scene.RenderProps.DrawingOriginX, y + scene.RenderProps.DrawingOriginY);
		Rectangle rectangle = new Rectangle(point, sizeF.ToSize());
		legendWidth = rectangle.Width;
		vr.FillRectangle(new SolidBrush(backgroundColour), rectangle);
		vr.DrawRectangle(borderPen, rectangle);
		// Horizontal line under the title band, at the top plus titleHeight.
		vr.DrawLine(borderPen, new PointF(rectangle.Left, (float)rectangle.Top + (float)titleHeight), new PointF(rectangle.Right, (float)rectangle.Top + (float)titleHeight));
		vr.DrawString(title, titleFont, titleColour, 0, 0, Color.Empty, Color.Transparent, new PointF(rectangle.Left, rectangle.Top), 0, Color.Empty);
		// Vertical divider between the label column and the item column, running from the title
		// line to the bottom.
		vr.DrawLine(borderPen, new PointF((float)rectangle.Left + labelSize.Width, (float)rectangle.Top + (float)titleHeight), new PointF((float)rectangle.Left + labelSize.Width, rectangle.Bottom));
		int row = 0;
		// Top-level layers are gathered and then drawn from last to first, so the last layer in
		// the set takes the first row.
		List<Layer> list = new List<Layer>();
		foreach (Layer layer in scene.Engine.LayerSet)
		{
			if (layer.ActuallyVisible(scene) && layer.ShowInLegend && layer.Display)
			{
				list.Add(layer);
			}
		}
		for (int index = list.Count - 1; index >= 0; index--)
		{
			Layer topLayer = list[index];
			if (topLayer.ActuallyVisible(scene))
			{
				if (topLayer.ShowInLegend)
				{
					DrawLayerEntry(vr, indent, itemWidth, ref rectangle, ref row, topLayer);
				}
				if (topLayer.Children.Count > 0)
				{
					DrawChildren(topLayer, vr, indent, itemWidth, ref rectangle, ref row);
				}
			}
		}
	}

	/// <summary>
	/// Draws the children of a layer from last to first, each followed by its own children before
	/// the next sibling.
	/// </summary>
	private void DrawChildren(Layer parent, IViewRenderer vr, int indent, int itemWidth, ref Rectangle bounds, ref int row)
	{
		List<Layer> list = new List<Layer>();
		foreach (Layer child in parent.Children)
		{
			list.Add(child);
		}
		for (int index = list.Count - 1; index >= 0; index--)
		{
			if (list[index].ActuallyVisible(scene) && list[index].ShowInLegend)
			{
				DrawLayerEntry(vr, indent, itemWidth, ref bounds, ref row, list[index]);
				if (list[index].Children.Count > 0)
				{
					DrawChildren(list[index], vr, indent, itemWidth, ref bounds, ref row);
				}
			}
		}
	}

	/// <summary>
	/// Draws one layer's rows, starting at the shared row counter and advancing it once for every
	/// row drawn.
	/// </summary>
	private void DrawLayerEntry(IViewRenderer vr, int indent, int itemWidth, ref Rectangle bounds, ref int row, Layer layer)
	{
		// The row top is the title band plus whole rows: top 10, title 20, row 3 and row height 14
		// gives 72.
		int top = (int)((float)bounds.Top + (float)titleHeight + (float)row * labelSize.Height);
		// The first row needs no separator because the title line already lies there.
		if (row > 0)
		{
			vr.DrawLine(borderPen, new PointF(bounds.Left, top), new PointF((float)bounds.Left + labelSize.Width + (float)itemWidth, top));
		}
		int offset = layer.Depth() * indent;
		vr.DrawString(layer.Description, font, legendColour, 0, 0, Color.Empty, Color.Transparent, new PointF(bounds.Left + offset, top), 0, Color.Empty);
		Rectangle rectangle = default(Rectangle);
		// The swatch is a square with the side of one row, placed after the label column and
		// centred on an indent-wide span: label width 100, indent 18 and height 14 put it at left
		// plus 102.
		rectangle.X = (int)((float)bounds.Left + labelSize.Width + ((float)indent - labelSize.Height) / 2f);
		rectangle.Y = top;
		rectangle.Width = (int)labelSize.Height;
		rectangle.Height = (int)labelSize.Height;
		Bitmap bitmap = layer.GenerateThumbnail(rectangle.Width, rectangle.Height);
		// The thumbnail's resolution is set to the render resolution before it is drawn unscaled.
		bitmap.SetResolution((float)scene.RenderProps.UPIX, (float)scene.RenderProps.UPIY);
		vr.DrawImageUnscaled(bitmap, rectangle.Left, rectangle.Y);
		row++;
		// Rows below the layer's own row are indented one more level.
		offset += indent;
		// The theme name goes on the row below the layer entry and is skipped when blank or when
		// it is the text "null".
		if (!string.IsNullOrWhiteSpace(layer.CurrentTheme.Name) && layer.CurrentTheme.Name != "null")
		{
			vr.DrawString(layer.CurrentTheme.Name, font, themeColour, 0, 0, Color.Empty, Color.Transparent, new PointF((float)(bounds.Left + offset + offset / 2), (float)top + labelSize.Height), 0, Color.Empty);
			row++;
		}
		// Only one mapper is drawn, with the image map first, then the string mapper, then the
		// number mapper; CountLayers uses the same order so the row counts agree.
		if (layer.ImageMap != null && layer.ImageMap.Count > 0)
		{
			foreach (LayerThemeItem value in layer.ImageMap.Values)
			{
				if (!value.Visible)
				{
					continue;
				}
				top = (int)((float)bounds.Top + (float)titleHeight + (float)row * labelSize.Height);
				vr.DrawLine(borderPen, new PointF(bounds.Left, top), new PointF((float)bounds.Left + labelSize.Width + (float)indent, top));
				vr.DrawString(value.Description, font, legendColour, 0, 0, Color.Empty, Color.Transparent, new PointF((float)bounds.Left + (float)offset, top), 0, Color.Empty);
				rectangle.Y = top;
				// The item image is scaled into a bitmap the size of the swatch, because
				// DrawImageUnscaled does not resize.
				Bitmap image = new Bitmap(rectangle.Width, rectangle.Height);
				using (Graphics graphics = Graphics.FromImage(image))
				{
					graphics.DrawImage(value.ImageWrapper.Image, new Rectangle(0, 0, rectangle.Width, rectangle.Height));
				}
				vr.DrawImageUnscaled(image, rectangle.Left, rectangle.Top);
				row++;
			}
		}
		else if (layer.StringColourMapper != null && layer.StringColourMapper.Count > 0)
		{
			foreach (LayerThemeItem item in layer.StringColourMapper)
			{
				if (!item.Visible)
				{
					continue;
				}
				top = (int)((float)bounds.Top + (float)titleHeight + (float)row * labelSize.Height);
				vr.DrawLine(borderPen, new PointF(bounds.Left, top), new PointF((float)bounds.Left + labelSize.Width + (float)indent, top));
				vr.DrawString(item.Description, font, legendColour, 0, 0, Color.Empty, Color.Transparent, new PointF((float)bounds.Left + (float)offset, top), 0, Color.Empty);
				rectangle.Y = top;
				Rectangle rect = rectangle;
				rect.Inflate(-2, -2);
				vr.FillRectangle(new SolidBrush(item.Colour.Color()), rect);
				row++;
			}
		}
		else if (layer.NumberColourMapper != null && layer.NumberColourMapper.Items.Count > 0)
		{
			// Rows follow key order, and the key index i is passed on so DrawThumbnail can shade
			// towards the next key's colour.
			for (int i = 0; i < layer.NumberColourMapper.Items.KeyCount; i++)
			{
				LayerThemeItem layerThemeItem = layer.NumberColourMapper.Items[layer.NumberColourMapper.Items.Key(i)];
				if (!layerThemeItem.Visible)
				{
					continue;
				}
				top = (int)((float)bounds.Top + (float)titleHeight + (float)row * labelSize.Height);
				vr.DrawLine(borderPen, new PointF(bounds.Left, top), new PointF((float)bounds.Left + labelSize.Width + (float)indent, top));
				vr.DrawString(layerThemeItem.Description, font, legendColour, 0, 0, Color.Empty, Color.Transparent, new PointF((float)bounds.Left + (float)offset, top), 0, Color.Empty);
				rectangle.Y = top;
				// This swatch spans the indent width after the label column and is shrunk by 2 on
				// every side.
				Rectangle thumbnailRect = rectangle;
				thumbnailRect.X = (int)(bounds.Left + labelSize.Width);
				thumbnailRect.Y = top;
				thumbnailRect.Width = indent;
				thumbnailRect.Height = (int)labelSize.Height;
				thumbnailRect.Inflate(-2, -2);
				Bitmap thumbnail = new Bitmap(thumbnailRect.Width, thumbnailRect.Height);
				using (Graphics thumbnailGraphics = Graphics.FromImage(thumbnail))
				{
					layer.NumberColourMapper.DrawThumbnail(thumbnailGraphics, i, 0, 0, thumbnailRect.Width, thumbnailRect.Height);
					vr.DrawImageUnscaled(thumbnail, thumbnailRect.Left, thumbnailRect.Top);
				}
				row++;
			}
		}
		// Chart rows need both the chart shown and a provider present.
		if (!layer.ChartVisible || layer.ChartProvider == null)
		{
			return;
		}
		foreach (ChartLegend.ChartLegendSet chartSet in layer.ChartProvider.Legend().Items)
		{
			top = (int)((float)bounds.Top + (float)titleHeight + (float)row * labelSize.Height);
			vr.DrawLine(borderPen, new PointF(bounds.Left, top), new PointF((float)bounds.Left + labelSize.Width + (float)indent, top));
			vr.DrawString(chartSet.Name, font, legendColour, 0, 0, Color.Empty, Color.Transparent, new PointF((float)bounds.Left + (float)offset, top), 0, Color.Empty);
			row++;
			foreach (ChartLegend.ChartLegendItem chartItem in chartSet.Items)
			{
				top = (int)((float)bounds.Top + (float)titleHeight + (float)row * labelSize.Height);
				vr.DrawLine(borderPen, new PointF(bounds.Left, top), new PointF((float)bounds.Left + labelSize.Width + (float)indent, top));
				// Chart item names are indented by twice the entry's item offset, below their set
				// name.
				vr.DrawString(chartItem.Name, font, legendColour, 0, 0, Color.Empty, Color.Transparent, new PointF((float)bounds.Left + (float)offset * 2f, top), 0, Color.Empty);
				rectangle.Y = top;
				Rectangle keyRect = rectangle;
				keyRect.Inflate(-2, -2);
				vr.FillRectangle(new SolidBrush(chartItem.Color), keyRect);
				row++;
			}
		}
	}

	/// <summary>
	/// Copies the display settings and clones the pen and fonts so the two legends do not share
	/// them; Alignment, ThemeColour, PrintAreaSize and Scene are not copied.
	/// </summary>
	public void CopySettings(Legend rhs)
	{
		backgroundColour = rhs.backgroundColour;
		borderPen = rhs.borderPen.Clone() as Pen;
		font = rhs.font.Clone() as Font;
		legendColour = rhs.legendColour;
		legendItemWidth = rhs.legendItemWidth;
		levelIndent = rhs.levelIndent;
		location = rhs.location;
		title = rhs.title;
		titleColour = rhs.titleColour;
		titleFont = rhs.titleFont.Clone() as Font;
		visible = rhs.visible;
	}

	/// <summary>
	/// Writes one Legend element whose attributes carry all settings; font sizes go through
	/// NumberFormatter, and colours go through SVUColor.
	/// </summary>
	public void WriteXML(XmlWriter xw)
	{
		xw.WriteStartElement("Legend");
		xw.WriteAttributeString("Alignment", Alignment.ToString());
		xw.WriteAttributeString("BackColour", BackgroundColour.SVUColor().ToString());
		xw.WriteAttributeString("BorderPenWidth", BorderPen.Width.ToString());
		xw.WriteAttributeString("BorderPenColour", BorderPen.Color.SVUColor().ToString());
		xw.WriteAttributeString("LegendFontFamilyName", Font.FontFamily.ToString());
		xw.WriteAttributeString("LegendFontSize", NumberFormatter.ToString((double)Font.Size));
		xw.WriteAttributeString("LegendColour", LegendColour.SVUColor().ToString());
		xw.WriteAttributeString("LegendItemWidth", LegendItemWidth.ToString());
		xw.WriteAttributeString("LegendIndent", LevelIndent.ToString());
		xw.WriteAttributeString("ThemeColour", ThemeColour.SVUColor().ToString());
		xw.WriteAttributeString("Title", Title);
		xw.WriteAttributeString("TitleColour", TitleColour.SVUColor().ToString());
		xw.WriteAttributeString("TitleFontFamilyName", TitleFont.FontFamily.ToString());
		xw.WriteAttributeString("TitleFontSize", NumberFormatter.ToString((double)TitleFont.Size));
		xw.WriteAttributeString("X", Location.X.ToString());
		xw.WriteAttributeString("Y", Location.Y.ToString());
		xw.WriteAttributeString("Visible", Visible.ToString());
		xw.WriteEndElement();
	}

	/// <summary>
	/// Throws SpatialVUException unless the node is named Legend, then sets each property from its
	/// attribute; a missing attribute takes the default given here, such as indent 10 and black
	/// colours, which differ from the field initialisers.
	/// </summary>
	public void ReadXml(XmlNode node)
	{
		if (node.Name != "Legend")
		{
			throw new SpatialVUException("Node name no recognised: " + node.Name);
		}
		Alignment = (AlignmentEnum)Enum.Parse(typeof(AlignmentEnum), XmlHelper.Attribute(node, "Alignment", "RIGHT"));
		BackgroundColour = XmlHelper.AttributeSVUColor(node, "BackColour", SVUColor.White).Color();
		BorderPen = new Pen(XmlHelper.AttributeSVUColor(node, "BorderPenColour", SVUColor.Black).Color(), XmlHelper.AttributeSingle(node, "BorderPenWidth", 1f));
		Font = new Font(XmlHelper.Attribute(node, "LegendFontFamilyName", "Arial"), XmlHelper.AttributeSingle(node, "LegendFontSize", 8f));
		LegendColour = XmlHelper.AttributeSVUColor(node, "LegendColour", SVUColor.Black).Color();
		LegendItemWidth = XmlHelper.AttributeInt(node, "LegendItemWidth", 10);
		LevelIndent = XmlHelper.AttributeInt(node, "LegendIndent", 10);
		ThemeColour = XmlHelper.AttributeSVUColor(node, "ThemeColour", SVUColor.Black).Color();
		Title = XmlHelper.Attribute(node, "Title", "Legend");
		TitleColour = XmlHelper.AttributeSVUColor(node, "TitleColour", SVUColor.Black).Color();
		TitleFont = new Font(XmlHelper.Attribute(node, "TitleFontFamilyName", "Arial"), XmlHelper.AttributeSingle(node, "TitleFontSize", 12f));
		Location = new Point(XmlHelper.AttributeInt(node, "X", 0), XmlHelper.AttributeInt(node, "Y", 0));
		Visible = XmlHelper.AttributeBool(node, "Visible", false);
	}

	/// <summary>
	/// Counts rows recursively in the same order Draw uses and measures each label at its indented
	/// offset, so labelSize and layerRows are ready for drawing.
	/// </summary>
	private void CountLayers(LayerSet layers, ref LegendDrawState state)
	{
		foreach (Layer layer in layers)
		{
			if (layer.ActuallyVisible(scene) && layer.ShowInLegend && layer.Display)
			{
				layerRows++;
				MeasureLabel(state.Renderer, state.Indent * layer.Depth(), layer.Description);
				// Each row adds the largest row height seen so far, not the height of its own
				// label.
				legendHeight += labelSize.Height;
				if (!string.IsNullOrWhiteSpace(layer.CurrentTheme.Name) && layer.CurrentTheme.Name != "null")
				{
					layerRows++;
					MeasureLabel(state.Renderer, state.Indent * layer.Depth() + state.Indent, layer.CurrentTheme.Name);
					legendHeight += labelSize.Height;
				}
				if (layer.ImageMap != null && layer.ImageMap.Count > 0)
				{
					foreach (LayerThemeItem value in layer.ImageMap.Values)
					{
						if (value.Visible)
						{
							layerRows++;
							MeasureLabel(state.Renderer, state.Indent * (layer.Depth() + 1), value.Description);
							legendHeight += labelSize.Height;
						}
					}
				}
				else if (layer.StringColourMapper != null && layer.StringColourMapper.Count > 0)
				{
					foreach (LayerThemeItem item in layer.StringColourMapper)
					{
						if (item.Visible)
						{
							layerRows++;
							MeasureLabel(state.Renderer, state.Indent * (layer.Depth() + 1), item.Description);
							legendHeight += labelSize.Height;
						}
					}
				}
				else if (layer.NumberColourMapper != null && layer.NumberColourMapper.Items.Count > 0)
				{
					foreach (LayerThemeItem value2 in layer.NumberColourMapper.Items.Values)
					{
						if (value2.Visible)
						{
							layerRows++;
							MeasureLabel(state.Renderer, state.Indent * (layer.Depth() + 1), value2.Description);
							legendHeight += labelSize.Height;
						}
					}
				}
				if (layer.ChartVisible && layer.ChartProvider != null)
				{
					foreach (ChartLegend.ChartLegendSet chartSet in layer.ChartProvider.Legend().Items)
					{
						layerRows++;
						MeasureLabel(state.Renderer, state.Indent * (layer.Depth() + 1), chartSet.Name);
						legendHeight += labelSize.Height;
						foreach (ChartLegend.ChartLegendItem chartItem in chartSet.Items)
						{
							layerRows++;
							// Chart item names are measured two levels deeper than the layer.
							MeasureLabel(state.Renderer, state.Indent * (layer.Depth() + 2), chartItem.Name);
							legendHeight += labelSize.Height;
						}
					}
				}
				// Children are visited only when their parent passed the filter above, so a hidden
				// parent hides its whole subtree.
				CountLayers(layer.Children, ref state);
			}
		}
	}

	/// <summary>
	/// Carries the renderer and the converted indent through the recursion of CountLayers.
	/// </summary>
	private struct LegendDrawState
	{
		public Legend Owner;

		public IViewRenderer Renderer;

		public int Indent;
	}

	/// <summary>
	/// Right makes Draw measure X from the right edge of the print area; Left uses X as given.
	/// </summary>
	public enum AlignmentEnum
	{
		Left = 0,
		Right = 1
	}
}

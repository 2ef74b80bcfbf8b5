/*
 * Wraps one MicroStation COM element as an IGraphicElement, exposing its ID, ODBC database link,
 * level, text style, colour and line weight, and converting it to spatial geometry. An instance is
 * built from geometry, from an existing element, or as text from a point, a string and a
 * transform. The instance owns the wrapped element: Dispose releases it, and SetElement releases
 * the current one before taking the new one. ElementToGeometry tests the element kind in a fixed
 * order, recurses into complex shapes and cells, and hands mesh headers to
 * MeshNativeBridge.BuildTin. Colours go through the active design file's colour table, with packed
 * values split into red, green and blue bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

using BrireLix.Spatial;
using MP = Bentley.MstnPlatformNET;
using MSDGN = Bentley.Interop.MicroStationDGN;
using Bentley.Interop.MicroStationDGN;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.MineModeller.Connect.MSGAL;


internal sealed partial class MicroStationElement : IGraphicElement, IDisposable
{
    /// <summary>
    /// The wrapped COM element. It is null after Dispose or when creation from geometry produced
    /// nothing, and most members check for that before using it.
    /// </summary>
    private Bentley.Interop.MicroStationDGN.Element element;

    #region Ctors
    public MicroStationElement(Geometry geometry, IGraphicLayer layer)
    {
        // Creation can return null, so colour and weight are set only when an element was actually
        // made.
        this.element = CreateElement(geometry, layer);
        if (this.element != null)
        {
            this.element.Color = -1; // ByLevel
            this.element.LineWeight = -1; // ByLevel
        }
    }

    public MicroStationElement(Bentley.Interop.MicroStationDGN.Element e)
    {
        this.element = e;
    }

    /// <summary>
    /// Builds a text element with unit width and height, placed at the point and oriented by the
    /// transform's rows.
    /// </summary>
    public MicroStationElement(SPoint3D pt, string text, AffineTransform trans)
    {
        this.element = CreateTextElement(pt, text, trans, 1, 1);
    }
    #endregion

    #region IGraphicElement

    /// <summary>
    /// Returns -1 when no element is wrapped.
    /// </summary>
    public long ID
    {
        get
        {
            if (this.element != null)
                return this.element.ID;
            else
                return -1;
        }
    }

    /// <summary>
    /// Reads the Mslink of the first ODBC database linkage. It returns -1 when there is no element
    /// or no such linkage.
    /// </summary>
    public long Link
    {
        get
        {
            if (this.element == null)
                return -1;

            Bentley.Interop.MicroStationDGN.DatabaseLink[] links = this.element.GetDatabaseLinks(MsdDatabaseLinkage.msdDatabaseLinkageOdbc, 0);

            if (links == null || links.Length == 0)
                return -1;

            return links[0].Mslink;
        }
        set
        {
            if (this.element == null)
                return;

            // All existing links are removed first, so after a set the element carries exactly one
            // ODBC link; the long value is cast to int for it.
            this.element.RemoveAllDatabaseLinks();

            Bentley.Interop.MicroStationDGN.DatabaseLink link = MP.InteropServices.Utilities.ComApp.CreateDatabaseLink((int)value, 0, MsdDatabaseLinkage.msdDatabaseLinkageOdbc, true, 0);

            this.element.AddDatabaseLink(link);
        }
    }

    public double TextHeight
    {
        get
        {
            return (this.element as MSDGN.TextElement).TextStyle.Height;
        }
        set
        {
            (this.element as MSDGN.TextElement).TextStyle.Height = value;
        }
    }

    /// <summary>
    /// Returns -1 for an element that is not text. On such an element the setter does nothing.
    /// </summary>
    public double TextWidth
    {
        get
        {
            TextElement elm = this.element as TextElement;
            if (elm != null)  return elm.TextStyle.Width;
            else return -1;
        }
        set
        {
            TextElement elm = this.element as TextElement;
            if (elm != null) elm.TextStyle.Width = value;
        }
    }

    /// <summary>
    /// The font is encoded as its name, optionally preceded by a type prefix and a colon; the
    /// getter writes that form and the setter parses it. A non-text element reads as an empty
    /// string and ignores writes.
    /// </summary>
    public string FontFamily
    {
        get
        {
            var elm = this.element as TextElement;

            if (elm != null)
            {

                switch (elm.TextStyle.Font.Type)
                {
                    case MsdFontType.msdFontTypeWindowsTrueType:
                        return elm.TextStyle.Font.Name;
                    case MsdFontType.msdFontTypeMicroStation:
                        return "MicroStation:" + elm.TextStyle.Font.Name;
                    case MsdFontType.msdFontTypeSHX:
                        return "Shx:" + elm.TextStyle.Font.Name;
                    default:
                        return elm.TextStyle.Font.Name;
                }
            }
            return string.Empty;
        }
        set
        {
            var elm = this.element as TextElement;
            if (elm != null)
            {
                try
                {
                    var idx = value.IndexOf(':');
                    // A value with no colon is looked up as a Windows TrueType font name.
                    if (idx == -1)
                    {
                        elm.TextStyle.Font = MP.InteropServices.Utilities.ComApp.ActiveDesignFile.Fonts.Find(MsdFontType.msdFontTypeWindowsTrueType, value, null);
                    }
                    else
                    {
                        var type = value.Substring(0, idx);
                        // A prefix that matches neither case leaves the current font unchanged.
                        switch (type)
                        {
                            case "Shx":
                                elm.TextStyle.Font = MP.InteropServices.Utilities.ComApp.ActiveDesignFile.Fonts.Find(MsdFontType.msdFontTypeSHX, value.Substring(idx + 1), null);
                                break;
                            case "MicroStation":
                                elm.TextStyle.Font = MP.InteropServices.Utilities.ComApp.ActiveDesignFile.Fonts.Find(MsdFontType.msdFontTypeMicroStation, value.Substring(idx + 1), null);
                                break;
                        }
                    }
                }
                catch { /* Font not found, ignore */ }
            }
        }
    }

    public double InterCharacterSpacing
    {
        get
        {
            return (this.element as MSDGN.TextElement).TextStyle.InterCharacterSpacing;
        }
        set
        {
            (this.element as MSDGN.TextElement).TextStyle.InterCharacterSpacing = value;
        }
    }

    public IGraphicLayer Layer
    {
        get
        {
            // For a cell, the level of its first sub-element stands for the whole cell, and an
            // empty cell yields null. Any other element reports its own level.
            if (this.element.IsCellElement())
            {
                var cell = this.element.AsCellElement();

                var enumerator = cell.GetSubElements();

                if (enumerator.MoveNext())
                {
                    return new GraphicLayer(enumerator.Current.Level);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return new GraphicLayer(this.element.Level);
            }

        }
        set
        {
            if (this.element != null)
            {
                this.element.Level = (value as GraphicLayer).GetLevel();
                // The level change is written back with Rewrite only when the element has a
                // non-zero ID. Otherwise only the in-memory element changes.
                if (this.element.ID != 0)
                    this.element.Rewrite();
            }
        }
    }

    /// <summary>
    /// The two private maps below pair alignments by meaning. Baseline and bottom both use the
    /// bottom justification, which reads back as bottom. Any value outside the twelve listed cases
    /// throws ArgumentException.
    /// </summary>
    public TextAlignment TextAlignment
    {
        get
        {
            return MapMsdJustificationToTextAlignment((this.element as MSDGN.TextElement).TextStyle.Justification);
        }
        set
        {
            (this.element as MSDGN.TextElement).TextStyle.Justification = MapTextAlignmentToMsdJustification(value);
        }
    }

    private MsdTextJustification MapTextAlignmentToMsdJustification(TextAlignment ta)
    {
        switch (ta)
        {
            case TextAlignment.BaselineCenter:
                return MsdTextJustification.msdTextJustificationCenterBottom;
            case TextAlignment.BaselineLeft:
                return MsdTextJustification.msdTextJustificationLeftBottom;
            case TextAlignment.BaselineRight:
                return MsdTextJustification.msdTextJustificationRightBottom;
            case TextAlignment.BottomCenter:
                return MsdTextJustification.msdTextJustificationCenterBottom;
            case TextAlignment.BottomLeft:
                return MsdTextJustification.msdTextJustificationLeftBottom;
            case TextAlignment.BottomRight:
                return MsdTextJustification.msdTextJustificationRightBottom;
            case TextAlignment.MiddleCenter:
                return MsdTextJustification.msdTextJustificationCenterCenter;
            case TextAlignment.MiddleLeft:
                return MsdTextJustification.msdTextJustificationLeftCenter;
            case TextAlignment.MiddleRight:
                return MsdTextJustification.msdTextJustificationRightCenter;
            case TextAlignment.TopCenter:
                return MsdTextJustification.msdTextJustificationCenterTop;
            case TextAlignment.TopLeft:
                return MsdTextJustification.msdTextJustificationLeftTop;
            case TextAlignment.TopRight:
                return MsdTextJustification.msdTextJustificationRightTop;
            default:
                throw new ArgumentException("Unknown text alignment provided");
        }
    }

    private TextAlignment MapMsdJustificationToTextAlignment(MsdTextJustification j)
    {
        switch (j)
        {
            case MsdTextJustification.msdTextJustificationCenterBottom:
                return TextAlignment.BottomCenter;
            case MsdTextJustification.msdTextJustificationLeftBottom:
                return TextAlignment.BottomLeft;
            case MsdTextJustification.msdTextJustificationRightBottom:
                return TextAlignment.BottomRight;
            case MsdTextJustification.msdTextJustificationCenterCenter:
                return TextAlignment.MiddleCenter;
            case MsdTextJustification.msdTextJustificationLeftCenter:
                return TextAlignment.MiddleLeft;
            case MsdTextJustification.msdTextJustificationRightCenter:
                return TextAlignment.MiddleRight;
            case MsdTextJustification.msdTextJustificationCenterTop:
                return TextAlignment.TopCenter;
            case MsdTextJustification.msdTextJustificationLeftTop:
                return TextAlignment.TopLeft;
            case MsdTextJustification.msdTextJustificationRightTop:
                return TextAlignment.TopRight;
            default:
                throw new ArgumentException("Unknown text justification value");
        }
    }

    #endregion

    #region CreateElement
    /// <summary>
    /// Create a MicroStation text element.
    /// </summary>
    private Bentley.Interop.MicroStationDGN.Element CreateTextElement(SPoint3D pt, string text, AffineTransform trans, double width, double height)
    {
        Point3d orig = new Point3d();
        orig.X = pt.X;
        orig.Y = pt.Y;
        orig.Z = pt.Z;
        // Only the three rows of the transform are copied, row by row, into the rotation matrix.
        // The placement comes solely from pt.
        Matrix3d mtx = new Matrix3d();
        mtx.RowX.X = trans.Rows[0].X;
        mtx.RowX.Y = trans.Rows[0].Y;
        mtx.RowX.Z = trans.Rows[0].Z;
        mtx.RowY.X = trans.Rows[1].X;
        mtx.RowY.Y = trans.Rows[1].Y;
        mtx.RowY.Z = trans.Rows[1].Z;
        mtx.RowZ.X = trans.Rows[2].X;
        mtx.RowZ.Y = trans.Rows[2].Y;
        mtx.RowZ.Z = trans.Rows[2].Z;
        TextElement e = MP.InteropServices.Utilities.ComApp.CreateTextElement1(null, text, ref orig, ref mtx);

        // Colour and line weight are set explicitly to 0 here, whereas the geometry constructor
        // sets both to -1.
        e.Color = 0;
        e.LineWeight = 0;
        
        e.TextStyle.Width = width; 
        e.TextStyle.Height = height;
        
        return e;
    }

    /// <summary>
    /// Transform the geometry into a MicroStation element.
    /// </summary>
    private static Bentley.Interop.MicroStationDGN.Element CreateElement(IGraphicLayer layer, IList<SPoint3D> buffer, int offset, int number)
    {
        // The array always has at least two slots. A single point is duplicated into a degenerate
        // two-point line, which ElementToGeometry turns back into a PointZ. With number 0, both
        // slots keep default zero points.
        var pts = new MSDGN.Point3d[Math.Max(number, 2)];
        for (int i = 0; i < number; i++)
        {
            var pt = buffer[offset + i];
            var p = new Point3d();
            p.X = pt.X;
            p.Y = pt.Y;
            p.Z = pt.Z;
            pts[i] = p;
        }
        if (number == 1)
            pts[1] = pts[0];

        LineElement line = MP.InteropServices.Utilities.ComApp.CreateLineElement1(null, ref pts);
        // The layer must be a GraphicLayer for its level number to be read. A null layer leaves
        // the element's default level.
        if (layer != null)
            line.Level = (layer as GraphicLayer).GetLevel();

        return line;
    }

   
    private static MSDGN.Point3d CreateElement(SPoint3D pt)
    {
        return new Point3d() { X = pt.X, Y = pt.Y, Z = pt.Z };
    }

    /// <summary>
    /// Returns an ellipse element through three vertices of the arc.
    /// </summary>
    private static MSDGN.Element CreateElement(IGraphicLayer layer, ArcZ arc)
    {
        MSDGN.EllipseElement e = null;
        //
        // Find three vertices catering for arcs with both CW and CCW rotations.
        //
        LineStringZ ls = arc.ToLineString() as LineStringZ;
        // Arcs whose line string has fewer than three vertices produce no element, and the method
        // returns null.
        if (ls != null && ls.VertexCount >= 3)
        {
            // Picks the first vertex, one near a quarter of the way, and one near halfway, all
            // distinct and in traversal order. With 3 vertices this gives indices 0, 1, 2; with 10
            // it gives 0, 2, 5.
            int arcStart = (int)(ls.VertexCount * 0.25);
            if (arcStart == 0) arcStart++;
            if (arcStart == ls.VertexCount - 1) arcStart--;
            int arcMid = (int)(ls.VertexCount * 0.5);
            // Pushing the middle index past the start index keeps the three points distinct.
            while (arcMid <= arcStart)
                arcMid++;

            var p1 = CreateElement(ls.VertexList[0]);
            var p2 = CreateElement(ls.VertexList[arcStart]);
            var p3 = CreateElement(ls.VertexList[arcMid]);

            e = MP.InteropServices.Utilities.ComApp.CreateEllipseElement1(null, ref p1, ref p2, ref p3, MsdFillMode.msdFillModeNotFilled);

            if (layer != null)
                e.Level = (layer as GraphicLayer).GetLevel();

        }

        return e;
    }
    #endregion

    #region IDisposable
    public Bentley.Interop.MicroStationDGN.Element GetElement() { return this.element; }
    /// <summary>
    /// The passed element becomes owned by this instance and is released by a later Dispose.
    /// </summary>
    public void SetElement(Bentley.Interop.MicroStationDGN.Element e)
    {
        this.Dispose();
        this.element = e;
    }

    public bool IsText()
    {
        return this.element.IsTextElement();
    }

    public void Dispose()
    {
        if (this.element != null)
        {
            // FinalReleaseComObject drops every runtime-callable-wrapper reference, so an element
            // previously handed out by GetElement can no longer be used.
            Marshal.FinalReleaseComObject(this.element);
            this.element = null;
        }
    }
    #endregion

    #region AsGeometry
    public Geometry AsGeometry()
    {
        return this.element == null ? null : ElementToGeometry(this.element);
    }

    /// <summary>
    /// Returns the geometry represented by the MicroStation element.
    /// Returns null when no equivalent geometry can be determined.
    /// </summary>
    public static Geometry ElementToGeometry(MSDGN.Element e)
    {
        #region Line
        // Each element kind is tested in turn, and the first match returns. Elements matching none
        // of them give null.
        if (e.IsLineElement())
        {
            LineElement l = e.AsLineElement();
            LineStringZ result = new LineStringZ();
            foreach (var pt in l.GetVertices())
            {
                result.Add(new SPoint3D(pt.X, pt.Y, pt.Z));
            }
            // Two identical vertices are reported as a point, matching how a single point is
            // written out as a line.
            if (result.VertexCount == 2 && result[0] == result[1])
                return new PointZ(result[0]);
            return result;
        }
        #endregion
        #region Text
        if (e.IsTextElement())
        {
            TextElement t = e.AsTextElement();
            GraphicTextZ result = new GraphicTextZ();
            result.Text = t.Text;
            var org = t.Origin;
            result.BasePoint3D = new SPoint3D(org.X, org.Y, org.Z);
            var rot = t.Rotation;
            // The total text length is divided by the character count to give a per-character
            // length, which scales the horizontal vector; the height scales the vertical one. For
            // example, a length of 10 over 5 characters gives 2. Empty text keeps the total length.
            t.GetTotalTextSize(out double len, out double height); 
            if (result.Text.Length > 0)
            {
                len = len / result.Text.Length;
            }
            result.Vx3D = new SPoint3D(rot.RowX.X, rot.RowX.Y, rot.RowX.Z) * len;
            result.Vy3D = new SPoint3D(rot.RowY.X, rot.RowY.Y, rot.RowY.Z) * height;                
            return result;
        }
        #endregion
        #region ComplexShape
        if (e.IsComplexShapeElement())
        {
            ElementEnumerator subElms = e.AsComplexShapeElement().GetSubElements();
            PolygonZ result = new PolygonZ();
            // Line-string vertices of each sub-element are appended to the exterior ring in
            // enumeration order, and other sub-element kinds are skipped. The first conversion
            // call only tests for null; the second does the cast.
            while (subElms.MoveNext())
            {
                if (ElementToGeometry(subElms.Current) != null)
                {
                    LineStringZ ls = ElementToGeometry(subElms.Current) as LineStringZ;
                    if (ls != null)
                    {
                        ((result.ExteriorRing() as LineStringZ).LineVertices).AddRange((ls).LineVertices);
                    }
                }
            }
            return result;
        }
        #endregion
        #region Shape
        if (e.IsShapeElement())
        {
            ShapeElement s = e.AsShapeElement();
            LineStringZ result = new LineStringZ();
            foreach (var pt in s.GetVertices())
            {
                result.Add(new SPoint3D(pt.X, pt.Y, pt.Z));
            }
            // The vertex list is closed before becoming the polygon's single ring.
            result.CloseInPlace();
            return new PolygonZ(new[] { result });
        }

        if (e.Type == MsdElementType.msdElementTypeMeshHeader)
            return MeshNativeBridge.BuildTin(e);

        #endregion
        #region Cell
        // Sub-elements are converted recursively and unconvertible ones are dropped. A cell with
        // one convertible child returns that child directly, and an empty cell returns an empty
        // collection.
        if (e.Type == MsdElementType.msdElementTypeCellHeader)
        {
            ElementEnumerator subElms = e.AsCellElement().GetSubElements();
            GeometryCollection result = new GeometryCollection();
            while (subElms.MoveNext())
            {
                Geometry g = ElementToGeometry(subElms.Current);
                if (g != null)
                    result.Add(g);
            }
            if (result.Count == 1)
                return result[0];
            return result;
        }
        #endregion
        return null;
    }
    #endregion

    #region Color stuff
    public static Color ColorFromIndex(int colorTabIndex)
    {
        // The element's colour index is looked up in the active design file's colour table, and
        // the packed result is decoded below.
        return ColorFromPacked((long)MP.InteropServices.Utilities.ComApp.ActiveDesignFile.ExtractColorTable().GetColorAtIndex(colorTabIndex));
    }

    public static Color ColorFromPacked(long msColor)
    {
        // The lowest byte is red, the next is green, and the third is blue; anything above is
        // ignored. For example, 197121 (3·65536 + 2·256 + 1) gives red 1, green 2, blue 3.
        long x = msColor;
        int r = (int)(x % 256L);
        x = x / 256L;
        int g = (int)(x % 256L);
        int b = (int)((x / 256L) % 256L);
        return Color.FromArgb(r, g, b);
    }

    public static int ToColorValue(Color color)
    {
        return ((color.B << 8) + color.G << 8) + color.R;
    }

    public Color Color
    {
        get
        {
            // The element's colour number is used as a colour table index; -1 (by level) takes the
            // level's element colour.
            int colorIndex = this.element.Color;
            if (colorIndex == -1)
                colorIndex = this.element.Level.ElementColor;
            return ColorFromIndex(colorIndex);
        }
        set
        {
            if (this.element != null)
            {
                // Text elements take the colour on their text style, and other elements take it on
                // the element itself. In both cases the nearest colour in the active colour table
                // is chosen.
                if (this.element.IsTextElement())
                {
                    this.element.AsTextElement().TextStyle.Color = MP.InteropServices.Utilities.ComApp.ActiveDesignFile.ExtractColorTable().FindClosestColor(ToColorValue(value));
                }
                else
                {
                    this.element.Color = MP.InteropServices.Utilities.ComApp.ActiveDesignFile.ExtractColorTable().FindClosestColor(ToColorValue(value));
                }
                // The change is written back only when the element has a positive file position.
                if (this.element.FilePosition > 0)
                    this.element.Rewrite();
            }
        }
    }

    #endregion

    /// <summary>
    /// Exposes the element's integer line weight. The getter returns 0 when no element is wrapped,
    /// and the setter truncates, so 2.7 becomes 2.
    /// </summary>
    public float Width
    {
        get
        {
            if (this.element != null)
                return this.element.LineWeight;
            return 0;
        }
        set
        {
            if (this.element != null)
                this.element.LineWeight = (int)value;
        }
    }
}

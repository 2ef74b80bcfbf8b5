/*
 * Wraps one MicroStation COM Element behind the IGraphicElement interface, so callers can create,
 * inspect and restyle drawing elements without the interop types. The wrapped element lives in
 * _Element, which the properties read or write; it comes from a caller, from createElement given a
 * Geometry, or from createTextElement, and Dispose releases it and leaves the wrapper empty. In
 * the other direction ToGeometry turns elements back into geometry objects, recursing into cells
 * and complex shapes and handing mesh headers to MeshInterop.BuildTin. Colours move between
 * System.Drawing.Color and the active design file's colour table through a packed integer form.
 * The level and colour setters call Rewrite only when the element has a non-zero ID or a positive
 * file position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.Interop.MicroStationDGN;
using BrireLix.Spatial;

using IGraphicElement = BrireLix.Survey.MineModellerGAL.IGraphicElement;

using BrireLix.Survey.MineModellerGAL;

internal sealed partial class GraphicElement : IGraphicElement, IDisposable {
    // '''<summary>
    // '''Will be faster to cache in many cases
    // '''</summary>
    // '''<remarks></remarks>
    private Element _Element;
    
    /// <summary>
    /// Use this constructor to create a new element in a MS file
    /// </summary>
    /// <param name="geom"></param>
    /// <param name="layer"></param>
    /// <remarks></remarks>
	public GraphicElement(Geometry geom, IGraphicLayer layer)
	{
        // A null result leaves the wrapper empty, so ID and Link then return -1 instead of
        // throwing.
        _Element = this.createElement(geom, layer);
        if (_Element != null) {
            // With colour -1 the Color getter reads the level's element colour until a colour is
            // set; line weight is also -1, which Width then reports.
            _Element.Color = -1;
            _Element.LineWeight = -1;
        }
    }
	
	public GraphicElement(Element ele)
	{
        // The caller's reference is stored as is; Dispose or SetElement later calls
        // FinalReleaseComObject on it, which also makes the caller's copy unusable.
        _Element = ele;
    }
    
    public GraphicElement(SPoint3D Pt, string txt, AffineTransform M)
	{
        // Scale factors 1 and 1 become the text style width and height, so a new label is one unit
        // high until TextHeight is set.
        _Element = this.createTextElement(Pt, txt, M, 1, 1);
    }
    
    /// <summary>
    /// This should be a unique indentifier
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public long ID {
        get {
            // An empty wrapper, after Dispose or a null build result, reports -1 instead of an
            // element ID.
            if (_Element != null) {
                return _Element.ID;
            }
            return -1;
        }
    }
    /// <summary>
    /// Returns the first link
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public long Link {
        get {
            if (_Element == null) {
                return -1;
            }
            // Only Oracle-type linkages are read, and only the first one counts; a null or empty
            // array yields -1.
            DatabaseLink[] lks = _Element.GetDatabaseLinks(MsdDatabaseLinkage.msdDatabaseLinkageOracle, 0);
            if ((lks != null) && lks.Length > 0) {
                return lks[0].Mslink;
            }
            return -1;
        }
		set {
            if (_Element == null) {
                return;
            }
            // Every existing database link is removed first, so afterwards the element carries
            // exactly one Oracle link with the given mslink. Unlike the Layer and Color setters,
            // this setter does not call Rewrite.
            _Element.RemoveAllDatabaseLinks();

			// value is cast to int for CreateDatabaseLink, so link numbers must fit in an int.
			DatabaseLink lk = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.CreateDatabaseLink(
				(int)value, 0, MsdDatabaseLinkage.msdDatabaseLinkageOracle, true, 0);
            _Element.AddDatabaseLink(lk);
        }
    }
    /// <summary>
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public double TextHeight {
        get {
            // Requires a text element: for any other element the as-cast gives null and reading
            // TextStyle throws NullReferenceException, whereas TextWidth returns -1.
            TextElement el = _Element as TextElement;
            return el.TextStyle.Height;
        }
        set {
            TextElement el = _Element as TextElement;
            el.TextStyle.Height = value;
        }
    }
    /// <summary>
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public double TextWidth {
        get {
            TextElement txt = _Element as TextElement;
            // Non-text elements read as -1, and writes to them are ignored.
            if (txt != null) {
                return txt.TextStyle.Width;
            }
            return -1;
        }
        set {
            TextElement txt = _Element as TextElement;
            if (txt != null) {
                txt.TextStyle.Width = value;
            }
        }
    }
    /// <summary>
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public string FontFamily {
        get {
            TextElement txt = _Element as TextElement;
            // Non-text elements give an empty font name.
            if (txt != null) {
                return txt.TextStyle.Font.Name;
            }
            return string.Empty;
        }
        set {
            TextElement txt = (_Element as TextElement);
            if (txt != null) {
                try {
                    // The name is looked up among the active design file's Windows TrueType fonts;
                    // if the lookup or assignment throws, the exception is swallowed and the
                    // setter returns normally.
                    txt.TextStyle.Font = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.ActiveDesignFile.Fonts.Find(
                        MsdFontType.msdFontTypeWindowsTrueType, value, null);
                } catch {
                    // Ignore - font might not be supported
                }
            }
        }
    }
    /// <summary>
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public double InterCharacterSpacing {
        get {
            TextElement txt = _Element as TextElement;
            // Requires a text element, as TextHeight does; there is no type check.
            return txt.TextStyle.InterCharacterSpacing;
        }
        set {
            TextElement txt = _Element as TextElement;
            txt.TextStyle.InterCharacterSpacing = value;
        }
    }
    /// <summary>
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public IGraphicLayer Layer {
        get {
            // Requires a non-null element. For a cell, the level of its first sub-element stands
            // for the whole cell, and an empty cell returns null.
            if (_Element.IsCellElement()) {
                Bentley.Interop.MicroStationDGN.ElementEnumerator els = _Element.AsCellElement().GetSubElements();
                if (els.MoveNext()) {
                    return new BrireLix.MineModeller.Connect.MSGAL.GraphicLayer(els.Current.Level);
                }
                return null;
            }
            return new BrireLix.MineModeller.Connect.MSGAL.GraphicLayer(_Element.Level);
        }
        set {
            if (_Element != null) {
                // value is expected to be this assembly's GraphicLayer, since only that type
                // supplies GetLevel.
                _Element.Level = (value as BrireLix.MineModeller.Connect.MSGAL.GraphicLayer).GetLevel();
                // Rewrite is called only when ID is non-zero, whereas the Color setter tests
                // FilePosition instead.
                if (_Element.ID != 0) {
                    _Element.Rewrite();
                }
            }
        }
    }
    
    /// <summary>
    /// Maps the library's nine alignments one to one onto MicroStation justifications, e.g. TopLeft
    /// to LeftTop; any other value throws ArgumentException.
    /// </summary>
    private MsdTextJustification getTextJustificationAsMsdTextJustification(BrireLix.Survey.MineModellerGAL.TextAlignment Alignment) {
        switch (Alignment) {
            case BrireLix.Survey.MineModellerGAL.TextAlignment.BottomCenter:
                return MsdTextJustification.msdTextJustificationCenterBottom;
            case BrireLix.Survey.MineModellerGAL.TextAlignment.BottomLeft:
                return MsdTextJustification.msdTextJustificationLeftBottom;
            case BrireLix.Survey.MineModellerGAL.TextAlignment.BottomRight:
                return MsdTextJustification.msdTextJustificationRightBottom;
            case BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleCenter:
                return MsdTextJustification.msdTextJustificationCenterCenter;
            case BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleLeft:
                return MsdTextJustification.msdTextJustificationLeftCenter;
            case BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleRight:
                return MsdTextJustification.msdTextJustificationRightCenter;
            case BrireLix.Survey.MineModellerGAL.TextAlignment.TopCenter:
                return MsdTextJustification.msdTextJustificationCenterTop;
            case BrireLix.Survey.MineModellerGAL.TextAlignment.TopLeft:
                return MsdTextJustification.msdTextJustificationLeftTop;
            case BrireLix.Survey.MineModellerGAL.TextAlignment.TopRight:
                return MsdTextJustification.msdTextJustificationRightTop;
            default:
                throw new ArgumentException("Invalid text alignment");
        }
    }
    
    /// <summary>
    /// Returns the text alignment for the given MicroStation text justification
    /// </summary>
    /// <param name="Alignment"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    private BrireLix.Survey.MineModellerGAL.TextAlignment getTextJustificationAsMsdTextJustification(MsdTextJustification Alignment) {
        // Inverse of the mapping above. Any MicroStation justification outside the nine listed
        // throws, so the TextAlignment getter throws for text that uses one.
        switch (Alignment) {
            case MsdTextJustification.msdTextJustificationCenterBottom:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.BottomCenter;
            case MsdTextJustification.msdTextJustificationLeftBottom:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.BottomLeft;
            case MsdTextJustification.msdTextJustificationRightBottom:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.BottomRight;
            case MsdTextJustification.msdTextJustificationCenterCenter:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleCenter;
            case MsdTextJustification.msdTextJustificationLeftCenter:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleLeft;
            case MsdTextJustification.msdTextJustificationRightCenter:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.MiddleRight;
            case MsdTextJustification.msdTextJustificationCenterTop:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.TopCenter;
            case MsdTextJustification.msdTextJustificationLeftTop:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.TopLeft;
            case MsdTextJustification.msdTextJustificationRightTop:
                return BrireLix.Survey.MineModellerGAL.TextAlignment.TopRight;
            default:
                throw new ArgumentException("Invalid text alignment");
        }
    }
    
    /// <summary>
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public BrireLix.Survey.MineModellerGAL.TextAlignment TextAlignment {
        get {
            TextElement txt = _Element as TextElement;
            // Requires a text element; the justification read from its text style is translated by
            // the overload that takes MsdTextJustification.
            return this.getTextJustificationAsMsdTextJustification(txt.TextStyle.Justification);
        }
        set {
            TextElement txt = _Element as TextElement;
            txt.TextStyle.Justification = this.getTextJustificationAsMsdTextJustification(value);
        }
    }

    private Element createTextElement(SPoint3D Pt, string txt, AffineTransform M, double XScale, double YScale) {
		Point3d pt = new Point3d();
		pt.X = Pt.X;
		pt.Y = Pt.Y;
		pt.Z = Pt.Z;
		
        Matrix3d msMat = new Matrix3d();
        // Only rows 0 to 2, X/Y/Z, of M are copied into the text rotation; the position comes from
        // Pt alone.
        msMat.RowX.X = M.Rows[0].X;
		msMat.RowX.Y = M.Rows[0].Y;
		msMat.RowX.Z = M.Rows[0].Z;
		msMat.RowY.X = M.Rows[1].X;
		msMat.RowY.Y = M.Rows[1].Y;
		msMat.RowY.Z = M.Rows[1].Z;
		msMat.RowZ.X = M.Rows[2].X;
		msMat.RowZ.Y = M.Rows[2].Y;
		msMat.RowZ.Z = M.Rows[2].Z;
		
        // No template element is passed. Colour and line weight are then fixed to 0 rather than
        // the -1 used by the geometry constructor.
        TextElement txtEle = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.CreateTextElement1(null, txt, ref pt, ref msMat);
        txtEle.Color = 0;
        txtEle.LineWeight = 0;
        txtEle.TextStyle.Width = XScale;
        txtEle.TextStyle.Height = YScale;
        return txtEle;
    }

    private static Element createLineString(IGraphicLayer layer, IList<SPoint3D> vlist, int offset, int Num) {
		// The array always has at least two slots, so a single point can be stored as a line.
		// Example: Num 1 fills slot 0, which is then copied into slot 1, giving a zero-length line
		// that ToGeometry reads back as a PointZ; with Num 0 both slots stay at (0,0,0).
		Point3d[] pointarray = new Point3d[Math.Max(Num, 2)];
        // offset + Num must not exceed vlist.Count.
        for (int i = 0; i < Num; i++) {
			SPoint3D sp = vlist[offset + i];
			Point3d msp = new Point3d();
			msp.X = sp.X;
			msp.Y = sp.Y;
			msp.Z = sp.Z;
            pointarray[i] = msp;
        }
        if (Num == 1) {
            pointarray[1] = pointarray[0];
        }

		LineElement ret = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.CreateLineElement1(null, ref pointarray);
        // A null layer leaves whatever level CreateLineElement1 assigned.
        if (layer != null) {
            ret.Level = (layer as BrireLix.MineModeller.Connect.MSGAL.GraphicLayer).GetLevel();
        }
        return ret;
    }
    
    private static Point3d dpointToPonLongint(SPoint3D Vertex) {
        Point3d ret = default(Point3d);
        ret.X = Vertex.X;
        ret.Y = Vertex.Y;
        ret.Z = Vertex.Z;
        return ret;
    }
    
    private static Element createCircle(IGraphicLayer layer, ArcZ arc) {
        Element ret = null;
        // Approximates the arc by three of its polyline vertices: the first, one about a quarter
        // of the way along and one about halfway, which are passed to CreateEllipseElement1.
        // Returns null when the arc gives no LineStringZ or fewer than three vertices.
        LineStringZ ls = arc.ToLineString() as LineStringZ;
        if (ls != null && ls.VertexCount >= 3) {
            // The picks are nudged so the three indices differ and ix2 follows ix. Example: 3
            // vertices give ix 0, raised to 1, and ix2 1, pushed to 2, so vertices 0, 1, 2; 8
            // vertices give 0, 2, 4.
            int ix = (int)(ls.VertexCount * 0.25);
            if (ix == 0) {
                ix++;
            }
            if (ix == (ls.VertexCount - 1)) {
                ix--;
            }
            int ix2 = (int)(ls.VertexCount * 0.5);
            while (ix2 <= ix) {
                ix2++;
            }
			// VertexList is cast to List<SPoint3D>, so it must be that concrete type.
			Point3d pt1 = dpointToPonLongint(((List<SPoint3D>)ls.VertexList)[0]);
			Point3d pt2 = dpointToPonLongint(((List<SPoint3D>)ls.VertexList)[ix]);
			Point3d pt3 = dpointToPonLongint(((List<SPoint3D>)ls.VertexList)[ix2]);
            ret = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.CreateEllipseElement1(null, ref pt1, ref pt2, ref pt3, MsdFillMode.msdFillModeNotFilled);
            if (layer != null) {
                ret.Level = (layer as BrireLix.MineModeller.Connect.MSGAL.GraphicLayer).GetLevel();
            }
        }
        return ret;
    }
    
    /// <summary>
    /// Returns the underlying MicroStation element
    /// </summary>
    /// <remarks></remarks>
    public Element GetElement() {
        // The caller gets the wrapped COM object itself, which becomes unusable once this wrapper
        // is disposed or SetElement replaces it.
        return _Element;
    }

    public void SetElement(Element ele) {
        // The previous element is fully released before the new one is stored, so ele must not be
        // the same COM object as the current element.
        this.Dispose();
        _Element = ele;
    }
    /// <summary>
    /// Returns true if the underlying graphic instance is a text element
    /// </summary>
    /// <returns></returns>
    /// <remarks></remarks>
    public bool IsText() {
        // Throws on an empty wrapper, since there is no null check.
        return _Element.IsTextElement();
    }

	/// <summary>
	/// Cleans up associated COM ojbect.
	/// </summary>
	public void Dispose()
	{
        // FinalReleaseComObject drops the runtime callable wrapper's reference count to zero, so
        // every managed reference to this element, including those handed out by GetElement, stops
        // working. Clearing the field makes a second call do nothing.
        if (_Element != null) {
			System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_Element);
            _Element = null;
        }
    }
    /// <summary>
    /// returns the geometry corrsponding to the element
    /// </summary>
    /// <returns></returns>
    /// <remarks></remarks>
    public Geometry AsGeometry() {
        // Requires a non-empty wrapper, because ToGeometry dereferences its argument at once.
        return ToGeometry(_Element);
    }
    /// <summary>
    /// Static function to return the polyline represualisation of an Element
    /// </summary>
    /// <param name="Ele"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    public static Geometry ToGeometry(Element Ele) {
        // Branches are tested in order, complex shape before plain shape, and any element type not
        // listed returns null.
        if (Ele.IsLineElement()) {
            Bentley.Interop.MicroStationDGN.LineElement le = Ele.AsLineElement();
			LineStringZ ls = new LineStringZ();
            foreach (Bentley.Interop.MicroStationDGN.Point3d thisV in le.GetVertices()){
                ls.Add(new SPoint3D(thisV.X, thisV.Y, thisV.Z));
            }
            // A two-vertex line with identical ends is the form createLineString gives a single
            // point, so it comes back as a PointZ.
            if ((ls.VertexCount == 2) && (ls[0] == ls[1])) {
                return new PointZ(ls[0]);
            } else {
                return ls;
            }
        } else if (Ele.IsTextElement()) {
            TextElement t = Ele.AsTextElement();
            GraphicTextZ txt= new GraphicTextZ();

            txt.Text = t.Text;

            Point3d Pt = t.Origin;
			SPoint3D pt = new SPoint3D(Pt.X, Pt.Y, Pt.Z);
            txt.BasePoint3D = pt;

            Matrix3d M = t.Rotation;
            double TotalChrWidth;
            double TotalChrHeight;
            double ChrWidth;
            t.GetTotalTextSize(out TotalChrWidth, out TotalChrHeight);
            // Per-character width is the total width divided by the character count. Example:
            // total width 12 for "ABCD" gives 3; empty text keeps the full width, so the division
            // never sees zero.
            if (txt.Text.Length > 0) {
                ChrWidth = TotalChrWidth / txt.Text.Length;
            } else {
                ChrWidth = TotalChrWidth;
            }
			// Both direction vectors come from the rotation rows. The horizontal one is scaled by
			// the character width and the vertical one by the text height.
			txt.Vx3D = new SPoint3D(M.RowX.X, M.RowX.Y, M.RowX.Z) * ChrWidth;
			txt.Vy3D = new SPoint3D(M.RowY.X, M.RowY.Y, M.RowY.Z) * TotalChrHeight;

            return txt;
        } else if (Ele.IsComplexShapeElement()) {
            Bentley.Interop.MicroStationDGN.ElementEnumerator es = Ele.AsComplexShapeElement().GetSubElements();
			PolygonZ ret = new PolygonZ();
            while (es.MoveNext()) {
                // Only sub-elements that convert to LineStringZ add vertices to the exterior ring,
                // in enumeration order; every other sub-element adds nothing.
                if (ToGeometry(es.Current) != null) {
					LineStringZ gr = ToGeometry(es.Current) as LineStringZ;
                    if (gr != null) {
                        (((LineStringZ)(ret.ExteriorRing())).LineVertices as List<SPoint3D>).AddRange(gr.LineVertices);
                    }
                }
            }
            return ret;
        } else if (Ele.IsShapeElement()) {
            ShapeElement s = Ele.AsShapeElement();
            // returns a polygon
			LineStringZ ret = new LineStringZ();
            foreach (Bentley.Interop.MicroStationDGN.Point3d thisV in s.GetVertices()){
                ret.Add(new SPoint3D(thisV.X, thisV.Y, thisV.Z));
            }
            ret.CloseInPlace();
            return new PolygonZ(ret);
        } else if (Ele.Type == MsdElementType.msdElementTypeMeshHeader) {
            // MeshInterop.BuildTin reads vertices and face indices from the element's descriptor
            // into a TinZ.
            return MeshInterop.BuildTin(Ele);
        } else if (Ele.Type == MsdElementType.msdElementTypeCellHeader) {
            // Cells recurse into each sub-element, so nested cells yield nested collections;
            // children that convert to null are dropped.
            Bentley.Interop.MicroStationDGN.ElementEnumerator es = Ele.AsCellElement().GetSubElements();
			GeometryCollection col = new GeometryCollection();
            while (es.MoveNext()) {
				Geometry gm = ToGeometry(es.Current);
                if (gm != null) {
                    col.Add(gm);
                }
            }
            return col;
        } else {
            return null;
        }
    }
    
    /// <summary>
    /// Converts a MicroStation colour index to a color
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    public static System.Drawing.Color ColorFromIndex(int x) {
		// Reads the RGB value stored at index x in the active design file's colour table and
		// unpacks it with ColorFromPacked.
		return ColorFromPacked((long)Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.ActiveDesignFile.ExtractColorTable().GetColorAtIndex(x));
    }

    /// <summary>
    /// Converts a packed integer colour value to a color
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    public static System.Drawing.Color ColorFromPacked(long x) {
        long Col = x;
        // Whatever the variable names say, the low byte becomes the red channel, the next byte
        // green and the third blue, and bits above 24 are ignored. Example: 1971210 splits into
        // 10, 20, 30, giving R10 G20 B30.
        int b = (int)(Col % 256);
        Col = Col / 256;
        int g = (int)(Col % 256);
        int r = (int)(Col / 256 % 256);
		return System.Drawing.Color.FromArgb(b, g, r);
    }

	/// <summary>
	/// Converts a color structure to integer to be used for storing in singles.
	/// </summary>
	/// <param name="Col"></param>
	/// <returns></returns>
	public static int ToPackedColor(System.Drawing.Color Col)
	{
        // + binds tighter than <<, so this is (B<<16)+(G<<8)+R, with red in the low byte as
        // ColorFromPacked reads it; alpha is dropped. Example: R10 G20 B30 packs to 1971210.
        return ((Col.B << 8) + Col.G << 8) + Col.R;
    }

	/// <summary>
	/// An element can have a specific color
	/// </summary>
	/// <value></value>
	/// <returns></returns>
	/// <remarks></remarks>
	public System.Drawing.Color Color {
        get {
            // Assumes a non-empty wrapper. The getter reads the element colour index even for
            // text, while the setter writes the text style colour for text; -1 (by level) takes
            // the level's element colour.
            return GraphicElement.ColorFromIndex(_Element.Color == -1 ? _Element.Level.ElementColor : _Element.Color);
        }
        set {
            if (_Element != null) {
                if (_Element.IsTextElement()) {
                    // The colour is reduced to the nearest colour table entry, so the getter
                    // returns that entry's colour rather than the exact value set.
                    _Element.AsTextElement().TextStyle.Color = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.ActiveDesignFile.ExtractColorTable().FindClosestColor(ToPackedColor(value));
                } else {
                    _Element.Color = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp.ActiveDesignFile.ExtractColorTable().FindClosestColor(ToPackedColor(value));
                }
                // Rewrite runs only for elements with a positive file position.
                if (_Element.FilePosition > 0) {
                    _Element.Rewrite();
                }
            }
        }
    }
    /// <summary>
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public string Description {
        get {
            // Both accessors throw NotSupportedException, so callers must not use Description.
            throw new System.NotSupportedException();
        }
        set {
            throw new System.NotSupportedException();
        }
    }

	/// <summary>
	/// Pen width in mm
	/// </summary>
	/// <value></value>
	/// <returns></returns>
	/// <remarks></remarks>
	public float Width {
        get {
            if (_Element != null) {
                // Line weight is returned unchanged; an empty wrapper reports 0.
                return _Element.LineWeight;
            }
            return 0;
        } 
        set {
            if (_Element != null) {
                // The int cast truncates fractions toward zero, e.g. 2.7 becomes 2.
                _Element.LineWeight = (int)value;
            }
        }
    }
}

/*
 * Models a text label as a geometry: a base point, a per-character vector Vx, a per-line vector Vy
 * and horizontal and vertical placement. Spatial queries and operations are passed to Polygon, a
 * MultiPolygon built on first use by a creator installed in TextPolygonCreator or, failing that,
 * by CreatePolygon, which draws one box per line. Setters that change the layout clear the cached
 * polygon, so it is rebuilt on next access. Binary serialization writes the layout fields followed
 * by that polygon, and the text form is written by ToStringBuilder and parsed by FromString.
 * Coordinate transforms map the base point and the tips of Vx and Vy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.SqlServer
  {
  // The base point is defined to be the top-left of the box around the text
  // The Vx and Vy are not required to be perpendicular. This can be useful in order to represent oblique text
  public class GraphicText
   : BoundedGeometry
   , IVertexEnumerable2D
   , IVertexSnapable
    , IVertexEditable
    {
    public delegate MultiPolygon TextPolygonCreatorDelegate(GraphicText txt);
    /// <summary>
    /// The array reference is fixed but slot 0 can be assigned, which swaps in another outline
    /// builder for every GraphicText; while it is null, Polygon uses CreatePolygon.
    /// </summary>
    public static readonly TextPolygonCreatorDelegate[] TextPolygonCreator=new TextPolygonCreatorDelegate[1];

    string _text="";
    /// <summary>
    /// Every layout setter sets _polygon to null, so a later Polygon access rebuilds the outline
    /// from the new values.
    /// </summary>
    public string Text { get { return _text; } set { _text=value; _polygon=null; } }

    string _fontName="Arial";
    public string FontName { get { return _fontName; } set { _fontName=value; _polygon=null; } }

    SPoint2D _basePoint;
    public override SPoint2D BasePoint { get { return _basePoint; } set { _basePoint=value; _polygon=null; } }

    VerticalPlacement _verticalPlacement;
    public VerticalPlacement VerticalPlacement { get { return _verticalPlacement; } set { _verticalPlacement=value; _polygon=null; } }
    HorizontalPlacement _horizontalPlacement;
    public HorizontalPlacement HorizontalPlacement { get { return _horizontalPlacement; } set { _horizontalPlacement=value; _polygon=null; } }

    SPoint2D _vx; // Vx
    public override SPoint2D Vx { get { return _vx; } set { _polygon=null; _vx=value; } }
    SPoint2D _vy; // Vy
    public override SPoint2D Vy { get { return _vy; } set { _polygon=null; _vy=value; } }

    MultiPolygon _polygon;
    /// <summary>
    /// Built once per change of layout and then cached; ReadOGC can also fill the cache directly
    /// from a stream.
    /// </summary>
    public MultiPolygon Polygon
      {
      get
        {
        if(_polygon==null)
          {
          if(GraphicText.TextPolygonCreator[0]!=null)
            {
            _polygon=GraphicText.TextPolygonCreator[0](this);
            }
          else
            {
            _polygon=CreatePolygon();
            }
          }
        return _polygon;
        }
      }

    /// <summary>
    /// Builds one rectangle per text line, each as wide as its character count times Vx and one Vy
    /// tall, then shifts each rectangle to honour the placement settings.
    /// </summary>
    MultiPolygon CreatePolygon()
      {
      List<Polygon> letterPolygons=new List<Polygon>();
      // Carriage returns are dropped so that "\r\n" and "\n" split alike; empty text yields one
      // line of length zero and so one zero-width box.
      string[] lines=_text.Replace("\r","").Split('\n');
      
      double[] lineLengths=new double[lines.Length];

      for(int i=0; i<lines.Length; ++i)
        {
        lineLengths[i]=lines[i].Length;
        letterPolygons.Add(new Polygon(new LineString[]
          {new LineString(new SPoint2D[]
            {
            _basePoint-_vy*i,
            _basePoint-_vy*i-_vy,
            _basePoint-_vy*i-_vy+_vx*lineLengths[i],
            _basePoint      -_vy*i+_vx*lineLengths[i],
            _basePoint-_vy*i,
             }
            ),
          }
          ));
        }
      // Shift along Vy in line heights: with Bottom and two lines, the block moves up by 2*Vy so
      // that its bottom edge lies on the base point, and with VCenter it moves up by 1*Vy.
      double vPlace=0;
      switch(_verticalPlacement)
        {
        case VerticalPlacement.Bottom:
          vPlace=lines.Length;
          break;
        case VerticalPlacement.VCenter:
          vPlace=lines.Length/2.0;
          break;
        case VerticalPlacement.Top:
          vPlace=0;
          break;
        }

      // We want to line the lines up to the left of the longest length
      double longestLineLength=0;
      foreach(double d in lineLengths)
        {
        longestLineLength=Math.Max(d,longestLineLength);
        }

      for(int i=0; i<lineLengths.Length; ++i)
        {
        // Each line is shifted on its own: with Right, the three-character line moves by -3*Vx so
        // that it ends at the base point, and with Center it moves by -1.5*Vx.
        double hPlace=0;
        switch(_horizontalPlacement)
          {
          case HorizontalPlacement.Center:
            hPlace=-lineLengths[i]/2;
            break;
          case HorizontalPlacement.Right:
            hPlace=-lineLengths[i];
            break;
          case HorizontalPlacement.Left:
            hPlace=0;
            break;
          }
        // The vertical and horizontal shifts are combined into one translation, applied to that
        // line's rectangle.
        SPoint3D delta=(_vx*hPlace+_vy*vPlace).Project3D();
        AffineTransform tx=new AffineTransform(delta);
        letterPolygons[i]=letterPolygons[i].Transform(tx) as Polygon;
        }
      MultiPolygon result=new MultiPolygon();
      foreach(Polygon p in letterPolygons)
        {
        result.Objects.Add(p);
        }
      return result;
      }

    public GraphicText()
      {
      }

    /// <summary>
    /// The size becomes an axis-aligned Vx of (size,0) and Vy of (0,size); FontName keeps its
    /// default.
    /// </summary>
    public GraphicText(
      string text,
      SPoint2D basePoint,
      double size,
      HorizontalPlacement horPlacement=HorizontalPlacement.Left,
      VerticalPlacement vertPlacement=VerticalPlacement.Top)
      {
      _text=text;
      _basePoint=basePoint;
      _vx=new SPoint2D(size,0);
      _vy=new SPoint2D(0,size);
      _horizontalPlacement=horPlacement;
      _verticalPlacement=vertPlacement;
      }
      
    /// <summary>
    /// Vy is derived from Vx by rotating it 90 degrees counter-clockwise.
    /// </summary>
    public GraphicText(
      string text,
      SPoint2D basePoint,
      SPoint2D vx,
      HorizontalPlacement horPlacement=HorizontalPlacement.Left,
      VerticalPlacement vertPlacement=VerticalPlacement.Top)
      {
      _text=text;
      _basePoint=basePoint;
      _vx=vx;
      _vy=vx.Rotate90CCW();
      _horizontalPlacement=horPlacement;
      _verticalPlacement=vertPlacement;
      }

    public GraphicText(
      string text,
      SPoint2D basePoint,
      SPoint2D vx,
      SPoint2D vy,
      HorizontalPlacement horPlacement=HorizontalPlacement.Left,
      VerticalPlacement vertPlacement=VerticalPlacement.Top)
      {
      _text=text;
      _basePoint=basePoint;
      _vx=vx;
      _vy=vy;
      _horizontalPlacement=horPlacement;
      _verticalPlacement=vertPlacement;
      }

    public override double Area() { return Polygon.Area(); }
    public override SPoint3D BasePoint3D { get { return _basePoint.Project3D(); } set { _basePoint=value.Project(); _polygon=null; } }
    public override Geometry Boundary() { return Polygon.Boundary(); }
    public override Geometry Buffer(double d) { return Polygon.Buffer(d); }
    public override Geometry Centroid() { return Polygon.Centroid(); }

    /// <summary>
    /// The copy takes the layout and font name but not the cached polygon, so the copy builds its
    /// own outline when first used.
    /// </summary>
    public override Geometry Clone()
      {
      return new GraphicText(_text,_basePoint,_vx,_vy,_horizontalPlacement,_verticalPlacement) { FontName=_fontName };
      }

    /// <summary>
    /// An empty outline marks the bounds empty, otherwise the bounds are taken from the outline;
    /// false is returned on both paths.
    /// </summary>
    public override bool ComputeBounds()
      {
      if(Polygon.IsEmpty()==1)
        {
        _Bounds.Empty=true;
        return false;
        }
      _Bounds=Polygon.Bounds();
      return false;
      }

    public override int Contains(Geometry rhs)
      {
      return Polygon.Contains(rhs);
      }

    public override Geometry ConvexHull()
      {
      return Polygon.ConvexHull();
      }

    public override int Crosses(Geometry rhs)
      {
      return Polygon.Crosses(rhs);
      }

    public override Geometry Difference(Geometry rhs)
      {
      return Polygon.Difference(rhs);
      }

    public override int Dimension { get { return Polygon.Dimension; } }
    public override int Disjoint(Geometry rhs)
      {
      return Polygon.Disjoint(rhs);
      }

    public override double Distance(Geometry rhs)
      {
      return Polygon.Distance(rhs);
      }

    public override Geometry Envelope { get { return Polygon.Envelope; } }

    /// <summary>
    /// Returns 1 only for another GraphicText with the same text and placements and with base
    /// point, Vx and Vy equal within 1e-6; the font name is not compared.
    /// </summary>
    public override int Equals(Geometry rhs)
      {
      GraphicText g2=rhs as GraphicText;
      if(g2==null) return 0;
      if(_text!=g2._text) return 0;
      if(!_vx.PracticallyEqual(g2._vx,1e-6)) return 0;
      if(!_vy.PracticallyEqual(g2._vy,1e-6)) return 0;
      if(!_basePoint.PracticallyEqual(g2._basePoint,1e-6)) return 0;
      if(_verticalPlacement!=g2._verticalPlacement) return 0;
      if(_horizontalPlacement!=g2._horizontalPlacement) return 0;
      return 1;
      }

    public override bool IsNull { get { return false; } }
    public override Geometry FilterDistance(double tolerance)
      {
      return Polygon.FilterDistance(tolerance);
      }

    public override GeometryTypeCode GeometryCode { get { return GeometryTypeCode.GRAPHICTEXT; } }

    /// <summary>
    /// The hook is tested against the outline in a scratch list, and then only the first hit is
    /// reported, with this text as the hooked geometry; on a miss the caller's list is left as it
    /// was.
    /// </summary>
    public override bool Hook(double px,double py,PerspectiveTransform tx,double tolerance,HookList list)
      {
      HookList hl=new HookList();
      if(Polygon.Hook(px,py,tx,tolerance,hl))
        {
        list.Add(new HookDescriptor(
          this,
          hl[0].Distance,
          hl[0].HookPosition));
        return true;
        }
      return false;
      }

    public override Geometry Intersection(Geometry rhs)
      {
      return Polygon.Intersection(rhs);
      }

    public override int Intersects(Geometry rhs)
      {
      return Polygon.Intersects(rhs);
      }

    public override int Overlaps(Geometry rhs)
      {
      return Polygon.Overlaps(rhs);
      }

    /// <summary>
    /// Attributes are read after the geometry data, matching the order used by Write.
    /// </summary>
    public override void Read(BinaryReader rr)
      {
      OGCBinaryReader r1=new OGCBinaryReader(rr,false);
      ReadOGC(r1);
      r1.ReadAttributes(this);
      }

    /// <summary>
    /// Fields are read in the order WriteTextData writes them: type code, text, base point, Vx, Vy,
    /// horizontal byte, vertical byte, then the outline.
    /// </summary>
    public override void ReadOGC(OGCBinaryReader r)
      {
      r.ExpectGeometryTypeCode(GeometryCode);
      _text=r.ReadString();
      _basePoint.Read(r);
      _vx.Read(r);
      _vy.Read(r);
      _horizontalPlacement=(HorizontalPlacement)r.ReadByte();
      _verticalPlacement=(VerticalPlacement)r.ReadByte();
      // The outline is read from the stream and not rebuilt, so a stored outline, including one
      // made by an installed creator, is kept.
      _polygon=new MultiPolygon();
      _polygon.ReadOGC(r);
      }

    public override int Relate(Geometry rhs,string patternMatrix)
      {
      return Polygon.Relate(rhs,patternMatrix);
      }

    public override string Relation(Geometry rhs)
      {
      return Polygon.Relation(rhs);
      }

    public override Geometry SymmetricDifference(Geometry rhs)
      {
      return Polygon.SymmetricDifference(rhs);
      }

    public override Geometry ToMultiPolygon()
      {
      return Polygon;
      }

    public override int Touches(Geometry rhs)
      {
      return Polygon.Touches(rhs);
      }

    /// <summary>
    /// Output has the form TYPE("text",x y,vx vy,vx vy,"font",h,v), with the placements written as
    /// integers.
    /// </summary>
    public override void ToStringBuilder(StringBuilder sb)
      {
      sb.Append(GeometryType+"(");
      sb.Append((char)'"');
      // Double quotes inside the text are doubled, so a"b is written as "a""b".
      sb.Append(_text.Replace("\"","\"\""));
      sb.Append((char)'"');
      sb.Append((char)',');
      _basePoint.ToStringBuilder(sb," ");
      sb.Append((char)',');
      _vx.ToStringBuilder(sb," ");
      sb.Append((char)',');
      _vy.ToStringBuilder(sb," ");
      sb.Append((char)',');
      sb.Append((char)'"');
      sb.Append(_fontName);
      sb.Append((char)'"');
      sb.Append((char)',');
      sb.Append((int)_horizontalPlacement);
      sb.Append((char)',');
      sb.Append((int)_verticalPlacement);
      sb.Append((char)')');
      }

    /// <summary>
    /// Parses the form written by ToStringBuilder, field by field, and throws SpatialVUException
    /// naming the first token that does not match.
    /// </summary>
    public override void FromString(StringParser sp)
      {
      if(!sp.PassGeoCode(GeometryType))
        {
        throw new SpatialVUException("Expected '"+GeometryType
          +"' in GraphicText representation");
        }
      if(!sp.Pass("("))
        {
        throw new SpatialVUException("Expected '(' after '"+GeometryType
          +"' in GraphicText representation");
        }
      if(!sp.PassQuotedString(ref _text))
        {
        throw new SpatialVUException(
          "Expected quoted string after ( in GraphicText representation");
        }
      if(!sp.Pass(","))
        {
        throw new SpatialVUException(
          "Expected ',' after text in GraphicText representation");
        }
      if(!_basePoint.FromString(sp))
        {
        throw new SpatialVUException(
          "Expected location coordinates after text in GraphicText representation");
        }
      if(!sp.Pass(","))
        {
        throw new SpatialVUException(
          "Expected ',' after location coordinates in GraphicText representation");
        }
      if(!_vx.FromString(sp))
        {
        throw new SpatialVUException(
          "Expected two coordinates of the X vector after , in GraphicText representation");
        }
      if(!sp.Pass(","))
        {
        throw new SpatialVUException(
          "Expected ',' after X vector coordinates in GraphicText representation");
        }
      if(!_vy.FromString(sp))
        {
        throw new SpatialVUException(
          "Expected two coordinates of the Y vector after , in GraphicText representation");
        }
      if(!sp.Pass(","))
        {
        throw new SpatialVUException(
          "Expected ',' after Y vector coordinates in GraphicText representation");
        }
      if(!sp.PassQuotedString(ref _fontName))
        {
        throw new SpatialVUException(
          "Expected fontName after Y vector coordinates in GraphicText representation");
        }
      if(!sp.Pass(","))
        {
        throw new SpatialVUException(
          "Expected ',' after font Name in GraphicText representation");
        }
      int dataValue=0;
      // Placement values must lie between 0 and 2; the same variable is reused for the vertical
      // placement.
      if(!sp.PassInt(ref dataValue) || dataValue>2 || dataValue<0)
        {
        throw new SpatialVUException(
          "Expected 0, 1 or 2 for horizontal placement after font name in GraphicText representation");
        }
      _horizontalPlacement=(HorizontalPlacement)dataValue;
      if(!sp.Pass(","))
        {
        throw new SpatialVUException(
          "Expected ',' after horizontal alignment in GraphicText representation");
        }
      if(!sp.PassInt(ref dataValue) || dataValue>2 || dataValue<0)
        {
        throw new SpatialVUException(
          "Expected 0, 1 or 2 for vertical placement after horizontal placement in GraphicText representation");
        }
      _verticalPlacement=(VerticalPlacement)dataValue;
      if(!sp.Pass(")"))
        {
        throw new SpatialVUException(
          "Expected ')' after vertical alignment in GraphicText representation");
        }

      // Fields were set directly, bypassing the property setters, so the cached outline is cleared
      // here.
      _polygon=null;
      MakeDirty();
      }
      
    /// <summary>
    /// Works on a clone so that this object is left unchanged.
    /// </summary>
    public override Geometry Transform(AffineTransform tx)
      {
      Geometry g=Clone();
      g.TransformInPlace(tx);
      return g.BaseObject();
      }
    
    public override Geometry TransformCoordinates(int newSrid)
      {
      // When the SRID already matches, this same object is returned and not a copy.
      if(_SRID==newSrid) return this;
      CoordinateTransformation c=new CoordinateTransformation(_SRID,newSrid);
      SPoint2D base0=c.Transform2D(_basePoint);
      // Vx and Vy are mapped by transforming the points base+Vx and base+Vy and subtracting the
      // new base: for base (10,20) and Vx (1,0), the new Vx is T(11,20)-T(10,20).
      GraphicText g=new GraphicText(_text,
        base0,
        c.Transform2D(_basePoint+Vx)-base0,
        c.Transform2D(_basePoint+Vy)-base0,
        _horizontalPlacement,
        _verticalPlacement);
      g.FontName=_fontName;
      g._SRID=newSrid;
      return g;
      }

    public override void TransformCoordinatesInPlace(int newSrid)
      {
      if(_SRID==newSrid) return;
      CoordinateTransformation c=new CoordinateTransformation(_SRID,newSrid);
      SPoint2D base0=c.Transform2D(_basePoint);
      // Both vectors are computed from the old base point, before _basePoint is overwritten below.
      _vx=c.Transform2D(_basePoint+Vx)-base0;
      _vy=c.Transform2D(_basePoint+Vy)-base0;
      _basePoint=base0;
      _SRID=newSrid;
      _polygon=null;
      MakeDirty();
      }
      
    public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
      {
      SPoint2D base0=tx.Transform2D(_basePoint);
      GraphicText g=new GraphicText(_text,
        base0,
        tx.Transform2D(_basePoint+Vx)-base0,
        tx.Transform2D(_basePoint+Vy)-base0,
        _horizontalPlacement,
        _verticalPlacement);
      g.FontName=_fontName;
      return MakeSame(g);
      }

    public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
      {
      SPoint2D base0=tx.Transform2D(_basePoint);
      // As in the SRID version, the vectors must be derived before the base point is replaced.
      _vx=tx.Transform2D(_basePoint+Vx)-base0;
      _vy=tx.Transform2D(_basePoint+Vy)-base0;
      _basePoint=base0;
      _polygon=null;
      MakeDirty();
      }
      
    public override void TransformInPlace(AffineTransform tx)
      {
      _basePoint=tx.Apply2D(_basePoint);
      // Vx and Vy are offsets rather than positions, so they go through ApplyZeroRelative2D, and
      // only the base point goes through Apply2D.
      tx.ApplyZeroRelative2D(ref _vx);
      tx.ApplyZeroRelative2D(ref _vy);
      _polygon=null;
      MakeDirty();
      }

    public override Geometry Union(Geometry rhs)
      {
      return Polygon.Union(rhs);
      }

    public override int Within(Geometry rhs)
      {
      return Polygon.Within(rhs);
      }

    /// <summary>
    /// The field order here must match ReadOGC; the outline is written last, taken from Polygon, so
    /// it is built first if it is not cached.
    /// </summary>
    void WriteTextData(OGCBinaryWriter ww)
      {
      ww.WriteGeometryTypeCode(GeometryCode);
      ww.Write(_text);
      _basePoint.Write(ww);
      _vx.Write(ww);
      _vy.Write(ww);
      ww.Write((byte)_horizontalPlacement);
      ww.Write((byte)_verticalPlacement);
      Polygon.WriteOGC(ww);
      }
    public override void Write(BinaryWriter ww)
      {
      OGCBinaryWriter r2=new OGCBinaryWriter(ww);
      WriteTextData(r2);
      r2.WriteAttributes(this);
      }

    public IEnumerable<SPoint2D> Vertices2D
      {
      get
        {
        return Polygon.Vertices2D;
        }
      }

    public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
      {
      get
        {
        return Polygon.SnapableVertices;
        }
      }

    /// <summary>
    /// Only the base point can be edited, so the count is fixed at one and every index refers to
    /// it.
    /// </summary>
    public int EditableVertexCount
      {
      get
        {
        return 1;
        }
      }

    public SPoint3D GetEditableVertex(int index)
      {
      return _basePoint.Project3D();
      }

    public bool SetEditableVertex(SPoint3D val,int index)
      {
      // The index is ignored; the BasePoint setter moves the text and clears the cached outline.
      BasePoint=val.Project();
      _polygon=null;
      return true;
      }

    /// <summary>
    /// Vertices cannot be deleted or inserted, because the text always has exactly one editable
    /// vertex.
    /// </summary>
    public bool DeleteEditableVertex(int index)
      {
      return false;
      }

    public bool InsertEditableVertexBefore(SPoint3D val,int index)
      {
      return false;
      }

    public bool InsertEditableVertexAfter(SPoint3D val,int index)
      {
      return false;
      }
    
    public override Geometry Project3D()
      {
      // Builds a GraphicTextZ from the same layout, with the base point and both vectors converted
      // to 3D and the font name copied.
      GraphicTextZ tz=new GraphicTextZ(_text,_basePoint.Project3D(),_vx.Project3D(),_vy.Project3D(),_horizontalPlacement,_verticalPlacement);
      tz.FontName=_fontName;
      return MakeSame(tz);
      }

    public override Geometry Extrude(SPoint3D dir,double downWards,double upWards,bool closeTop,bool closeBottom)
      {
      // Extrusion uses the outline polygons, so the result is a solid made from the text boxes.
      return ToMultiPolygon().Extrude(dir,downWards,upWards,closeTop,closeBottom);
      }

    }
  }

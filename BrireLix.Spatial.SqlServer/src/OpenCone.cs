using System;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
  /// <summary>
  /// A variation of a cone which supports a surface defined by a circle at the base and the large side of the cone and the perimeter of
  /// a circle at the top, and a single vertex at the small side of the cone.
  /// </summary>
  [Serializable]
  public sealed class OpenCone : TinZ
  {

    private SPoint3D _BasePoint;
    private SPoint3D _Vx, _Vy, _Vz;
    private int _HorizontalSegments = 32;
    private double _TopFactor = 1.0;

    /// <summary>
    /// Create a Cone
    /// </summary>
    public OpenCone()
    {

    }
    public OpenCone(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, double topFactor)
    {
      Create(center, vx, vy, vz, topFactor);
    }

    /// <summary>
    /// Dimension of surface is 2
    /// </summary>
    public override int Dimension => 2;

    /// <summary>
    ///  returns True (1) if a geometry has no points
    /// NOTE: Synonymous with IsNull
    /// </summary>
    /// <returns></returns>
    public override int IsEmpty()
    {
      if (IsNull == true) return 1;
      return 0;
    }


    /// <summary>
    /// Closed (and non self-intersecting)
    /// </summary>
    /// <returns></returns>
    public override int IsSimple() => 1;


    /// <summary>
    /// Gets or sets the horizontal segments.
    /// The number of segments that go around the cone (longitude slices in facets)
    /// </summary>
    /// <value>
    /// The horizontal segments.
    /// </value>
    public int HorizontalSegments
    {
      get => _HorizontalSegments;
      set
      {
        _HorizontalSegments = value;
        Regenerate();
      }
    }


    public void Regenerate()
    {
      //somethings changed on the base, to go ahead and recompute the Surface
      Clear(); // all faces yet to be created
      int ii;
      int jj, kk, ll;
      var sins = new double[_HorizontalSegments];
      var coss = new double[_HorizontalSegments];
      int verticesBefore;
      Vertex v1;
      {
        for (ii = 0; ii < _HorizontalSegments; ii++)
        {
          // Angle step is a full turn divided evenly, so 32 segments gives 2*pi/32 (11.25 degrees)
          // per vertex; zero segments divides by zero and leaves the surface with no base
          // vertices.
          double a = 2.0 * Math.PI * ii / _HorizontalSegments;
          sins[ii] = Math.Sin(a);
          coss[ii] = Math.Cos(a);
        }
        // create base vertices
        for (jj = 0; jj < _HorizontalSegments; jj++)
        {
          // Base ring occupies vertex indices 0 to HorizontalSegments-1; the facet loops below
          // rely on this order.
          AddVertex(_BasePoint + (_Vx * coss[jj] + _Vy * sins[jj]));
        }
        //Create top vertices
        if (_TopFactor >= Parameters.TheParameters.TOLERANCE3D) { 
          for (kk = 0; kk < _HorizontalSegments; kk++)
          {
            // Top ring is the base ring scaled by TopFactor and lifted by Vz; it occupies indices
            // HorizontalSegments to 2*HorizontalSegments-1.
            AddVertex(_BasePoint + _Vz + (_Vx * coss[kk] + _Vy * sins[kk]) * _TopFactor);
          }
        }
        // The tip vertex is added in both branches; with a top ring it sits after both rings and
        // no facet uses it.
        v1 = AddVertex(_BasePoint + _Vz); // tip vertex
        // verticesBefore starts at the first top-ring index, so verticesBefore -
        // HorizontalSegments is the matching base vertex.
        verticesBefore = _HorizontalSegments;
        if (_TopFactor >= Parameters.TheParameters.TOLERANCE3D)
        {
          for (ll = 0; ll < _HorizontalSegments - 1; ll++)
          {
            // Each side quad between base and top ring is split into two triangles sharing the
            // base vertex.
            AddFacet(Vertices[verticesBefore - _HorizontalSegments], Vertices[verticesBefore], Vertices[verticesBefore + 1]);
            AddFacet(Vertices[verticesBefore - _HorizontalSegments], Vertices[verticesBefore + 1], Vertices[verticesBefore - _HorizontalSegments + 1]);
            verticesBefore++; // next vertice to be created
          }
          // The final quad joins the last column back to column 0; with 32 segments verticesBefore
          // is 63 here, so top 63 pairs with base 31 and base 0.
          AddFacet(Vertices[verticesBefore - _HorizontalSegments], Vertices[verticesBefore], Vertices[verticesBefore - _HorizontalSegments + 1]);//wrap earound to create last face
          // The index verticesBefore - 2*HorizontalSegments + 1 resolves to base vertex 0 (63 - 64
          // + 1) and closes the ring.
          AddFacet(Vertices[verticesBefore - _HorizontalSegments], Vertices[verticesBefore - _HorizontalSegments + 1], Vertices[verticesBefore - 2 * _HorizontalSegments + 1]);//wrap earound to create last face
        }
        else
        {
          for (ll = 0; ll < _HorizontalSegments - 1; ll++)
          {
            // Without a top ring, verticesBefore - HorizontalSegments walks the base ring from 0
            // and each triangle fans to the tip.
            AddFacet(Vertices[verticesBefore - _HorizontalSegments], v1, Vertices[verticesBefore - _HorizontalSegments + 1]);
            verticesBefore++; // next vertice to be created
          }
          // Closes the fan: with 32 segments verticesBefore is 31 here, giving base 31, tip and
          // base 0.
          AddFacet(Vertices[verticesBefore - _HorizontalSegments], v1, Vertices[verticesBefore - 2 * _HorizontalSegments + 1]);//wrap earound to create last face
        }


      }

    }

    /// <summary>
    /// Create the cone
    /// </summary>
    /// <param name="center">Center of the base of the cone</param>
    /// <param name="vx">X radius vector of the base of the cone</param>
    /// <param name="vy">Y radius vector of the base of the cone</param>
    /// <param name="vz">Axis vector from the base to the tip of the cone</param>
    /// <param name="topFactor">Scale of the top circle relative to the base</param>
    public void Create(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, double topFactor)
    {
      //somethings changed on the base, to go ahead and recompute the Surface
      _BasePoint = center;
      _Vx = vx;
      _Vy = vy;
      _Vz = vz;
      _TopFactor = topFactor;
      Regenerate();
    }

    /// <summary>
    /// Like the other geometry setters this calls Regenerate, so a new value takes effect
    /// immediately.
    /// </summary>
    public double TopFactor { get => _TopFactor; set { _TopFactor = value; Regenerate(); } }

    public override SPoint3D BasePoint3D
    {
      get => _BasePoint;
      set {
        _BasePoint = value;
        Regenerate();
      }
      //let's Directly set the point
    }
    public override SPoint3D Vx3D
    {
      get => _Vx;
      set
      {
        _Vx = value;
        Regenerate();
      }
      //let's Directly set the point
    }
    public override SPoint3D Vy3D
    {
      get => _Vy;
      set
      {
        _Vy = value;
        Regenerate();
      }
      //let's Directly set the point
    }
    public override SPoint3D Vz3D
    {
      get => _Vz;
      set
      {
        _Vz = value;
        Regenerate();
      }
      //let's Directly set the point
    }
    public override double Area() => base.Area();
    /// <summary>
    /// Centroid is taken as the midpoint of the axis, not from the facets.
    /// </summary>
    public override Geometry Centroid() => MakeSame(new PointZ(_BasePoint + _Vz / 2.0));
    public override Geometry PointOnSurface() => base.PointOnSurface();
    public override GeometryTypeCode GeometryCode => GeometryTypeCode.OPENCONE;

    /// <summary>
    /// Reads the OpenCone from a custom binary format, followed by its attributes.
    /// </summary>
    /// <param name="rr"></param>
    /// <returns></returns>
    public override void Read(BinaryReader rr)
    {
      var r = new OGCBinaryReader(rr, false);
      ReadOGC(r);
      r.ReadAttributes(this);
    }

    /// <summary>
    /// Reads from an imput binary stream
    /// </summary>
    /// <param name="r"></param>
    public override void ReadOGC(OGCBinaryReader r)
    {
      r.ExpectGeometryTypeCode(GeometryCode);
      // Field order here must match WriteOGC exactly: base point, Vx, Vy, Vz, then the top factor.
      _BasePoint.Read(r);
      _Vx.Read(r);
      _Vy.Read(r);
      _Vz.Read(r);
      _TopFactor = r.ReadDouble();
      // Only the defining vectors are stored, so the mesh is rebuilt from them after reading;
      // HorizontalSegments is not stored and keeps the reader's current value.
      Regenerate();
    }

    /// <summary>
    /// Writes to an output binary formmated stream
    /// </summary>
    /// <param name="ww"></param>
    /// <returns></returns>
    public override void Write(BinaryWriter ww)
    {
      var w = new OGCBinaryWriter(ww);
      WriteOGC(w);
      w.WriteAttributes(this);
    }

    /// <summary>
    /// Write OpenCone in OGC compatible Binary format
    /// </summary>
    /// <param name="w"></param>
    /// <returns></returns>
    public override void WriteOGC(OGCBinaryWriter w)
    {
      // The type code prefix lets ReadOGC reject a stream holding another geometry type.
      w.WriteGeometryTypeCode(GeometryCode);//in all  cases, write the prefix
      _BasePoint.Write(w);
      _Vx.Write(w);
      _Vy.Write(w);
      _Vz.Write(w);
      w.Write(_TopFactor);
    }

    /// <summary>
    /// An OpenCone with all three vectors zero, such as Null, is null
    /// </summary>
    public override bool IsNull => _Vx == SPoint3D.Zero && _Vy == SPoint3D.Zero && _Vz == SPoint3D.Zero;


    /// <summary>
    /// Initializes the OpenCone from the string.   This method is primarily used for debugging.
    /// </summary>
    /// <returns></returns>
    public override void FromString(StringParser sp)
    {
      // Text form is TYPE(center,vx,vy,vz,topFactor); any missing token throws, and fields parsed
      // before the failure stay overwritten.
      if (!sp.PassGeoCode(GeometryType)) throw new SpatialVUException("Expected '" + GeometryType + "' in OpenCone representation");
      if (!sp.Pass("(")) throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in OpenCone representation");
      if (!_BasePoint.FromString(sp)) throw new SpatialVUException("Expected center in " + GeometryType + " representation");
      if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after center in " + GeometryType + " representation");
      if (!_Vx.FromString(sp)) throw new SpatialVUException("Expected X Radius vector in " + GeometryType + " representation");
      if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after X Radius vector in " + GeometryType + " representation");
      if (!_Vy.FromString(sp)) throw new SpatialVUException("Expected Y Radius vector in " + GeometryType + " representation");
      if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' Y Radius vector in " + GeometryType + " representation");
      if (!_Vz.FromString(sp)) throw new SpatialVUException("Expected Z Axis vector in " + GeometryType + " representation");
      if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' Z Axis vector in " + GeometryType + " representation");
      if (!sp.PassDouble(ref _TopFactor)) throw new SpatialVUException("Expected Top Factor in " + GeometryType + " representation");
      if (!sp.Pass(")")) throw new SpatialVUException("Expected ')' in " + GeometryType + " representation");
      Regenerate();
    }
    /// <summary>
    /// Appends to a string bufffer the string representation of this object. 
    /// </summary>
    /// <param name="sb"></param>
    /// <returns></returns>
    public override void ToStringBuilder(StringBuilder sb)
    {
      // Do NOT call base class.
      sb.Append(GeometryType + "(");
      _BasePoint.ToStringBuilder(sb," ");
      sb.Append(',');
      _Vx.ToStringBuilder(sb, " ");
      sb.Append(',');
      _Vy.ToStringBuilder(sb, " ");
      sb.Append(',');
      _Vz.ToStringBuilder(sb, " ");
      sb.Append(',');
      // Written last so FromString reads it after the fourth comma, matching this order.
      sb.Append(NumberFormatter.ToString(_TopFactor));
      sb.Append(')');
    }


    /// <summary>
    /// Parse a string representation and create a object from it.
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static OpenCone Parse(string s)
    {
      StringParser sp = new StringParser(s);
      OpenCone result = new OpenCone();
      result.FromString(sp);
      return result;
    }

    /// <summary>
    /// Returns an empty OpenCone 
    /// </summary>
    public static OpenCone Null => new OpenCone();
    /// <summary>
    /// Copies THIS cone into another cone. 
    /// </summary>
    /// <returns></returns>
    public override Geometry Clone()
    {
      OpenCone tz = new OpenCone();
      // The defining vectors and this cone's segment count are copied.
      tz._HorizontalSegments = _HorizontalSegments;
      tz.Create(_BasePoint, _Vx, _Vy, _Vz,_TopFactor);
      return MakeSame(tz);
    }

    /// <summary>
    /// Returns the OpenCone in the form of a string 
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      var sb = new StringBuilder();
      ToStringBuilder(sb);
      return sb.ToString();
    }

    #region HOOK
    public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list) => base.Hook(px, py, tx, tolerance, list);
    #endregion
    #region TRANSFORM FUNCTIONS

    /// <summary>
    /// Applies a transform to a geometry
    /// </summary>
    /// <returns></returns>
    public override void TransformInPlace(AffineTransform tx)
    {
      base.TransformInPlace(tx);
      tx.ApplyTo(ref _BasePoint);
      tx.ApplyZeroRelative(ref _Vx);
      tx.ApplyZeroRelative(ref _Vy);
      tx.ApplyZeroRelative(ref _Vz);
    }

    public override Geometry Transform(AffineTransform tx)
    {
      // Transforms a clone so this cone is left unchanged.
      Geometry gm = Clone();
      gm.TransformInPlace(tx);
      return gm.BaseObject();
    }

    #endregion

    #region SPATIAL RELATIONSHIPS
    /// <summary>
    /// Boundary of the cone
    /// </summary>
    /// <returns></returns>
    public override Geometry Boundary() => base.Boundary();


    /// <summary>
    /// Intersection between this cone and another geometry
    /// </summary>
    /// <param name="rhs">Geometry to return intersection to</param>
    /// <returns>A geometry that is the intersection</returns>
    public override Geometry Intersection(Geometry rhs) => base.Intersection(rhs);
    /// <summary>
    /// Difference between this cone and another geometry
    /// </summary>
    /// <param name="rhs">Geometry to return difference to</param>
    /// <returns>A geometry that is the difference</returns>
    public override Geometry Difference(Geometry rhs) => base.Difference(rhs);


    /// <summary>
    /// Union between this cone and another geometry
    /// </summary>
    /// <param name="rhs">Geometry to return union to</param>
    /// <returns>A geometry that is the union</returns>
    public override Geometry Union(Geometry rhs) => base.Union(rhs);

    /// <summary>
    /// Symmetric difference between this cone and another geometry
    /// </summary>
    /// <param name="rhs">Geometry to return symmetric difference to</param>
    /// <returns>A geometry that is the symmetric difference</returns>
    public override Geometry SymmetricDifference(Geometry rhs) => base.SymmetricDifference(rhs);


    /// <summary>
    /// Buffer around the cone
    /// </summary>
    /// <param name="d">Buffer distance</param>
    /// <returns>A geometry that is the buffer</returns>
    public override Geometry Buffer(double d) => base.Buffer(d);
    public override Geometry ConvexHull() => this;
    public override int Equals(Geometry rhs) => base.Equals(rhs);
    public override int Disjoint(Geometry rhs) => base.Disjoint(rhs);
    public override int Touches(Geometry rhs) => base.Touches(rhs);
    public override int Within(Geometry rhs) => base.Within(rhs);
    public override int Overlaps(Geometry rhs) => base.Overlaps(rhs);
    public override int Crosses(Geometry rhs) => base.Crosses(rhs);
    public override int Intersects(Geometry rhs) => base.Intersects(rhs);
    public override int Contains(Geometry rhs) => base.Contains(rhs);
    public override int Relate(Geometry rhs, string patternMatrix) => base.Relate(rhs, patternMatrix);
    public override string Relation(Geometry rhs) => base.Relation(rhs);
    /// <summary>
    /// Computes distances
    /// </summary>
    /// <param name="rhs">Other geometry</param>
    /// <returns>Smallest distance between any two points on the 2 geometries</returns>
    public override double Distance(Geometry rhs) => base.Distance(rhs);
    #endregion

  }
}

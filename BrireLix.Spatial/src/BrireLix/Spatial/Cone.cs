/*
 * Models a solid cone or truncated cone as a triangulated TinZ surface. The shape is kept as a
 * base point, two radius vectors, an axis vector and a top scale factor. Every path that changes
 * these values ends by calling Regenerate, which clears the mesh and rebuilds its vertices and
 * facets from the fields. Such paths include the constructors, Create, the 3D property setters,
 * HorizontalSegments, and binary or text reading. The five values are written and read in one
 * fixed order, both as OGC-style binary and as a parenthesised text form.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;


namespace  BrireLix.Spatial
{
  [Serializable()]
  public sealed class Cone : TinZ
  {

    /// <summary>
    /// Ring points are BasePoint + Vx*cos(phi) + Vy*sin(phi), so Vx and Vy act as the base ring's
    /// two radius vectors. Vz runs from the base point to the top centre.
    /// </summary>
    private SPoint3D _BasePoint;
    private SPoint3D _Vx;
    private SPoint3D _Vy;
    private SPoint3D _Vz;

    private int _HorizontalSegments = 32;
    /// <summary>
    /// Scale of the top ring relative to the base ring: 1.0 gives equal rings and 0.5 gives a top
    /// half as wide. Any value below TOLERANCE3D, zero or negative included, gives a pointed cone
    /// with no top ring.
    /// </summary>
    private double _TopFactor = 1.0;



    public Cone(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, double topFactor)
    {
      Create(center, vx, vy, vz, topFactor);
    }

    /// <summary>
    /// Builds an upright solid. diam becomes the length of both the X and Y radius vectors, so base
    /// ring points lie diam away from (x, y, z), and height sets the axis straight up.
    /// </summary>
    public Cone(double x, double y, double z, double diam, double height)
    {
      Create(new SPoint3D(x, y, z), new SPoint3D(diam, 0, 0), new SPoint3D(0, diam, 0), new SPoint3D(0, 0, height),1.0);
    }

    public Cone() : base() { }



    #region Accessors

    public override int Dimension { get { return 3; } }

    public override int IsEmpty()
    {
      return this.IsNull ? 1 : 0;
    }

    public override int IsSimple()
    {
      return 1;
    }

    


    #endregion

    public int HorizontalSegments
    {
      get {return _HorizontalSegments;}
      set {_HorizontalSegments = value;Regenerate();}
    }


    /// <summary>
    /// Rebuilds the mesh from the fields. With N segments and a top ring, vertex 0 is the base
    /// centre, 1..N the base ring, N+1..2N the top ring and 2N+1 the top centre. Without a top
    /// ring, the apex sits at N+1. Facets are added afterwards by index, so this layout cannot
    /// change without changing every index below.
    /// </summary>
    public void Regenerate()
    {

      Clear();

      int i, j;
      int k, kk, startindex;
      int TopIndex;

      double[] SinValues = new double[_HorizontalSegments];
      double[] CosValues = new double[_HorizontalSegments];
      for (j=0; j < _HorizontalSegments;j++)
      {
        double Phi = 2 * Math.PI * j / _HorizontalSegments;
        SinValues[j] = Math.Sin(Phi);
        CosValues[j] = Math.Cos(Phi);
      }

      AddVertexNoCheck(_BasePoint);
      for (i = 0; i < _HorizontalSegments; i++)
      {
        AddVertexNoCheck(_BasePoint + (_Vx * CosValues[i] + _Vy * SinValues[i]));
      }

      // Same test as the facet branch below; both must agree, or the facet indices point at the
      // wrong vertices.
      if (_TopFactor >= Parameters.TheParameters.TOLERANCE3D)
      {
        for (j = 0; j < _HorizontalSegments; j++)
        {
          AddVertexNoCheck(_BasePoint + _Vz + (_Vx * CosValues[j] + _Vy * SinValues[j]) * _TopFactor);
        }
      }
 

      TinZ.Vertex VertexZ = AddVertexNoCheck(_BasePoint + _Vz);


      // Fan over the base from the centre vertex: for N = 4 this adds (0,1,2), (0,2,3) and
      // (0,3,4), and the next line closes it with (0,4,1).
      for (i=0; i < _HorizontalSegments - 1; i++)
      {
        AddFacet(Vertices[0], Vertices[i + 1], Vertices[1 + i + 1]);
      }

      AddFacet(Vertices[0], Vertices[1 + _HorizontalSegments - 1], Vertices[1]);

      // In the top-ring branch, kk starts at the first top-ring vertex N+1, so kk - N is the
      // matching base-ring vertex. The cone branch uses only the kk - N side, again the base ring.
      kk = _HorizontalSegments + 1;


      if (_TopFactor >= Parameters.TheParameters.TOLERANCE3D)
      {

        // Each side quad between base point b_i and top point t_i is split into (b_i, t_i, t_i+1)
        // and (b_i, t_i+1, b_i+1).
        for (k = 0; k < _HorizontalSegments - 1; k++)
        {
          AddFacet(Vertices[kk - _HorizontalSegments], Vertices[kk], Vertices[kk + 1]);
          AddFacet(Vertices[kk - _HorizontalSegments], Vertices[kk + 1], Vertices[kk - _HorizontalSegments + 1]);
          kk++;
        }

        // Closes the side wall between the last and first ring points; with N = 4, kk is 8 here,
        // giving (4,8,5) and (4,5,1).
        AddFacet(Vertices[kk - _HorizontalSegments], Vertices[kk], Vertices[kk-_HorizontalSegments+1]);
        AddFacet(Vertices[kk - _HorizontalSegments], Vertices[kk - _HorizontalSegments + 1], Vertices[kk - 2 * _HorizontalSegments + 1]);

        // The vertex count is 2N+2, so this is N+1, the first top-ring vertex; for N = 4 it is 5.
        TopIndex = Vertices.Count - 1 - _HorizontalSegments;
        for (j = 0; j < _HorizontalSegments - 1; j++)
        {
          AddFacet(VertexZ, Vertices[TopIndex + j + 1], Vertices[TopIndex+j]);
        }

        AddFacet(VertexZ, Vertices[TopIndex], Vertices[TopIndex + _HorizontalSegments - 1]);

      }
      else
      {
        // No top ring: each side is one triangle to the apex A. For N = 4, the loop adds (1,A,2),
        // (2,A,3) and (3,A,4), and the line after it adds (4,A,1).
        for (k = 0; k < _HorizontalSegments - 1;k++)
        {
          AddFacet(Vertices[kk - _HorizontalSegments], VertexZ, Vertices[kk - _HorizontalSegments + 1]);
          kk++;
        }

        AddFacet(Vertices[kk - _HorizontalSegments], VertexZ, Vertices[kk - 2 * _HorizontalSegments + 1]);

      }
    }

    public void Create(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, double topFactor)
    {
      _BasePoint = center;
      _Vx = vx;
      _Vy = vy;
      _Vz = vz;
      _TopFactor = topFactor;
      Regenerate();
    }

    public double TopFactor
    {
      get { return _TopFactor; }
      // Stores the value and calls Regenerate, so the mesh reflects it at once.
      set { _TopFactor = value; Regenerate(); }
    }


    public override SPoint3D BasePoint3D { get { return _BasePoint; } set { _BasePoint = value; Regenerate(); } }

    public override SPoint3D Vx3D { get { return _Vx; } set { _Vx = value; Regenerate(); } }
    public override SPoint3D Vy3D { get { return _Vy; } set { _Vy = value; Regenerate(); } }
    public override SPoint3D Vz3D { get { return _Vz; } set { _Vz = value; Regenerate(); } }

    #region Topology

    public override double Area()
    {
      
      return base.Area();
    }

    public override Geometry Centroid()
    {
      double t = _TopFactor >= Parameters.TheParameters.TOLERANCE3D ? _TopFactor : 0.0;
      double frac = (1 + 2 * t + 3 * t * t) / (4 * (1 + t + t * t));
      return MakeSame(new PointZ(_BasePoint + (_Vz * frac)));
    }


    public override Geometry PointOnSurface()
    {
      return base.PointOnSurface();
    }

    #endregion

    #region Serialization

    public override GeometryTypeCode GeometryCode
    {
      get { return GeometryTypeCode.CONE; }
    }

    public override void Read(BinaryReader rr)
    {
      OGCBinaryReader r = new OGCBinaryReader(rr, false);
      ReadOGC(r);
      r.ReadAttributes(this);
    }
    public override void ReadOGC(OGCBinaryReader r)
    {

      // Checks the type code first, then reads base point, Vx, Vy, Vz and TopFactor in exactly the
      // order WriteOGC writes them; the mesh is not stored and is rebuilt afterwards.
      r.ExpectGeometryTypeCode(GeometryCode);

      _BasePoint.Read(r);
      _Vx.Read(r);
      _Vy.Read(r);
      _Vz.Read(r);
      _TopFactor = r.ReadDouble();
      Regenerate();

    }

    public override void Write(BinaryWriter ww)
    {

      OGCBinaryWriter w = new OGCBinaryWriter(ww);

      WriteOGC(w);
      w.WriteAttributes(this);
    }

    public override void WriteOGC(OGCBinaryWriter w)
    {
      w.WriteGeometryTypeCode(GeometryCode);
      _BasePoint.Write(w);
      _Vx.Write(w);
      _Vy.Write(w);
      _Vz.Write(w);
      w.Write(_TopFactor);
    }


    public override bool IsNull { get { return _Vx == SPoint3D.Zero && _Vy == SPoint3D.Zero && _Vz == SPoint3D.Zero; } }

    #endregion

    #region Exports

    /// <summary>
    /// Accepts text of the form GeometryType(base, vx, vy, vz, topFactor) and throws
    /// SpatialVUException at the first missing token. Fields parsed before a failure keep their new
    /// values, but no Regenerate is run.
    /// </summary>
    public override void FromString(StringParser sp)
    {

      if (!sp.PassGeoCode(GeometryType))
      {
        throw new SpatialVUException("Expected '" + GeometryType + "' in Cone representation");
      }

      if (!sp.Pass("("))
      {
        throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Cone representation");
      }

      if (!_BasePoint.FromString(sp))
      {
        throw new SpatialVUException("Expected center in " + GeometryType + " representation");
      }

      if (!sp.Pass(","))
      {
        throw new SpatialVUException("Expected ',' after center in " + GeometryType + " representation");
      }

      if (!_Vx.FromString(sp))
      {
        throw new SpatialVUException("Expected X Radius vector in " + GeometryType + " representation");
      }


      if (!sp.Pass(","))
      {
        throw new SpatialVUException("Expected ',' after X Radius vector in " + GeometryType + " representation");
      }

      if (!_Vy.FromString(sp))
      {
        throw new SpatialVUException("Expected Y Radius vector in " + GeometryType + " representation");
      }

      if (!sp.Pass(","))
      {
        throw new SpatialVUException("Expected ',' Y Radius vector in " + GeometryType + " representation");
      }

      if (!_Vz.FromString(sp))
      {
        throw new SpatialVUException("Expected Z Axis vector in " + GeometryType + " representation");
      }

      if (!sp.Pass(","))
      {
        throw new SpatialVUException("Expected ',' Z Axis vector in " + GeometryType + " representation");
      }

      if (!sp.PassDouble(ref _TopFactor))
      {
        throw new SpatialVUException("Expected Top Factor in " + GeometryType + " representation");
      }

      if (!sp.Pass(")"))
      {
        throw new SpatialVUException("Expected ')' in " + GeometryType + " representation");
      }

      Regenerate();

    }

    /// <summary>
    /// Writes the same layout that FromString reads, with TopFactor passed through NumberFormatter,
    /// so the output can be parsed back.
    /// </summary>
    public override void ToStringBuilder(StringBuilder sb)
    {
      sb.Append(GeometryType + "(");
      _BasePoint.ToStringBuilder(sb, " ");
      sb.Append(',');
      _Vx.ToStringBuilder(sb, " ");
      sb.Append(',');
      _Vy.ToStringBuilder(sb, " ");
      sb.Append(',');
      _Vz.ToStringBuilder(sb, " ");
      sb.Append(',');
      sb.Append(NumberFormatter.ToString(_TopFactor));
      sb.Append(')');
    }

    #endregion

    public static Cone Parse(string s)
    {
      StringParser sp = new StringParser(s);
      Cone rr = new Cone();
      rr.FromString(sp);
      return rr;
    }

    public static Cone Null
    {
      get { return new Cone(); }
    }



    public override Geometry Clone()
    {
      Cone rr = new Cone();
      rr.Create(_BasePoint, _Vx, _Vy, _Vz, _TopFactor);
      return MakeSame(rr);
    }




    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      ToStringBuilder(sb);
      return sb.ToString();
    }


    #region Transformations

    public override Geometry Transform(AffineTransform tx)
    {
      Geometry R = Clone();
      R.TransformInPlace(tx);
      return R.BaseObject();
    }


    #endregion


    #region Set operators

    /// <summary>
    /// This and the other set, relation and metric overrides pass straight to the TinZ base
    /// implementation; the cone adds no logic of its own there.
    /// </summary>
    public override Geometry Intersection(Geometry rhs)
    {
      
      return base.Intersection(rhs);

    }


    public override Geometry Difference(Geometry rhs)
    {
     

      return base.Difference(rhs);

    }

    public override Geometry Union(Geometry rhs)
    {
     
      return base.Union(rhs);

    }


    public override Geometry SymmetricDifference(Geometry rhs)
    {
     


      return base.SymmetricDifference(rhs);

    }

    public override Geometry Buffer(double d)
    {
     
      return base.Buffer(d);

    }

    public override Geometry ConvexHull()
    {
      // Returns this same instance, not a copy, so changes to the result also change this cone.
      return this;
    }


    #endregion

    #region Spatial relation

    public override int Equals(Geometry rhs)
    {
     


      return base.Equals(rhs);
    }



    public override int Disjoint(Geometry rhs)
    {
    


      return base.Disjoint(rhs);
    }

    public override int Touches(Geometry rhs)
    {
     

      return base.Touches(rhs);

    }

    public override int Within(Geometry rhs)
    {
    

      return base.Within(rhs);
    }
    public override int Overlaps(Geometry rhs)
    {
     

      return base.Overlaps(rhs);
    }

    public override int Crosses(Geometry rhs)
    {
       

      return base.Crosses(rhs);


    }
    public override int Intersects(Geometry rhs)
    {
     


      return base.Intersects(rhs);

    }
    public override int Contains(Geometry rhs)
    {
     


      return base.Contains(rhs);
    }


    public override int Relate(Geometry rhs, string patternMatrix)
    {
    

      return base.Relate(rhs, patternMatrix);
    }

    public override string Relation(Geometry rhs)
    {
    

      return base.Relation(rhs);
    }

    #endregion



    #region Metrics

    public override double Distance(Geometry rhs)
    {
     

      return base.Distance(rhs);
    }

    #endregion
  }
}

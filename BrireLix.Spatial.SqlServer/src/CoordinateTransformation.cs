using System;
using System.IO;
using System.Reflection;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;

namespace BrireLix.Spatial.SqlServer
{
  /// <summary>
  /// Coordinate transformation cache
  /// </summary>
  public class CoordinateTransformation
  {
    /// <summary>
    /// Transform from the source system to the target system; Transform2D, Transform3D and the
    /// bounds properties use this one.
    /// </summary>
    ICoordinateTransformation transformFrom;
    /// <summary>
    /// Reverse transform, used only by the InverseTransform methods.
    /// </summary>
    ICoordinateTransformation transformTo;
    /// <summary>
    /// Scratch buffer reused by every Transform call on this instance, so one instance must not be
    /// used from several threads at once.
    /// </summary>
    double[] pointCoords = new double[3];

    /// <summary>
    /// Create from one coordinate system to another
    /// </summary>
    /// <param name="sridFrom"></param>
    /// <param name="sridTo"></param>
    public CoordinateTransformation(int sridFrom, int sridTo)
    {
      // Both directions must already be in the static cache through LoadTransformation, otherwise
      // GetTransformation throws.
      transformFrom = GetTransformation(sridFrom, sridTo);
      transformTo = GetTransformation(sridTo, sridFrom);
    }

    /// <summary>
    /// Create from one coordinate system WKT string to another
    /// </summary>
    /// <param name="wktFrom"></param>
    /// <param name="wktTo"></param>
    public CoordinateTransformation(string wktFrom, string wktTo)
    {
      // South-orientated Transverse Mercator is rewritten to plain Transverse Mercator before
      // parsing, so the resulting transform handles it as the ordinary projection.
      wktFrom = wktFrom.Replace("[\"Transverse_Mercator_South_Orientated\"]", "[\"Transverse_Mercator\"]");
      wktTo = wktTo.Replace("[\"Transverse_Mercator_South_Orientated\"]", "[\"Transverse_Mercator\"]");
      
      // Mercator_Auxiliary_Sphere is parsed as Mercator_1SP, using whatever ellipsoid the WKT
      // declares.
      wktFrom = wktFrom.Replace("\"Mercator_Auxiliary_Sphere\"", "\"Mercator_1SP\"");
      wktTo = wktTo.Replace("\"Mercator_Auxiliary_Sphere\"", "\"Mercator_1SP\"");
      
      CoordinateSystemFactory fac = new CoordinateSystemFactory();
      CoordinateSystem cs1 = fac.CreateFromWkt(wktFrom);
      CoordinateSystem cs2 = fac.CreateFromWkt(wktTo);

      CoordinateTransformationFactory mycttf = 
        new CoordinateTransformationFactory();

      // Both directions are built once here so the inverse calls need no further parsing.
      transformFrom = mycttf.CreateFromCoordinateSystems(cs1, cs2);
      transformTo = mycttf.CreateFromCoordinateSystems(cs2, cs1);
    }

    /// <summary>
    /// Validate a coordinate systems WKT
    /// </summary>
    /// <param name="wkt"></param>
    /// <returns></returns>
    public static bool Isvalid(string wkt)
    {
      try
      {
        CoordinateSystemFactory fac = new CoordinateSystemFactory();
        return fac.CreateFromWkt(wkt) != null;
      }
      catch (Exception)
      {
        return false;
      }
    }


    /// <summary>
    /// Shared by all instances: changing MetersPerDegree changes every later scale factor and metre
    /// conversion.
    /// </summary>
    static double metersPerDegree = 111000;
    /// <summary>
    /// Meters per degree
    /// </summary>
    public static double MetersPerDegree
    {
      get
      {
        return metersPerDegree;
      }
      set
      {
        metersPerDegree = value;
      }
    }


    /// <summary>
    /// Name of coordinate system wkt
    /// </summary>
    /// <param name="wkt"></param>
    /// <returns></returns>
    public static string Name(string wkt)
    {
      try
      {
        CoordinateSystemFactory fac = new CoordinateSystemFactory();
        return fac.CreateFromWkt(wkt).Name;
      }
      catch (Exception)
      {
        // "?" marks a WKT the factory could not parse; GetInputScalefactor treats this name as
        // unknown.
        return "?";
      }
    }

    /// <summary>
    /// Utility class for describing an unit  
    /// </summary>
    [Description("Unit information"), TypeConverter(typeof(ExpandableObjectConverter))]
    public class AxisUnit : GeneralData
    {
      double unitsPerUnit;
      bool isGeographic;

      /// <summary>
      /// Constructor
      /// </summary>
      public AxisUnit()
      {
      }

      /// <summary>
      /// Metres per unit or Radians per unit
      /// </summary>
      [Description("Metres per unit or Radians per unit")]
      public double UnitsPerUnit
      {
        get
        {
          return unitsPerUnit;
        }
        internal set
        {
          unitsPerUnit = value;
        }
      }

      /// <summary>
      /// Is this a Geographic Coordinate system, or Projected 
      /// </summary>
      [Description("Is this a Geographic Coordinate system, or Projected")]
      public bool IsGeographic
      {
        get
        {
          return isGeographic;
        }
        internal set
        {
          isGeographic = value;
        }
      }
    }

    /// <summary>
    /// Utility class for extracting coordinate system information  
    /// </summary>
    [Description("Coordinate System"), TypeConverter(typeof(ExpandableObjectConverter))]
    public class CoordinateSystemData : GeneralData
    {
      #region Properties
      string name;
      int dimension;
      BoundingBox bounds;
      AxisUnit[] axisUnit;
      string[] axes;
      double semiMinorAxis;
      double semiMajorAxis;
      bool isProjected;
      string semiMetersPerEllipsoidAxisUnit;
      double metersPerEllipsoidAxisUnit;
      double primeMeridian;
      double centralMeridian;

      /// <summary>
      /// Name of transformation
      /// </summary>
      [Description("Name of transformation")]
      public string Name
      {
        get
        {
          return name;
        }
        internal set
        {
          name = value;
        }
      }
      /// <summary>
      /// Dimension of transformation
      /// </summary>
      [Description("Dimension of transformation")]
      public int Dimension
      {
        get
        {
          return dimension;
        }
        internal set
        {
          dimension = value;
        }
      }
      /// <summary>
      ///  Domain Bounds
      /// </summary>
      [Description("Domain Bounds")]
      public BoundingBox Bounds
      {
        get
        {
          return bounds;
        }
        internal set
        {
          bounds = value;
        }
      }
      /// <summary>
      /// Units per axis
      /// </summary>
      [Description("Units per axis")]
      public AxisUnit[] Units
      {
        get
        {
          return axisUnit;
        }
        internal set
        {
          axisUnit = value;
        }
      }
      /// <summary>
      /// Info for each axis
      /// </summary>
      [Description("Info for each axis")]
      public string[] Axes
      {
        get
        {
          return axes;
        }
        internal set
        {
          axes = value;
        }
      }

      #region Projection
      /// <summary>
      /// Ellipsoid semi-minor axis
      /// </summary>
      [Description("Ellipsoid semi-minor axis")]
      public double SemiMinorAxis
      {
        get
        {
          return semiMinorAxis;
        }
        internal set
        {
          semiMinorAxis = value;
        }
      }
      /// <summary>
      /// Ellipsoid semi-major axis
      /// </summary>
      [Description("Ellipsoid semi-major axis")]
      public double SemiMajorAxis
      {
        get
        {
          return semiMajorAxis;
        }
        internal set
        {
          semiMajorAxis = value;
        }
      }
      /// <summary>
      /// Is this a projected coordinate system
      /// </summary>
      [Description("Is this a projected coordinate system")]
      public bool IsProjected
      {
        get
        {
          return isProjected;
        }
        internal set
        {
          isProjected = value;
        }
      }
      /// <summary>
      /// Units ellipsoid axes are specified in
      /// </summary>
      [Description("Units ellipsoid axes are specified in")]
      public string EllipsoidAxisUnit
      {
        get
        {
          return semiMetersPerEllipsoidAxisUnit;
        }
        internal set
        {
          semiMetersPerEllipsoidAxisUnit = value;
        }
      }
      /// <summary>
      /// Units ellipsoid axes are specified in
      /// </summary>
      [Description("Units ellipsoid axes are specified in")]
      public double MetersPerEllipsoidAxisUnit
      {
        get
        {
          return metersPerEllipsoidAxisUnit;
        }
        internal set
        {
          metersPerEllipsoidAxisUnit = value;
        }
      }
      #endregion
      /// <summary>
      /// Prime meridian in Radians
      /// </summary>
      [Description("Prime meridian in Radians")]
      public double PrimeMeridian
      {
        get
        {
          return primeMeridian;
        }
        internal set
        {
          primeMeridian = value;
        }
      }
      /// <summary>
      /// Central meridian in Radians
      /// </summary>
      [Description("Central meridian in Radians")]
      public double CentralMeridian
      {
        get
        {
          return centralMeridian;
        }
        internal set
        {
          centralMeridian = value;
        }
      }

      ///<summary>
      /// Spherical Calculation of the orientation of up at given Lat in a projection
      ///
      /// </summary>
      /// <param name="latDegrees">Latitude in Degrees</param>
      /// <param name="longDegrees">Longitude in Degrees</param>
      /// <returns>Angle from local Up to Y-Axis in degrees</returns>

      public double MeridianConvergenceDegrees(double latDegrees, double longDegrees)
      {
        if (IsProjected)
        {
          double lat = latDegrees / 180.0 * Math.PI; //the above functions all take radians
          // Spherical meridian convergence, atan(tan(dLon) * sin(lat)), with dLon measured from
          // the central meridian in radians. Example: 3 degrees east of the central meridian at
          // latitude 45 gives atan(0.0524 * 0.7071), about 2.12 degrees.
          double val = Math.Atan(Math.Tan(longDegrees / 180.0 * Math.PI - CentralMeridian) *
            Math.Sin(lat)) / Math.PI * 180;
          return val;
        }

        // Geographic systems have no grid rotation, so convergence is 0.
        return 0;
      }
      #endregion



      /// <summary>
      /// Constructor
      /// </summary>
      public CoordinateSystemData()
      {
      }

      /// <summary>
      /// Return the scalefactor to be applied to coordinates in this system in order to create a geometry in meters
      /// </summary>
      /// <returns></returns>
      public double GetInputScalefactor()
      {
        double factor = 1.0;
        // An unparsed system keeps a factor of 1, so coordinates pass through unscaled.
        if (Name == "?")
          return factor;

        if (Units != null)
        {
          // Only the first axis is read, so both axes are taken to share one unit.
          if (Units[0].IsGeographic)
          {
            // RadiansPerUnit * 180 / PI gives degrees per unit; for degree axes that is 1, so the
            // factor is 111000 metres per coordinate unit.
            factor = (metersPerDegree) * Units[0].UnitsPerUnit * 180 / Math.PI;
          }
          else
            factor = Units[0].UnitsPerUnit;
        }
        return factor;
      }

      /// <summary>
      /// Sub globe transform between meters and coodinates
      /// </summary>
      /// <param name="meters"></param>
      /// <returns></returns>
      public double MetersToProjectionUnits(double meters)
      {
        if (IsProjected)
        {
          return meters;
        }
        // Geographic units are taken as degrees: 5550 m gives 5550 / 111000 = 0.05.
        return meters / (metersPerDegree);
      }


      /// <summary>
      /// Transform a geometry
      /// </summary>
      /// <param name="geo"></param>
      /// <returns></returns>
      public Geometry ToCartesian(Geometry geo)
      {
        if (IsProjected)
        {
          return geo;
        }

        if (Units == null)
          return geo;

        // The type checks below run on the base object, while the early returns hand back geo
        // itself.
        Geometry tmp = geo.BaseObject();

        
        // 2D types are lifted to their Z form with Project3D before conversion, so the result is
        // always a Z geometry.
        if (tmp is Point)
        {
          PointZ pt = tmp.Project3D().Clone() as PointZ;
          pt._Point3D = PointToCartesian(pt._Point3D);
          return pt;
        }

        if (tmp is LineString)
        {
          LineStringZ line = tmp.Project3D().Clone() as LineStringZ;
          for (int i = 0; i < line.VertexList.Count; i++)
          {
            line.VertexList[i] = PointToCartesian(line.VertexList[i]);
          }
          // The clone is changed, so the caller's geometry is left untouched.
          return line;
        }

        if (tmp is MultiLineString)
        {
          MultiLineStringZ mline = tmp.Project3D().Clone() as MultiLineStringZ;
          for (int i = 0; i < mline.Objects.Count; i++)
          {
            // Recursion converts each member line through the LineString branches.
            mline.Objects[i] = ToCartesian(mline.Objects[i]);
          }
          return mline;
        }

        if (tmp is Polygon)
        {
          PolygonZ poly = tmp.Project3D().Clone() as PolygonZ;
          poly._ExteriorRing = ToCartesian(poly._ExteriorRing) as LineStringZ;
          for (int i = 0; i < poly._InteriorRings.Count; i++)
          {
            poly._InteriorRings[i] = ToCartesian(poly._InteriorRings[i]) as LineStringZ;
          }
          return poly;
        }

        if (tmp is MultiPolygon)
        {
          MultiPolygonZ mpol = tmp.Project3D().Clone() as MultiPolygonZ;
          for (int i = 0; i < mpol.Objects.Count; i++)
          {
            mpol.Objects[i] = ToCartesian(mpol.Objects[i]);
          }
          return mpol;
        }

        if (tmp is PointZ)
        {
          PointZ pt = tmp.Clone() as PointZ;
          pt._Point3D = PointToCartesian(pt._Point3D);
          return pt;
        }

        if (tmp is LineStringZ)
        {
          LineStringZ line = tmp.Clone() as  LineStringZ;
          for (int i = 0; i < line.VertexList.Count; i++)
          {
            line.VertexList[i] = PointToCartesian(line.VertexList[i]);
          }
          return line;
        }

        if (tmp is MultiLineStringZ)
        {
          MultiLineStringZ mline = tmp.Clone() as MultiLineStringZ;
          for (int i = 0; i < mline.Objects.Count; i++)
          {
            mline.Objects[i] = ToCartesian(mline.Objects[i]);
          }
          return mline;
        }

        if (tmp is PolygonZ)
        {
          PolygonZ poly = tmp.Clone() as PolygonZ;
          poly._ExteriorRing = ToCartesian(poly._ExteriorRing) as LineStringZ;
          for (int i = 0; i < poly._InteriorRings.Count; i++)
          {
            poly._InteriorRings[i] = ToCartesian(poly._InteriorRings[i]) as LineStringZ;
          }
          return poly;
        }

        if (tmp is MultiPolygonZ)
        {
          MultiPolygonZ mpol = tmp.Clone() as MultiPolygonZ;
          for (int i = 0; i < mpol.Objects.Count; i++)
          {
            mpol.Objects[i] = ToCartesian(mpol.Objects[i]);
          }
          return mpol;
        }

        if (tmp is Arc)
        {
          Arc arc = tmp.Clone() as Arc;
          // Arcs and ellipses are turned into line strings or polygons first, because only vertex
          // lists can be converted.
          return ToCartesian(arc.ToLineString());
        }

        if (tmp is ArcZ)
        {
          ArcZ arc = tmp.Clone() as ArcZ;
          return ToCartesian(arc.ToLineString());
        }

        if (tmp is Ellipse)
        {
          Ellipse ellipse = tmp.Clone() as Ellipse;
          return ToCartesian(ellipse.ToPolygon());
        }

        // Any other type is returned as an unconverted copy.
        return geo.Clone();
      }

      /// <summary>
      /// Point to geographic coordinate system
      /// </summary>
      /// <param name="pt"></param>
      /// <returns></returns>
      public SPoint3D PointToGeographic(SPoint3D pt)
      {
        if (!IsProjected)
          return pt;

        // Projected points go back to lat/long through the cached ToGeoGraphic transform.
        return ToGeoGraphic.Transform3D(pt);
      }

      /// <summary>
      /// Distance from one point to another (only works for lat/long systems since units are hardcoded into the method)
      /// </summary>
      /// <param name="p1"></param>
      /// <param name="p2"></param>
      /// <returns></returns>
      public double DistanceEarth(SPoint2D p1, SPoint2D p2)
      {
        // Both points are first converted to lat/long degrees, which is why DistVincenty uses a
        // degree factor when IsProjected is set.
        p1 = ToGeoGraphic.Transform2D(p1);
        p2 = ToGeoGraphic.Transform2D(p2);

        double d = DistVincenty(p1.X, p1.Y, p2.X, p2.Y);
        return d;
      }

      /// <summary>
      /// Transform a point to cartesian coordinates
      /// </summary>
      /// <param name="pt"></param>
      /// <returns></returns>

      public SPoint3D PointToCartesian(SPoint3D pt)
      {
        if (IsProjected)
        {
          return pt;
        }

        if (Units == null)
          return pt;

        // Longitude is turned into radians and shifted by the prime meridian, so the output is
        // relative to the meridian the system names.
        double lon = pt.X * Units[0].UnitsPerUnit + PrimeMeridian;
        double lat = pt.Y * Units[1].UnitsPerUnit;

        double a = SemiMajorAxis;
        double b = SemiMinorAxis;


        // X and Y are scaled by the semi-major axis and Z by the semi-minor axis, all in ellipsoid
        // axis units.
        return new SPoint3D(
          Math.Cos(lon) * Math.Cos(lat) * a,
          Math.Sin(lon) * Math.Cos(lat) * a,
          Math.Sin(lat) * b);
      }

      /// <summary>
      /// Find the distance between two locations using Vincenty's
      /// Formulae <see href="http://www.ga.gov.au/nmd/geodesy/datums/vincenty_inverse.jsp"/>
      /// </summary>
      /// <param name="lon1">Longitude in degrees Eg -58.34895 default datum WGS84</param>
      /// <param name="lat1">Latitude in decimal degrees  -34.44311 </param>
      /// <param name="lon2">Longitude in degrees Eg 174.77455 </param>
      /// <param name="lat2">Latitude in degrees Eg -36.84853 </param>
      /// <returns>Distance in meters</returns>

      public double DistVincenty(double lon1, double lat1, double lon2, double lat2)
      {
        // Find the distance between two coordinates

        double a, b, d, siglam, f, g;

        // Flattening f = (a - b) / a; for a = 6378137 and b = 6356752.314 this is about 1/298.257.
        a = SemiMajorAxis; // major axis
        d = SemiMinorAxis;
        f = (a - d) / a;

        // Geographic input is in the system's own angular unit; projected input has already been
        // turned into degrees by DistanceEarth.
        double toRad = Units[0].UnitsPerUnit;
        if (IsProjected)
          toRad = Math.PI / 180;

        double lam, u1, u2, s2u1, s2u2, c2u1, c2u2, cslam, coss;
        double cosa2, cos2sigmam, cc, siglamd, A, B, deltaa;
        double cosalpha = 0;

        double rlam1 = lon1 * toRad;
        double rlam2 = lon2 * toRad;
        // Reduced latitudes, atan((1 - f) tan(lat)), which Vincenty's method works on.
        double rphi1 = Math.Atan((1 - f) * Math.Tan(lat1 * toRad));
        double rphi2 = Math.Atan((1 - f) * Math.Tan(lat2 * toRad));
        s2u1 = Math.Sin(rphi1);
        c2u1 = Math.Cos(rphi1);
        u2 = Math.Sin(rphi2);
        u1 = Math.Cos(rphi2);
        // lam is the fixed longitude difference; g is the iterated value on the auxiliary sphere,
        // starting from lam.
        lam = rlam2 - rlam1;

        g = lam;
        double lamlast = 0;
        // Used as an iteration counter: it starts at 100 and drops by one each pass, so the loop
        // runs at most 100 times.
        double deltacos2sigmam = 100;
        double dd;
        do
        {
          s2u2 = Math.Sin(g);
          c2u2 = Math.Cos(g);
          cslam = Math.Sqrt((u1 * s2u2) * (u1 * s2u2) + (c2u1 * u2 - s2u1 * u1 * c2u2) * (c2u1 * u2 - s2u1 * u1 * c2u2));
          // Coincident points have a zero sine of the angular distance; returning 0 avoids the
          // division by zero below.
          if (cslam == 0)
            return 0.0;

          cosalpha = s2u1 * u2 + c2u1 * u1 * c2u2;
          siglam = Math.Atan2(cslam, cosalpha);

          coss = c2u1 * u1 * s2u2 / cslam;

          // cosine squared alpha
          cosa2 = 1 - coss * coss;

          // cosine 2 sigma m, can be NaN when cosine squared alpha is zero
          cos2sigmam = cosalpha - (2 * s2u1 * u2 / cosa2);

          // A line along the equator gives a zero cosa2, and the division leaves NaN; 0 is the
          // value the series then needs.
          if (double.IsNaN(cos2sigmam))
            cos2sigmam = 0.0;


          cc = f / 16 * cosa2 * (4 + f * (4 - 3 * cosa2));
          lamlast = g;
          g = lam + (1 - cc) * f * coss * (siglam + cc * cslam * (cos2sigmam +
            cc * cosalpha * (-1 + 2 * cos2sigmam * cos2sigmam)));
          // Converged once g changes by no more than 1E-12 radians; a NaN difference also stops
          // the loop here.
          if (!(Math.Abs(g - lamlast) > 1E-12))
            break;

          dd = deltacos2sigmam - 1;
          deltacos2sigmam = dd;
        } while (dd > 0);

        // The counter reaches zero only when 100 passes ran without converging, which is reported
        // as NaN rather than an inaccurate distance.
        if (deltacos2sigmam == 0)
          return double.NaN;

        // u² = cos²(alpha) * (a² - b²) / b², the input to the A and B series.
        b = cosa2 * (a * a - d * d) / (d * d);
        A = 1 + b / 16384 * (4096 + b * (-768 + b * (320 - 175 * b)));
        B = b / 1024 * (256 + b * (-128 + b * (74 - 47 * b)));
        siglamd = B * cslam * (cos2sigmam + B / 4 * (cosalpha * (-1 + 2 * cos2sigmam * cos2sigmam) -
          B / 6 * cos2sigmam * (-3 + 4 * cslam * cslam) * (-3 + 4 * cos2sigmam * cos2sigmam)));
        // The result is in the units of the semi-minor axis, metres for the usual ellipsoids.
        deltaa = d * A * (siglam - siglamd);

        return deltaa;
      }

    }

    /// <summary>
    /// Static cache shared by all instances, keyed by the ordered (from, to) pair, so each
    /// direction is a separate entry.
    /// </summary>
    static readonly Dictionary<Pair<int>, ICoordinateTransformation> transformCache = new Dictionary<Pair<int>, ICoordinateTransformation>();

    /// <summary>
    /// Approximate lat long wkt for world display
    /// </summary>
    public static readonly string LatLongWKT = "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]]";
    /// <summary>
    /// World mercator wkt
    /// </summary>
    public static readonly string WorldMercatorWKT = "PROJCS[\"World_Mercator\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]],PROJECTION[\"Mercator_1SP\"],PARAMETER[\"False_Easting\",0],PARAMETER[\"False_Northing\",0],PARAMETER[\"Central_Meridian\",0],PARAMETER[\"latitude_of_origin\",0],UNIT[\"Meter\",1]]";
    
    /// <summary>
    /// Get a tansform by source WKT and target WKT
    /// </summary>
    /// <param name="sridFrom"></param>
    /// <param name="wktFrom"></param>
    /// <param name="sridTo"></param>
    /// <param name="wktTo"></param>
    public static void LoadTransformation(int sridFrom, string wktFrom, int sridTo, string wktTo)
    {
      // Both directions are loaded so the SRID constructor can find its forward and its inverse
      // transform.
      CreateTransformation(sridFrom, wktFrom, sridTo, wktTo);
      CreateTransformation(sridTo, wktTo, sridFrom, wktFrom);
    }

    static void CreateTransformation(int sridFrom, string wktFrom, int sridTo, string wktTo)
    {
      Pair<int> p = new Pair<int>(sridFrom, sridTo);

      CoordinateSystemFactory fac = new CoordinateSystemFactory();
      CoordinateSystem cs1 = fac.CreateFromWkt(wktFrom);
      CoordinateSystem cs2 = fac.CreateFromWkt(wktTo);

      CoordinateTransformationFactory mycttf = new CoordinateTransformationFactory();

      ICoordinateTransformation transform = mycttf.CreateFromCoordinateSystems(cs1, cs2);
      // Loading a pair again replaces its cached transform.
      transformCache[p] = transform;
    }


    /// <summary>
    /// Get the list of popular/usual spatial reference systems
    /// </summary>
    /// <returns></returns>
    public static List<string> GetdefaultSpatialReferenceSystems()
    {
      List<string> wktCollection = new List<string>();

      // Each resource line is "SRID;WKT", split at the first ';' so the WKT itself may contain
      // ';'. Lines without ';' are skipped.
      using (System.IO.StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("BrireLix.Spatial.SqlServer.SRID.txt")))
      {
        while (!sr.EndOfStream)
        {
          string res = sr.ReadLine();
          int u = res.IndexOf(';');
          if (u > -1)
          {
            var SRID = res.Substring(0, u);
            var wkt = res.Substring(u + 1);

            wktCollection.Add(wkt);
          }
        }
      }

      return wktCollection;
    }

    /// <summary>
    /// Get the list of popular/usual spatial reference systems
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int, string> GetdefaultSpatialReferenceSystemsDictionary()
    {
      Dictionary<int, string> wktCollection = new Dictionary<int, string>();

      // The resource is read from the assembly that holds Geometry.
      using (System.IO.StreamReader sr = new StreamReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.SqlServer.SRID.txt")))
      {
        while (!sr.EndOfStream)
        {
          string res = sr.ReadLine();
          int u = res.IndexOf(';');
          if (u > -1)
          {
            var SRID = res.Substring(0, u);
            var wkt = res.Substring(u + 1);

            int srid;
            // Lines with a non-numeric SRID are skipped, and a repeated SRID keeps the last WKT
            // read.
            if (int.TryParse(SRID, out srid))
            {
              wktCollection[srid] = wkt;
            }
          }
        }
      }
      return wktCollection;
    }

    /// <summary>
    /// Load a a list of popular coordinate systems into the database as a reference for clients
    /// that gets all the spatial reference systems to complete thier knowledge
    /// </summary>
    /// <param name="conn"></param>
    public static void LoadDefaultSpatialReferenceSystems(SqlConnection conn)
    {
      // The same SRID value is written into both the id column and the authority code column.
      SqlCommand cmd = new SqlCommand("INSERT INTO ST.SPATIAL_REF_SYS VALUES (@SRID,'EPSG',@SRID,@SRTEXT)", conn);
      cmd.Parameters.Add("@SRID", SqlDbType.Int, -1);
      cmd.Parameters.Add("@SRTEXT", SqlDbType.VarChar, -1);
      cmd.Prepare();

      using (System.IO.StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("BrireLix.Spatial.SqlServer.SRID.txt")))
      {
        while (!sr.EndOfStream)
        {
          string res = sr.ReadLine();
          int u = res.IndexOf(';');
          if (u > -1)
          {
            var SRID = res.Substring(0, u);
            var wkt = res.Substring(u + 1);

            // int.Parse throws on a non-numeric SRID, which stops the load; rows inserted before
            // that stay in the table.
            cmd.Parameters["@SRID"].Value = int.Parse(SRID);
            cmd.Parameters["@SRTEXT"].Value = wkt;
            cmd.ExecuteNonQuery();
          }
        }
      }
    }

    static ICoordinateTransformation GetTransformation(int srid1, int srid2)
    {
      Pair<int> p = new Pair<int>(srid1, srid2);

      if (transformCache.ContainsKey(p))
        return transformCache[p];

      // Pairs are never built on demand here; they must come from LoadTransformation.
      throw new SpatialVUException("SRID pair (" + srid1.ToString() + ", " + srid2.ToString() + ") does not exist in transform cache");
    }

    /// <summary>
    /// Transform the geom (WGS84 LatLon) into its 3D cartesian coordinate as specified by its original
    /// spatial reference system
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public SPoint2D Transform2D(SPoint2D input)
    {
      if (transformFrom == null)
      {
        throw new SpatialVUException("Attempt to use CoordinateTransform without initializing it");
      }

      pointCoords[0] = input.X;
      pointCoords[1] = input.Y;
      pointCoords[2] = 0;

      double[] p = transformFrom.MathTransform.Transform(pointCoords);

      return new SPoint2D(p[0], p[1]);
    }
    /// <summary>
    /// Transform the geom (WGS84 LatLon) into its 3D cartesian coordinate as specified by its original
    /// spatial reference system
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public SPoint3D Transform3D(SPoint3D input)
    {
      if (transformFrom == null)
      {
        throw new SpatialVUException("Attempt to use CoordinateTransform without initializing it");
      }

      pointCoords[0] = input.X;
      pointCoords[1] = input.Y;
      pointCoords[2] = input.Z;

      double[] p = transformFrom.MathTransform.Transform(pointCoords);

      // Z is copied from the input, so heights are never transformed.
      return new SPoint3D(p[0], p[1], input[2]);
    }

    /// <summary>
    /// Inverse transform the geom (WGS84 LatLon) from its 3D cartesian coordinate as specified by its original
    /// spatial reference system
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public SPoint2D InverseTransform2D(SPoint2D input)
    {
      if (transformFrom == null)
      {
        throw new SpatialVUException("Attempt to use CoordinateTransform without initializing it");
      }

      pointCoords[0] = input.X;
      pointCoords[1] = input.Y;
      pointCoords[2] = 0;

      // Uses the reverse transform built by the constructors or by Initialize.
      double[] p = transformTo.MathTransform.Transform(pointCoords);

      return new SPoint2D(p[0], p[1]);
    }

    /// <summary>
    /// Inverse transform the geom (WGS84 LatLon) from its 3D cartesian coordinate as specified by its original
    /// spatial reference system
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public SPoint3D InverseTransform3D(SPoint3D input)
    {
      if (transformFrom == null)
      {
        throw new SpatialVUException("Attempt to use CoordinateTransform without initializing it");
      }

      pointCoords[0] = input.X;
      pointCoords[1] = input.Y;
      pointCoords[2] = input.Z;

      double[] p = transformTo.MathTransform.Transform(pointCoords);

      return new SPoint3D(p[0], p[1], input.Z);
    }
    /// <summary>
    /// Inverse transform the bounds
    /// </summary>
    /// <param name="box"></param>
    public void InversTransform(ref BoundingBox box)
    {
      box.Lower = InverseTransform3D(box.Lower);
      box.Upper = InverseTransform3D(box.Upper);
    }

    /// <summary>
    /// Transform the bounds
    /// </summary>
    /// <param name="box"></param>
    public void Transform(ref BoundingBox box)
    {
      box.Lower = Transform3D(box.Lower);
      box.Upper = Transform3D(box.Upper);
    }

    /// <summary>
    /// The source (geographical) bounding box, transformed into target coordinates
    /// </summary>
    public BoundingBox SourceBounds
    {
      get
      {
        // Filled lazily from the library's default envelope; envelopes of any other length leave
        // it empty, and it is checked again on each read.
        if (sourceBounds.Empty)
        {
          double[] db = transformFrom.SourceCS.DefaultEnvelope ?? new double[0];
          if (db.Length == 4)
            sourceBounds = new BoundingBox(new SPoint3D(db[0], db[1], 0), new SPoint3D(db[2], db[3], 0));
          else if (db.Length == 6)
            sourceBounds = new BoundingBox(new SPoint3D(db[0], db[1], db[2]), new SPoint3D(db[3], db[4], db[5]));
        }
        return sourceBounds;
      }
    }
    /// <summary>
    /// The target bounding box
    /// </summary>
    public BoundingBox DestinationBounds
    {
      get
      {
        if (destinationBounds.Empty)
        {
          double[] db = transformFrom.TargetCS.DefaultEnvelope ?? new double[0];
          if (db.Length == 4)
            destinationBounds = new BoundingBox(new SPoint3D(db[0], db[1], 0), new SPoint3D(db[2], db[3], 0));
          else if (db.Length == 6)
            destinationBounds = new BoundingBox(new SPoint3D(db[0], db[1], db[2]), new SPoint3D(db[3], db[4], db[5]));
        }
        return destinationBounds;
      }
    }
    BoundingBox sourceBounds = BoundingBox.Null;
    BoundingBox destinationBounds = BoundingBox.Null;

    /// <summary>
    /// General information about a coordinate system item
    /// </summary>
    [Description("Item data"),
    TypeConverter(typeof(ExpandableObjectConverter))]
    public class GeneralData
    {
      #region Properties
      string name;
      string abbreviation;
      string alias;
      string authority;
      string remarks;
      string xml;
      string wkt;

      CoordinateTransformation toGeographic;

      /// <summary>
      /// Constructor
      /// </summary>
      public GeneralData()
      {
      }

      #region IInfo Members

      /// <summary>
      /// Name of system
      /// </summary>
      public string Name
      {
        get { return name; }
      }

      internal void SetName(string name)
      {
        this.name = name;
      }

      /// <summary>
      /// Abreviated name
      /// </summary>
      public string Abbreviation
      {
        get { return abbreviation; }
      }

      internal void SetAbbreviation(string abbrv)
      {
        this.abbreviation = abbrv;
      }

      /// <summary>
      /// Alias for coordinate system
      /// </summary>
      public string Alias
      {
        get { return alias; }
      }

      internal void SetAlias(string alias)
      {
        this.alias = alias;
      }

      /// <summary>
      /// Get the Authority
      /// </summary>
      public string Authority
      {
        get { return authority; }
      }

      internal void SetAuthority(string aa)
      {
        this.authority = aa;
      }

      /// <summary>
      /// Additional comments about this projection
      /// </summary>
      public string Remarks
      {
        get { return remarks; }
      }

      internal void SetRemarks(string remarks)
      {
        this.remarks = remarks;
      }

      /// <summary>
      /// Xml describing this projection
      /// </summary>
      public string XML
      {
        get { return xml; }
      }

      internal void SetXML(string xml)
      {
        this.xml = xml;
      }

      #endregion

      #region IWKTable Members

      /// <summary>
      /// WKTable string
      /// </summary>
      public string WKT
      {
        get { return wkt; }
      }

      internal void SetWKT(string wkt)
      {
        // Clearing the cached transform makes ToGeoGraphic rebuild it for the new WKT.
        toGeographic = null;
        this.wkt = wkt;
      }
      #endregion

      /// <summary>
      /// Utility Transformation cache
      /// </summary>
      public CoordinateTransformation ToGeoGraphic
      {
        get
        {
          if (toGeographic == null)
          {
            if (string.IsNullOrEmpty(WKT))
            {
              throw new SpatialVUException("Projection has not been set up for the scene");
            }

            // Built on first use and kept until SetWKT is called again.
            toGeographic = new CoordinateTransformation(WKT, LatLongWKT);
          }

          return toGeographic;
        }
      }
      #endregion
    }

    /// <summary>
    /// Get some information about an WKT
    /// </summary>
    /// <param name="wkt"></param>
    /// <returns></returns>
    public static CoordinateSystemData GetInfo(string wkt)
    {
      CoordinateSystemData res = new CoordinateSystemData();

      // Null or empty WKT yields an object with a null Name and no Units, which the methods above
      // treat as a pass-through.
      if (string.IsNullOrEmpty(wkt))
      {
        return res;
      }

      try
      {
        CoordinateSystemFactory fac = new CoordinateSystemFactory();

        CoordinateSystem sys = fac.CreateFromWkt(wkt);

        res.Name = sys.Name;

        res.SetAbbreviation(sys.Abbreviation);
        res.SetAlias(sys.Alias);
        res.SetAuthority(sys.Authority);
        res.Dimension = sys.Dimension;
        res.Name = sys.Name;
        res.SetRemarks(sys.Remarks);
        res.SetXML(sys.XML);

        // One axis name and one unit per dimension; a unit that is neither linear nor angular
        // keeps UnitsPerUnit 0 and IsGeographic false.
        res.Axes = new string[res.Dimension];
        res.Units = new AxisUnit[res.Dimension];
        for (int i = 0; i < sys.Dimension; i++)
        {
          res.Axes[i] = sys.GetAxis(i).Name;

          IUnit u = sys.GetUnits(i);
          res.Units[i] = new AxisUnit();
          res.Units[i].SetAbbreviation(u.Abbreviation);
          res.Units[i].SetAlias(u.Alias);
          res.Units[i].SetAuthority(u.Authority);
          res.Units[i].SetName(u.Name);
          res.Units[i].SetRemarks(u.Remarks);
          res.Units[i].SetXML(u.XML);
          res.Units[i].SetWKT(u.WKT);
          if (sys.GetUnits(i) is LinearUnit)
          {
            LinearUnit l = sys.GetUnits(i) as LinearUnit;
            res.Units[i].IsGeographic = false;
            res.Units[i].UnitsPerUnit = l.MetersPerUnit;
          }

          if (sys.GetUnits(i) is AngularUnit)
          {
            AngularUnit l = sys.GetUnits(i) as AngularUnit;
            res.Units[i].IsGeographic = true;
            res.Units[i].UnitsPerUnit = l.RadiansPerUnit;
          }
        }

        // The envelope is read as min then max, two or three values each, depending on dimension.
        if (sys.DefaultEnvelope != null)
        {
          if (sys.Dimension == 2)
            res.Bounds = new BoundingBox(new SPoint3D(sys.DefaultEnvelope[0], sys.DefaultEnvelope[1], 0),
              new SPoint3D(sys.DefaultEnvelope[2], sys.DefaultEnvelope[3], 0));
          else if (sys.Dimension == 3)
            res.Bounds = new BoundingBox(
              new SPoint3D(sys.DefaultEnvelope[0], sys.DefaultEnvelope[1], sys.DefaultEnvelope[2]),
              new SPoint3D(sys.DefaultEnvelope[3], sys.DefaultEnvelope[4], sys.DefaultEnvelope[5]));
        }
        res.SetWKT(wkt);

        ProjectedCoordinateSystem pro = sys as ProjectedCoordinateSystem;
        if (pro != null)
        {
          res.IsProjected = true;
          // Prime meridian is stored in radians so PointToCartesian can add it to longitudes
          // directly.
          res.PrimeMeridian = pro.GeographicCoordinateSystem.PrimeMeridian.Longitude *
            pro.GeographicCoordinateSystem.PrimeMeridian.AngularUnit.RadiansPerUnit;

          res.SemiMajorAxis = pro.HorizontalDatum.Ellipsoid.SemiMajorAxis;
          res.SemiMinorAxis = pro.HorizontalDatum.Ellipsoid.SemiMinorAxis;
          res.EllipsoidAxisUnit = pro.HorizontalDatum.Ellipsoid.AxisUnit.Abbreviation;
          res.MetersPerEllipsoidAxisUnit = pro.HorizontalDatum.Ellipsoid.AxisUnit.MetersPerUnit;
          for (int i = 0; i < pro.Projection.NumParameters; i++)
          {
            ProjectionParameter p = pro.Projection.GetParameter(i);
            if (string.Compare(p.Name, "central_meridian", true) == 0)
            {
              // The parameter value is taken as degrees and stored in radians; only the first
              // central_meridian parameter is used.
              res.CentralMeridian = p.Value * Math.PI / 180.0;
              break;
            }
          }
        }
        else
          res.IsProjected = false;

        // Geographic systems fill the ellipsoid and prime meridian here; IsProjected stays false.
        GeographicCoordinateSystem geo = sys as GeographicCoordinateSystem;
        if (geo != null)
        {
          res.SemiMajorAxis = geo.HorizontalDatum.Ellipsoid.SemiMajorAxis;
          res.SemiMinorAxis = geo.HorizontalDatum.Ellipsoid.SemiMinorAxis;
          res.EllipsoidAxisUnit = geo.HorizontalDatum.Ellipsoid.AxisUnit.Abbreviation;
          res.MetersPerEllipsoidAxisUnit = geo.HorizontalDatum.Ellipsoid.AxisUnit.MetersPerUnit;
          res.PrimeMeridian = geo.PrimeMeridian.Longitude * geo.PrimeMeridian.AngularUnit.RadiansPerUnit;
        }

        return res;
      }
      catch (Exception ex)
      {
        // On a parse failure the caller gets whatever was filled in before the error, with the
        // message kept in Remarks.
        res.SetRemarks("Invalid: " + ex.Message);
      }

      return res;
    }

    /// <summary>
    /// Initialize this transformation cache
    /// </summary>
    /// <param name="sridFrom"></param>
    /// <param name="sridTo"></param>
    public void Initialize(int sridFrom, int sridTo)
    {
      // Replaces both the forward and the inverse transform.
      transformFrom = GetTransformation(sridFrom, sridTo);
      transformTo = GetTransformation(sridTo, sridFrom);
      sourceBounds = BoundingBox.Null;
      destinationBounds = BoundingBox.Null;
    }
  }
}

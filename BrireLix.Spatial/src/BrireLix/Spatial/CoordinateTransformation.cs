/*
 * Builds and applies ProjNet coordinate transformations between two coordinate systems, given
 * either as an SRID pair or as WKT texts. The SRID route only reads a static cache keyed by the
 * pair, so LoadTransformation must have stored both directions before the SRID constructor or
 * Initialize is called. Each instance holds a forward and an inverse transform plus one
 * three-element scratch array that every Transform call overwrites. GetInfo parses WKT into
 * CoordinateSystemData. That object lazily builds its own transform to WGS 84 degrees for
 * PointToGeographic and DistanceEarth, and converts geographic coordinates to ellipsoid XYZ.
 * Static helpers read embedded "id;text" SRID lists and can insert one of them into a SQL Server
 * table.
 */
using System;
using System.ComponentModel;
using System.Data;
using Microsoft.Data.SqlClient;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace BrireLix.Spatial
{
	public partial class CoordinateTransformation
	{
        /// <summary>
        /// Source-to-target transform, set by either constructor or by Initialize; the forward
        /// methods and both bounds properties read it.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation _transform;
        /// <summary>
        /// Target-to-source transform used only by InverseTransform2D and InverseTransform3D.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation _inverse;
        /// <summary>
        /// Shared input buffer: each of the four transform methods writes x, y and z here before
        /// calling MathTransform.Transform, so every call overwrites the previous call's input.
        /// </summary>
        private double[] _transformInput = new double[3];
        /// <summary>
        /// Filled on first read of SourceBounds while its Empty is true; Initialize resets it to
        /// BoundingBox.Null so the next read uses the new source system's envelope.
        /// </summary>
        private BoundingBox sourceBounds = BoundingBox.Null;
        private BoundingBox destinationBounds = BoundingBox.Null;

        // Constructor from SridId
        public CoordinateTransformation(int sridFrom,int sridTo)
        {
            // Both directions must already be in the cache, otherwise GetTransform throws
            // SpatialVUException and no instance is created.
            _transform = GetTransform(sridFrom, sridTo);
            _inverse = GetTransform(sridTo, sridFrom);
        }

        // Constructor from WKT
        public CoordinateTransformation(string wktFrom, string wktTo)
        {
            // Plain text substitution before parsing, so the factory receives Transverse_Mercator
            // and Mercator_1SP in place of these names; the south-orientated name only matches
            // when quoted inside brackets exactly as written, while the auxiliary sphere name
            // matches anywhere it is quoted. A null text throws on Replace.
            wktFrom = wktFrom.Replace("[\"Transverse_Mercator_South_Orientated\"]", "[\"Transverse_Mercator\"]");
            wktTo = wktTo.Replace("[\"Transverse_Mercator_South_Orientated\"]", "[\"Transverse_Mercator\"]");
            wktFrom = wktFrom.Replace("\"Mercator_Auxiliary_Sphere\"", "\"Mercator_1SP\"");
            wktTo = wktTo.Replace("\"Mercator_Auxiliary_Sphere\"", "\"Mercator_1SP\"");

            // A malformed text makes CreateFromWkt throw, and the constructor fails with no
            // fallback; this path never touches the SRID cache.
            ProjNet.CoordinateSystems.CoordinateSystemFactory factory = new ProjNet.CoordinateSystems.CoordinateSystemFactory();
            var cfrom = factory.CreateFromWkt(wktFrom);
            var cTo = factory.CreateFromWkt(wktTo);
            ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory create = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
            // Forward and inverse are built as two separate transforms from the same parsed
            // systems, one per direction.
            _transform = create.CreateFromCoordinateSystems(cfrom, cTo);
            _inverse = create.CreateFromCoordinateSystems(cTo, cfrom);
        }

        /// <summary>
        /// Rough metres per degree of arc, shared by MetersToProjectionUnits and
        /// GetInputScalefactor; being static, changing it through MetersPerDegree affects every
        /// coordinate system at once.
        /// </summary>
        private static double metersPerDegree = 111000.0;

        // Key -> SRID Pair <int,int>
        // Value -> CoordinateTransformation class
        private static readonly Dictionary<Pair<int>, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation> _transformationCache =
                                                new Dictionary<Pair<int>, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation>();

        /// <summary>
        /// WGS 84 geographic system in degrees; ToGeoGraphic transforms into this, so results are
        /// longitude then latitude in degrees.
        /// </summary>
        public static readonly string LatLongWKT = "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]]";
        /// <summary>
        /// Mercator_1SP on the WGS 84 datum with zero central meridian and false origin, in metres.
        /// </summary>
        public static readonly string WorldMercatorWKT = "PROJCS[\"World_Mercator\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]],PROJECTION[\"Mercator_1SP\"],PARAMETER[\"False_Easting\",0],PARAMETER[\"False_Northing\",0],PARAMETER[\"Central_Meridian\",0],PARAMETER[\"latitude_of_origin\",0],UNIT[\"Meter\",1]]";

        /// <summary>
        /// CreateFromWkt throws on malformed input, which is reported here as false.
        /// </summary>
        public static bool Isvalid(string wkt)
        {
            try
            {
                ProjNet.CoordinateSystems.CoordinateSystemFactory f = new ProjNet.CoordinateSystems.CoordinateSystemFactory();
                var c = f.CreateFromWkt(wkt);
                // A parse result that is not null counts as valid; any exception from the factory
                // is turned into false by the catch below.
                return c != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Global setter: for example, changing 111000 to 111320 changes
        /// MetersToProjectionUnits(1000) on a geographic system from about 0.009009 to 0.008983
        /// degrees.
        /// </summary>
        public static double MetersPerDegree
        {
            get => metersPerDegree;
            set => metersPerDegree = value;
        }

        public static string Name(string wkt)
        {
            try
            {
                ProjNet.CoordinateSystems.CoordinateSystemFactory f = new ProjNet.CoordinateSystems.CoordinateSystemFactory();
                var c = f.CreateFromWkt(wkt);
                // On any parse failure the result is "?", the same literal that
                // GetInputScalefactor tests its Name against.
                return c.Name;
            }
            catch(Exception)
            {
                return "?";
            }
        }

		/// <summary>
		/// Read-only metadata with internal setters filled by GetInfo; the
		/// ExpandableObjectConverter lets a property grid expand the object in place.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter)), Description("Item data")]
		public class GeneralData
        {
			private string name;
			private string abbreviation;
			private string alias;
			private string authority;
			private string remarks;
			private string xml;
			private string wkt;
			/// <summary>
			/// Transform from WKT to LatLongWKT, built on the first ToGeoGraphic read and dropped
			/// by SetWKT.
			/// </summary>
			private CoordinateTransformation toGeoGraphic;

			public string Name
			{
				get { return name; }
			}

			internal void SetName(string n)
			{
				name = n;
			}

			public string Abbreviation
			{
				get { return abbreviation; }
			}

			internal void SetAbbreviation(string a)
			{
				abbreviation = a;
			}

			public string Alias
			{
				get { return alias; }
			}

			internal void SetAlias(string a)
			{
				alias = a;
			}

			public string Authority
			{
				get { return authority; }
			}

			internal void SetAuthority(string a)
			{
				authority = a;
			}

			public string Remarks
			{
				get { return remarks; }
			}

			internal void SetRemarks(string r)
			{
				remarks = r;
			}

			public string XML
			{
				get { return xml; }
			}

			internal void SetXML(string x)
			{
				xml = x;
			}

			public string WKT
			{
				get { return wkt; }
			}

			internal void SetWKT(string w)
			{
				// Dropping the cached transform forces the next ToGeoGraphic read to rebuild it
				// from the new text rather than return one built for the old WKT.
				toGeoGraphic = null;
				wkt = w;
			}

			public CoordinateTransformation ToGeoGraphic
			{
				get
				{
					if (toGeoGraphic == null)
					{
						// WKT stays unset when GetInfo got empty text or failed before SetWKT, so
						// such objects throw here instead of parsing nothing.
						if (string.IsNullOrEmpty(WKT))
						{
							throw new SpatialVUException("Projection has not been set up for the scene");
						}
						// Uses the WKT constructor, so this works without any SRID pair having
						// been loaded into the cache.
						toGeoGraphic = new CoordinateTransformation(WKT, CoordinateTransformation.LatLongWKT);
					}
					return toGeoGraphic;
				}
			}

		}

		/// <summary>
		/// Adds parsed axis units, envelope, ellipsoid axes and meridians to the general metadata;
		/// every field is filled by GetInfo.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter)), Description("Coordinate System")]
		public class CoordinateSystemData : GeneralData
        {
			/// <summary>
			/// This Name hides GeneralData.Name; GetInfo assigns this one, so the base name field
			/// stays unset for coordinate systems.
			/// </summary>
			private string name;
			private int dim;
			private BoundingBox bounds;
			/// <summary>
			/// One entry per dimension: index 0 is the x or longitude axis and index 1 the y or
			/// latitude axis, as PointToCartesian reads them. UnitsPerUnit is metres per unit for
			/// linear units and radians per unit for angular ones.
			/// </summary>
			private AxisUnit[] units;
			private string[] axes;

			private double semiMinorAxis;
			private double semiMajorAxis;
			private bool isProjected;
			private string ellipsoidAxisUnit;
			private double metersPerEllipsoidAxisUnit;
			/// <summary>
			/// Stored in radians, because GetInfo multiplies the longitude by its angular unit's
			/// RadiansPerUnit.
			/// </summary>
			private double primeMeridian;
			/// <summary>
			/// Radians, converted from the central_meridian projection parameter; it stays 0 when
			/// that parameter is absent or the system is geographic.
			/// </summary>
			private double centralMeridian;

			[Description("Name of transformation")]
			public string Name
			{
				get { return name; }
				internal set { name = value; }
			}

			[Description("Dimension of transformation")]
			public int Dimension
			{
				get { return dim; }
				internal set { dim = value; }
			}

			[Description("Domain Bounds")]
			public BoundingBox Bounds
			{
				get { return bounds; }
				internal set { bounds = value; }
			}

			[Description("Units per axis")]
			public AxisUnit[] Units
			{
				get { return units; }
				internal set { units = value; }
			}

			[Description("Info for each axis")]
			public string[] Axes
			{
				get { return axes; }
				internal set { axes = value; }
			}

			[Description("Ellipsoid semi-minor axis")]
			public double SemiMinorAxis
			{
				get { return semiMinorAxis; }
				internal set { semiMinorAxis = value; }
			}

			[Description("Ellipsoid semi-major axis")]
			public double SemiMajorAxis
			{
				get { return semiMajorAxis; }
				internal set { semiMajorAxis = value; }
			}

			[Description("Is this a projected coordinate system")]
			public bool IsProjected
			{
				get { return isProjected; }
				internal set { isProjected = value; }
			}

			[Description("Units ellipsoid axes are specified in")]
			public string EllipsoidAxisUnit
			{
				get { return ellipsoidAxisUnit; }
				internal set { ellipsoidAxisUnit = value; }
			}

			[Description("Units ellipsoid axes are specified in")]
			public double MetersPerEllipsoidAxisUnit
			{
				get { return metersPerEllipsoidAxisUnit; }
				internal set { metersPerEllipsoidAxisUnit = value; }
			}

			[Description("Prime meridian in Radians")]
			public double PrimeMeridian
			{
				get { return primeMeridian; }
				internal set { primeMeridian = value; }
			}

			[Description("Central meridian in Radians")]
			public double CentralMeridian
			{
				get { return centralMeridian; }
				internal set { centralMeridian = value; }
			}

			public double MeridianConvergenceDegrees(double latDegrees, double longDegrees)
			{
				// Snyder lecture on meridian convergence
				if (IsProjected)
				{
					double lat = latDegrees * Math.PI / 180.0;
					// Computes atan(tan(lon − central meridian)·sin lat) and returns degrees. For
					// example, lat 45, long 3 and a central meridian of 0 give
					// atan(0.052408·0.707107) = 0.037041 rad, about 2.122°. Geographic systems
					// always get 0.
					return (Math.Atan(Math.Tan(longDegrees * Math.PI / 180.0 - CentralMeridian) * Math.Sin(lat))) / Math.PI * 180.0;
				}
				else return 0.0;
			}

			public double GetInputScalefactor()
			{
				double res = 1.0;
				// "?" is the marker name, for which the factor stays 1, as it does when Units is
				// null.
				if (this.Name != "?")
                {
                    if (Units != null && Units[0].IsGeographic)
                    {
                        // Metres per input unit of an angular axis: UnitsPerUnit·180/π converts
                        // that unit to degrees. For degrees (0.0174533 rad) this gives 111000·1 =
                        // 111000, and for radians (1.0) about 6,359,832.
                        res = CoordinateTransformation.metersPerDegree * Units[0].UnitsPerUnit * 180.0 / Math.PI;
                    }
                    else if (Units != null)
                    {
                        // For a linear axis the factor is simply metres per unit, such as 0.3048
                        // for a foot.
                        res = Units[0].UnitsPerUnit;
                    }
                }
				return res;
			}

			public double MetersToProjectionUnits(double meters)
			{
				// Projected input passes through unchanged; geographic divides by MetersPerDegree,
				// so 555 m becomes 0.005 degrees.
				if (IsProjected) return meters;
				else return meters / CoordinateTransformation.MetersPerDegree;
			}

			public Geometry ToCartesian(Geometry geo)
			{
				// Only geographic systems with parsed units are converted; every other case
				// returns the same instance it was given.
				if (IsProjected)
				{
					return geo;
				}
				else if (Units == null) return geo;
				else
				{
					// Type checks run on the base object; the 2D branches lift to 3D with
					// Project3D and then clone, while the Z branches clone directly, so edits
					// apply to the copy.
					Geometry nGeo = geo.BaseObject();
					if (nGeo is Point)
					{
                        PointZ pt = nGeo.Project3D().Clone() as PointZ;
						// Each vertex goes through PointToCartesian, which replaces x and y and
						// drops the input z.
						pt._Point3D = PointToCartesian(pt._Point3D);
						return pt;
					}
					else if (nGeo is LineString)
					{
						LineStringZ l = nGeo.Project3D().Clone() as LineStringZ;
						for (int v = 0; v < l.VertexList.Count; v++)
						{
							l.VertexList[v] = PointToCartesian(l.VertexList[v]);
						}
						return l;
					}
					else if (nGeo is MultiLineString)
					{
						MultiLineStringZ ml = nGeo.Project3D().Clone() as MultiLineStringZ;
						for (int i = 0; i < ml.Objects.Count; i++)
						{
							// Members are converted through a recursive call, so each one takes
							// its own branch by type.
							ml.Objects[i] = ToCartesian(ml.Objects[i]);
						}
						return ml;
					}
					else if (nGeo is Polygon)
					{
						PolygonZ pl = nGeo.Project3D().Clone() as PolygonZ;
						// Rings are converted as line strings through recursion, then cast back to
						// LineStringZ to fit the ring slots.
						pl._ExteriorRing = ToCartesian(pl._ExteriorRing) as LineStringZ;
						for (int i = 0; i < pl._InteriorRings.Count; i++)
						{
							pl._InteriorRings[i] = ToCartesian(pl._InteriorRings[i]) as LineStringZ;
						}
						return pl;
					}
					else if (nGeo is MultiPolygon)
					{
						MultiPolygonZ mp = nGeo.Project3D().Clone() as MultiPolygonZ;
						for (int i = 0; i < mp.Objects.Count; i++)
						{
							mp.Objects[i] = ToCartesian(mp.Objects[i]);
						}
						return mp;
					}
					else if (nGeo is PointZ)
					{
						PointZ pt = nGeo.Clone() as PointZ;
						pt._Point3D = PointToCartesian(pt._Point3D);
						return pt;
					}
					else if (nGeo is LineStringZ)
					{
						LineStringZ l = nGeo.Clone() as LineStringZ;
						for (int v = 0; v < l.VertexList.Count; v++)
						{
							l.VertexList[v] = PointToCartesian(l.VertexList[v]);
						}
						return l;
					}
					else if (nGeo is MultiLineStringZ)
					{
						MultiLineStringZ ml = nGeo.Clone() as MultiLineStringZ;
						for (int i = 0; i < ml.Objects.Count; i++)
						{
							ml.Objects[i] = ToCartesian(ml.Objects[i]);
						}
						return ml;
					}
					else if (nGeo is PolygonZ)
					{
						PolygonZ pl = nGeo.Clone() as PolygonZ;
						pl._ExteriorRing = ToCartesian(pl._ExteriorRing) as LineStringZ;
						for (int i = 0; i < pl._InteriorRings.Count; i++)
						{
							pl._InteriorRings[i] = ToCartesian(pl._InteriorRings[i]) as LineStringZ;
						}
						return pl;
					}
					else if (nGeo is MultiPolygonZ)
					{
						MultiPolygonZ mp = nGeo.Clone() as MultiPolygonZ;
						for (int i = 0; i < mp.Objects.Count; i++)
						{
							mp.Objects[i] = ToCartesian(mp.Objects[i]);
						}
						return mp;
					}
					else if (nGeo is Arc)
					{
						Arc a = nGeo.Clone() as Arc;
						// Curves are first densified into a line string by ToLineString, then
						// converted vertex by vertex.
						return ToCartesian(a.ToLineString());
					}
					else if (nGeo is ArcZ)
					{
						ArcZ a = nGeo.Clone() as ArcZ;
						return ToCartesian(a.ToLineString());
					}
					else if (nGeo is Ellipse)
					{
						Ellipse ell = nGeo.Clone() as Ellipse;
						// An ellipse is approximated as a polygon first, so the result is a
						// PolygonZ rather than an ellipse.
						return ToCartesian(ell.ToPolygon());
					}
					else return geo.Clone();
				}
			}

            public SPoint3D PointToGeographic(SPoint3D pt)
            {
                // Geographic points are returned unchanged whatever their angular unit; projected
                // ones go through ToGeoGraphic, which throws when WKT is unset. Transform3D
                // carries the z through.
                if (!IsProjected) return pt;
                else return ToGeoGraphic.Transform3D(pt);
            }

            public double DistanceEarth( SPoint2D p1, SPoint2D p2)
            {
                // Both points go through ToGeoGraphic even for geographic systems, so DistVincenty
                // receives WGS 84 longitude and latitude in degrees but applies this system's
                // ellipsoid axes and unit factor.
                p1 = ToGeoGraphic.Transform2D(p1);
                p2 = ToGeoGraphic.Transform2D(p2);
                return DistVincenty(p1.X, p1.Y, p2.X, p2.Y);
            }

            public SPoint3D PointToCartesian(SPoint3D pt)
            {
                if (IsProjected)
                {
                    return pt;
                }
                else if (Units == null) return pt;
                else
                {
                    // convert longitude latitude to Cartesian coords
                    double theta = pt.X * this.Units[0].UnitsPerUnit + PrimeMeridian;
                    double phi = pt.Y * this.Units[1].UnitsPerUnit;
                    double r = SemiMajorAxis;
                    double q = SemiMinorAxis;
                    // X and Y scale by the semi-major axis and Z by the semi-minor axis. For
                    // example, (90, 0) degrees with a = 6378137 gives (0, 6378137, 0), and (0, 90)
                    // gives (0, 0, b).
                    return new SPoint3D(Math.Cos(theta) * Math.Cos(phi) * r,
                            Math.Sin(theta) * Math.Cos(phi) * r,
                            Math.Sin(phi) * q);
                }
            }

            // Vincenty approx formula to calc distance in meters between two lat,long in degrees
            public double DistVincenty(double lon1, double lat1, double lon2, double lat2)
            {
                // Inverse Vincenty: λ is iterated up to 100 times until it changes by at most
                // 1e-12. Coincident points return 0; if λ never settles (for example near
                // antipodal points) the result is NaN.
                double A, C, DL, E, f, i, j, l, N, p, Q, R, T;
                double a = SemiMajorAxis;
                double b = SemiMinorAxis;
                // Flattening; for WGS 84, (6378137 − 6356752.314)/6378137 ≈ 1/298.257.
                f = (a - b) / a;
                double UnitsPerUnit = Units[0].UnitsPerUnit;
                // For projected systems the inputs are the degrees produced by ToGeoGraphic, hence
                // the fixed π/180; otherwise the axis's own radians per unit is used.
                if (this.IsProjected) UnitsPerUnit = Math.PI / 180.0;
                double w2, sw3, tw, cw1, cw2;
                DL = (lon2 - lon1) * UnitsPerUnit;
                // Reduced latitudes; their sines and cosines (j, i, l, E) stay fixed through the
                // iteration.
                double cp1 = Math.Atan((1.0 - f) * Math.Tan(lat1 * UnitsPerUnit));
                double cp2 = Math.Atan((1.0 - f) * Math.Tan(lat2 * UnitsPerUnit));
                j = Math.Sin(cp1);
                i = Math.Cos(cp1);
                l = Math.Sin(cp2);
                E = Math.Cos(cp2);
                double lamda = DL;
                double oldlamda = 0.0;
                Q = 100;
                do
                {
                    sw3 = Math.Sin(lamda);
                    tw = Math.Cos(lamda);
                    // C is sin σ; it is zero only for coincident points, which would otherwise
                    // cause division by zero in T.
                    C = Math.Sqrt(E * sw3 * (E * sw3) + (i * l - j * E * tw) * (i * l - j * E * tw));
                    if (C == 0.0) return 0.0;
                    p = j * l + i * E * tw;
                    w2 = Math.Atan2(C, p);
                    T = i * E * sw3 / C;
                    N = 1.0 - T * T;
                    A = p - 2.0 * j * l / N;
                    // A is cos 2σm; when both points lie on the equator N is 0 and the division
                    // gives NaN, so 0 is used instead.
                    if (double.IsNaN(A))
                    {
                        A = 0.0;
                    }
                    // R is Vincenty's C coefficient; the next line updates λ from it.
                    R = f / 16 * N * (4 + f * (4 - 3 * N));
                    oldlamda = lamda;
                    lamda = DL + (1 - R) * f * T * (w2 + R * C * (A + R * p * (-1 + 2 * A * A)));
                    // Breaking happens before Q is decremented, so Q is only 0 when all 100 passes
                    // ran without converging.
                    if (Math.Abs(lamda - oldlamda) <= 1e-12)
                    {
                        break;
                    }
                    --Q;
                } while (Q > 0);
                if (Q == 0) return double.NaN;
                // cw1 is u², cw2a is the A coefficient, cw2 is B, and dlambda is Δσ; the result is
                // b·A·(σ − Δσ). Traced on the equator from longitude 0 to 1 in degrees: N = 0 so A
                // = 1 and B = 0, λ settles at Δλ/(1 − f), and the result is a·Δλ ≈ 111319.5 m.
                cw1 = N * (a * a - b * b) / (b * b);
                double cw2a = 1.0 + (cw1 / 16384.0) * (4096.0 + cw1 * (-768.0 + cw1 * (320.0 - 175.0 * cw1)));
                cw2 = cw1 / 1024.0 * (256.0 + cw1 * (-128.0 + cw1 * (74.0 - 47.0 * cw1)));
                double dlambda = cw2 * C * (A + cw2 / 4 * (p * (-1 + 2 * A * A) - cw2 / 6 * A * (-3 + 4 * C * C) * (-3 + 4 * A * A)));
                return b * cw2a * (w2 - dlambda);
            }
		}

		[TypeConverter(typeof(ExpandableObjectConverter)), Description("Unit information")]
		public class AxisUnit : GeneralData
        {

			public AxisUnit()
			{
			}

			private double unitsPerUnit;
			private bool isGeographic;

			[Description("Metres per unit or Radians per unit")]
			public double UnitsPerUnit
			{
				get { return unitsPerUnit; }
				internal set { unitsPerUnit = value; }
			}

			[Description("Is this a Geographic Coordinate system, or Projected")]
			public bool IsGeographic
			{
				get { return isGeographic; }
				internal set { isGeographic = value; }
			}

		}

		public static CoordinateSystemData GetInfo(string wkt)
		{
			// Empty or null text returns a blank object: IsProjected false, Units null and no WKT,
			// so ToGeoGraphic on it throws.
			CoordinateSystemData res = new CoordinateSystemData();
			if (string.IsNullOrEmpty(wkt))
			{
				return res;
			}
			try
			{
				ProjNet.CoordinateSystems.CoordinateSystemFactory factory = new ProjNet.CoordinateSystems.CoordinateSystemFactory();
				var cs = factory.CreateFromWkt(wkt);
				res.Name = cs.Name;
				res.SetAbbreviation(cs.Abbreviation);
				res.SetAlias(cs.Alias);
				res.SetAuthority(cs.Authority);
				res.Dimension = cs.Dimension;
				res.Name = cs.Name;
				res.SetRemarks(cs.Remarks);
				res.SetXML(cs.XML);
				// Arrays are sized by the parsed dimension, and each axis gets its own AxisUnit
				// with the unit's metadata copied in.
				res.Axes = new string[res.Dimension];
				res.Units = new AxisUnit[res.Dimension];
				for (int i = 0; i < cs.Dimension; i++)
				{
					res.Axes[i] = cs.GetAxis(i).Name;
					var unit = cs.GetUnits(i);
					res.Units[i] = new AxisUnit();
					res.Units[i].SetAbbreviation(unit.Abbreviation);
					res.Units[i].SetAlias(unit.Alias);
					res.Units[i].SetAuthority(unit.Authority);
					res.Units[i].SetName(unit.Name);
					res.Units[i].SetRemarks(unit.Remarks);
					res.Units[i].SetXML(unit.XML);
					res.Units[i].SetWKT(unit.WKT);
					// A unit that is neither linear nor angular keeps IsGeographic false and
					// UnitsPerUnit 0.
					var linearUnit = cs.GetUnits(i) as ProjNet.CoordinateSystems.LinearUnit;
					if (linearUnit != null)
					{
						res.Units[i].IsGeographic = false;
						res.Units[i].UnitsPerUnit = linearUnit.MetersPerUnit;
					}
					var angularUnit = cs.GetUnits(i) as ProjNet.CoordinateSystems.AngularUnit;
					if (angularUnit != null)
					{
						res.Units[i].IsGeographic = true;
						res.Units[i].UnitsPerUnit = angularUnit.RadiansPerUnit;
					}
				}
				// The envelope is read as lower corner then upper corner: 4 values for 2D with z
				// 0, 6 for 3D; other dimensions leave Bounds at its default.
				if (cs.DefaultEnvelope != null)
				{
					if (cs.Dimension == 2)
					{
						res.Bounds = new BoundingBox(new SPoint3D(cs.DefaultEnvelope[0], cs.DefaultEnvelope[1], 0.0), new SPoint3D(cs.DefaultEnvelope[2], cs.DefaultEnvelope[3], 0.0));
					}
					else if (cs.Dimension == 3)
					{
						res.Bounds = new BoundingBox(new SPoint3D(cs.DefaultEnvelope[0], cs.DefaultEnvelope[1], cs.DefaultEnvelope[2]), new SPoint3D(cs.DefaultEnvelope[3], cs.DefaultEnvelope[4], cs.DefaultEnvelope[5]));
					}
				}
				// WKT is only stored once parsing and unit extraction have succeeded, so a failure
				// above leaves ToGeoGraphic unusable.
				res.SetWKT(wkt);

				// Get extra properties
				var projectedCS = cs as ProjNet.CoordinateSystems.ProjectedCoordinateSystem;
				if (projectedCS != null)
				{
					res.IsProjected = true;
					// The prime meridian's longitude is converted to radians with its own angular
					// unit before it is stored.
					res.PrimeMeridian = projectedCS.GeographicCoordinateSystem.PrimeMeridian.Longitude * projectedCS.GeographicCoordinateSystem.PrimeMeridian.AngularUnit.RadiansPerUnit;
					res.SemiMajorAxis = projectedCS.HorizontalDatum.Ellipsoid.SemiMajorAxis;
					res.SemiMinorAxis = projectedCS.HorizontalDatum.Ellipsoid.SemiMinorAxis;
					res.EllipsoidAxisUnit = projectedCS.HorizontalDatum.Ellipsoid.AxisUnit.Abbreviation;
					res.MetersPerEllipsoidAxisUnit = projectedCS.HorizontalDatum.Ellipsoid.AxisUnit.MetersPerUnit;
					for (int p = 0; p < projectedCS.Projection.NumParameters; p++)
					{
						ProjNet.CoordinateSystems.ProjectionParameter parameter = projectedCS.Projection.GetParameter(p);
						// Case-insensitive match; the value is taken as degrees and converted to
						// radians, and only the first match is used.
						if (string.Compare(parameter.Name, "central_meridian", true) == 0)
						{
							res.CentralMeridian = parameter.Value * Math.PI / 180.0;
							break;
						}
					}
				}
				else
				{
					res.IsProjected = false;
				}

				var geoCS = cs as ProjNet.CoordinateSystems.GeographicCoordinateSystem;
				if (geoCS != null)
				{
					// Geographic systems take ellipsoid and prime meridian straight from their
					// datum; CentralMeridian stays 0.
					res.SemiMajorAxis = geoCS.HorizontalDatum.Ellipsoid.SemiMajorAxis;
					res.SemiMinorAxis = geoCS.HorizontalDatum.Ellipsoid.SemiMinorAxis;
					res.EllipsoidAxisUnit = geoCS.HorizontalDatum.Ellipsoid.AxisUnit.Abbreviation;
					res.MetersPerEllipsoidAxisUnit = geoCS.HorizontalDatum.Ellipsoid.AxisUnit.MetersPerUnit;
					res.PrimeMeridian = geoCS.PrimeMeridian.Longitude * geoCS.PrimeMeridian.AngularUnit.RadiansPerUnit;
				}

				return res;
			}
			catch (Exception ex)
			{
				// Fields set before the failure stay in the returned object, and the error text
				// goes into Remarks.
				res.SetRemarks("Invalid: " + ex.Message);
			}
			return res;
		}

        public void Initialize(int sridFrom, int sridTo)
        {
            // Replaces both the forward and the inverse transform.
            _transform = GetTransform(sridFrom, sridTo);
            _inverse = GetTransform(sridTo, sridFrom);
            // Cached bounds are cleared so the bounds properties reread the envelopes of the newly
            // loaded systems.
            sourceBounds = BoundingBox.Null;
            destinationBounds = BoundingBox.Null;
        }

        // Convert a Point3DZ according to the source and destination defined at initialization time.
        public SPoint2D Transform2D(SPoint2D input)
        {
            // The null check guards instances whose transform was never assigned.
            if (_transform == null)
            {
                throw new SpatialVUException("Attempt to use CoordinateTransform without initializing it");
            }
            // we need to use an array for the conversion
            _transformInput[0] = input.X;
            _transformInput[1] = input.Y;
            // 2D input feeds z as 0, and only x and y of the result are kept.
            _transformInput[2] = 0.0;
            // Apply transform
            var result = _transform.MathTransform.Transform(_transformInput);
            return new SPoint2D(result[0], result[1]);
        }

        // Convert a Point3DZ according to the source and destination defined at initialization time.
        public SPoint3D Transform3D(SPoint3D input)
        {
            if (_transform == null)
            {
                throw new SpatialVUException("Attempt to use CoordinateTransform without initializing it");
            }
            // we need to use an array for the conversion
            _transformInput[0] = input.X;
            _transformInput[1] = input.Y;
            _transformInput[2] = input.Z;
            // Apply transform
            var result = _transform.MathTransform.Transform(_transformInput);
            // The output z is the input's third ordinate, not the transformed z, so heights pass
            // through unchanged.
            return new SPoint3D(result[0], result[1], input[2]);
        }

        // Convert a Point3DZ according to the source and destination defined at initialization time.
        public SPoint2D InverseTransform2D(SPoint2D input)
        {
            // This checks the forward transform; the call below uses the inverse, which both
            // constructors and Initialize set together with it.
            if (_transform == null)
            {
                throw new SpatialVUException("Attempt to use CoordinateTransform without initializing it");
            }

            // we need to use an array for the conversion
            _transformInput[0] = input.X;
            _transformInput[1] = input.Y;
            _transformInput[2] = 0.0;

            // Apply transform
            var result = _inverse.MathTransform.Transform(_transformInput);
            return new SPoint2D(result[0], result[1]);
        }

        // Convert a Point3DZ according to the source and destination defined at initialization time.
        public SPoint3D InverseTransform3D(SPoint3D input)
        {
            if (_transform == null)
            {
                throw new SpatialVUException("Attempt to use CoordinateTransform without initializing it");
            }
            // we need to use an array for the conversion
            _transformInput[0] = input.X;
            _transformInput[1] = input.Y;
            _transformInput[2] = input.Z;
            // Apply transform
            var result = _inverse.MathTransform.Transform(_transformInput);
            // As in Transform3D, the input z is kept instead of the transformed one.
            return new SPoint3D(result[0], result[1], input.Z);
        }

        public void InversTransform(ref BoundingBox box)
        {
            // Only the two corners are transformed, so under a curving projection the result is
            // the box spanned by those two points, not the bound of the whole area.
            box.Lower = InverseTransform3D(box.Lower);
            box.Upper = InverseTransform3D(box.Upper);
        }

        public void Transform(ref BoundingBox box)
        {
            // Updates the caller's box in place through the ref; the corners are transformed
            // independently.
            box.Lower = Transform3D(box.Lower);
            box.Upper = Transform3D(box.Upper);
        }

        public BoundingBox SourceBounds
        {
            get
            {
                if (sourceBounds.Empty)
                {
                    // A missing envelope becomes an empty array; lengths other than 4 or 6 leave
                    // the bounds empty, and the lookup is retried on each read.
                    var w = _transform.SourceCS.DefaultEnvelope ?? new double[0];
                    if (w.Length == 4)
                    {
                        sourceBounds = new BoundingBox(new SPoint3D(w[0], w[1], 0), new SPoint3D(w[2], w[3], 0));
                    }
                    else if (w.Length == 6)
                    {
                        sourceBounds = new BoundingBox(new SPoint3D(w[0], w[1], w[2]), new SPoint3D(w[3], w[4], w[5]));
                    }
                }
                return sourceBounds;
            }
        }

        public BoundingBox DestinationBounds
        {
            get
            {
                if (destinationBounds.Empty)
                {
                    // Same lazy rule as SourceBounds, but reading the target system's envelope.
                    var w = _transform.TargetCS.DefaultEnvelope ?? new double[0];
                    if (w.Length == 4)
                    {
                        destinationBounds = new BoundingBox(new SPoint3D(w[0], w[1], 0), new SPoint3D(w[2], w[3], 0));
                    }
                    else if (w.Length == 6)
                    {
                        destinationBounds = new BoundingBox(new SPoint3D(w[0], w[1], w[2]), new SPoint3D(w[3], w[4], w[5]));
                    }
                }
                return destinationBounds;
            }
        }

        public static void LoadTransformation(int sridFrom, string wktFrom, int sridTo, string wktTo)
        {
            // Caches both directions. Loading a pair again replaces its cached transforms.
            GetTransform(sridFrom, wktFrom, sridTo, wktTo);
            // Both texts are parsed again for the reverse direction; this must have run for a pair
            // before the SRID constructor or Initialize can use it.
            GetTransform(sridTo, wktTo, sridFrom, wktFrom);
        }

        private static void GetTransform(int sridFrom, string wktFrom, int sridTo, string wktTo)
        {
            Pair<int> key = new Pair<int>(sridFrom, sridTo);
            ProjNet.CoordinateSystems.CoordinateSystemFactory f = new ProjNet.CoordinateSystems.CoordinateSystemFactory();
            var csFrom = f.CreateFromWkt(wktFrom);
            var csTo = f.CreateFromWkt(wktTo);
            ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory create = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
            var t = create.CreateFromCoordinateSystems(csFrom, csTo);
            // The indexer assignment overwrites any transform already cached for the same ordered
            // pair.
            _transformationCache[key] = t;
        }

        public static List<string> GetdefaultSpatialReferenceSystems()
        {
            List<string> res = new List<string>();
            // Each "id;text" line yields the text after the first semicolon; lines without one are
            // skipped, and ids are discarded.
            using (System.IO.StreamReader rdr = new System.IO.StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("BrireLix.Spatial.SRID.txt")))
            {
                while (!rdr.EndOfStream)
                {
                    string line = rdr.ReadLine();
                    int i = line.IndexOf(';');
                    if (i > -1)
                    {
                        string data = line.Substring(i + 1);
                        res.Add(data);
                    }
                }
            }
            return res;
        }

        public static Dictionary<int,string> GetdefaultSpatialReferenceSystemsDictionary()
        {
            Dictionary<int, string> res = new Dictionary<int,string>();
            // The resource is looked up in the assembly that defines Geometry, not in the
            // executing assembly.
            using (System.IO.StreamReader rdr = new System.IO.StreamReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.SRID.txt")))
            {
                while (!rdr.EndOfStream)
                {
                    string line = rdr.ReadLine();
                    int i = line.IndexOf(';');
                    if (i > -1)
                    {
                        string id = line.Substring(0, i);
                        string data = line.Substring(i + 1);
                        int identity;
                        if (int.TryParse(id, out identity))
                        {
                            // Lines whose id does not parse as an int are skipped; a repeated id
                            // keeps the later line's text.
                            res[identity] = data;
                        }
                    }
                }
            }
            return res;
        }

        public static void LoadDefaultSpatialReferenceSystems(SqlConnection conn)
        {
            // @SRID fills both the SRID and the authority id columns, and the authority name is
            // fixed to 'EPSG'.
            SqlCommand cmdSRS = new SqlCommand("INSERT INTO ST.SPATIAL_REF_SYS VALUES (@SRID,'EPSG',@SRID,@SRTEXT)", conn);
            cmdSRS.Parameters.Add("@SRID", SqlDbType.Int, -1);
            cmdSRS.Parameters.Add("@SRTEXT", SqlDbType.VarChar, -1);
            // One prepared command is reused for every row; only parameter values change. Prepare
            // needs an open connection.
            cmdSRS.Prepare();
            using (System.IO.StreamReader rdr = new System.IO.StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("BrireLix.Spatial.SqlServer.SRID.txt")))
            {
                while (!rdr.EndOfStream)
                {
                    string line = rdr.ReadLine();
                    int i = line.IndexOf(';');
                    if (i > -1)
                    {
                        string id = line.Substring(0, i);
                        string data = line.Substring(i + 1);
                        // int.Parse throws on an id that is not numeric, leaving rows inserted
                        // before it in the table.
                        cmdSRS.Parameters["@SRID"].Value = int.Parse(id);
                        cmdSRS.Parameters["@SRTEXT"].Value = data;
                        cmdSRS.ExecuteNonQuery();
                    }
                }
            }
        }

        private static ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation GetTransform(int sridFrom, int sridTo)
        {
            Pair<int> key = new Pair<int>(sridFrom, sridTo);
            // Keys are ordered (from, to) pairs, so each direction needs its own entry.
            if (_transformationCache.ContainsKey(key))
            {
                return _transformationCache[key];
            }
            throw new SpatialVUException("SRID pair (" + sridFrom.ToString() + ", " + sridTo.ToString() + ") does not exist in transform cache");
        }
    }
}

/*
 * Defines camera bookmarks for a 3D view, a small file logger and a saved set of per-layer display
 * states. A LocationBookmark holds a centre, scale, depth and z exaggeration, each with a Use
 * flag, plus three orientation vectors Vx, Vy and Vz. The dip, direction and rotation angles are
 * derived from those vectors, and setting any one of them rebuilds all three vectors through
 * SetViewOrientation. Bookmarks round-trip through XML with WriteXML and ReadXML, which ToString
 * and FromString wrap, and derived views are made by cloning with Copy and then permuting or
 * replacing the vectors. ManagerState captures LayerState entries from a SceneManager's layers,
 * keyed by layer key, serialises them, and applies them back before asking the manager to refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Drawing;

namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// A camera pose. The == operator compares two poses with a tolerance of 0.001, applying each
    /// optional part only when its Use flag is set, while the orientation vectors are always
    /// compared.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LocationBookmark : IXmlPersistable
    {
        /// <summary>
        /// Starts at 0 on a new object, but ReadXML falls back to 1000 when the attribute is
        /// absent.
        /// </summary>
        double viewScale = 0;

        /// <summary>
        /// View scale is in map meters per screen inch
        /// </summary>
        public double ViewScale
        {
            get { return viewScale; }
            set { viewScale = value; }
        }

        string name = string.Empty;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        string description = string.Empty;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Tests if a given scales used
        /// </summary>
        bool useScale = true;

        /// <summary>
        /// Custom z exageration factor
        /// </summary>
        double zExaggeration = 1.0;

        public double ZExaggeration
        {
            get { return zExaggeration; }
            set { zExaggeration = value; }
        }

        /// <summary>
        /// Tests if a z exaggeration is set
        /// </summary>
        bool useZExaggeration = true;

        public bool UseZExaggeration
        {
            get { return useZExaggeration; }
            set { useZExaggeration = value; }
        }

        public bool UseScale
        {
            get { return useScale; }
            set { useScale = value; }
        }

        /// <summary>
        /// In World coordinates, the Point viewed in the center of the screen 
        /// </summary>
        SPoint3D center;        

        /// <summary>
        /// In World coordinates, the point being viewed in the center of the screen
        /// </summary>
        public SPoint3D ViewCenter
        {
            get { return center; }
            set { center = value; }
        }

        /// <summary>
        /// Tests if a given point is used
        /// </summary>
        bool useCenter = true;

        public bool UseCenter
        {
            get { return useCenter; }
            set { useCenter = value; }
        }

        /// <summary>
        /// In World coordinates, the depth of the view(focal distance)
        /// </summary>
        double depth;

        /// <summary>
        /// In World coordinates, the depth of the view(focal distance)
        /// </summary>
        public double ViewDepth
        {
            get { return depth; }
            set { depth = value; }
        }
        
        /// <summary>
        /// Tests if a given viewDepth used
        /// </summary>
        bool useDepth = false;

        /// <summary>
        /// Tests if a given viewDepth used
        /// </summary>
        public bool UseDepth
        {
            get { return useDepth; }
            set { useDepth = value; }
        }

        /// <summary>
        /// Tests if a given viewOrientation used
        /// </summary>
        bool useOrientation = true;

        public bool UseOrientation
        {
            get { return useOrientation; }
            set { useOrientation = value; }
        }

        /// <summary>
        /// Orientation of the view's X axis
        /// </summary>
        SPoint3D vx;

        /// <summary>
        /// Orientation of the view's X axis
        /// </summary>
        public SPoint3D Vx
        {
            get { return vx; }
            set { vx = value; }
        }

        /// <summary>
        /// Orientation of the view's Y axis
        /// </summary>
        SPoint3D vy;

        /// <summary>
        /// Orientation of the view's Y axis
        /// </summary>
        public SPoint3D Vy
        {
            get { return vy; }
            set { vy = value; }
        }

        /// <summary>
        /// Orientation of the view's Z axis
        /// </summary>
        SPoint3D vz;

        /// <summary>
        /// Orientation of the view's Z axis
        /// </summary>
        public SPoint3D Vz
        {
            get { return vz; }
            set { vz = value; }
        }

        string projectionWKT = string.Empty;

        /// <summary>
        /// Elevation of Vz above the horizontal plane in degrees, from atan2 of its Z against its
        /// horizontal length; Vz (0,0,-1) as in Top gives -90 and Vz (1,0,0) gives 0. Setting it
        /// reads the current direction and rotation first, so only the dip changes.
        /// </summary>
        public double ViewDip
        {
            get
            {
                return Math.Atan2(vz.Z, Math.Sqrt(vz.X * vz.X + vz.Y * vz.Y)) / Math.PI * 180.0;
            }

            set
            {
                SetViewOrientation(value, ViewDirection, ViewRotation);
            }
        }

        /// <summary>
        /// Azimuth of Vz in degrees, measured from the X axis towards Y and wrapped into [0, 360);
        /// Vz (0,-1,0) gives atan2(-1, 0) = -90, returned as 270.
        /// </summary>
        public double ViewDirection
        {
            get
            {
                // When Vz is vertical within 1e-6 the azimuth is undefined, so 0 is reported and
                // the heading of such a view lives only in ViewRotation.
                if (Math.Abs(vz.Z - 1) < 0.000001) return 0;
                if (Math.Abs(vz.Z + 1) < 0.000001) return 0;

                double d = Math.Atan2(vz.Y, vz.X) / Math.PI * 180.0;
                if (d < 0)
                    d += 360;

                return d;
            }

            set
            {
                SetViewOrientation(ViewDip, value, ViewRotation);
            }
        }

        /// <summary>
        /// Rebuilds all three axes from angles in degrees. Vz points along direction dir at
        /// elevation dip, Vx starts horizontal and perpendicular to it, and Vy is the SPoint3D
        /// product vx * vz; Vx and Vy are then turned by rot about Vz. For dip 0, dir 0 and rot 0
        /// this yields Vz (1,0,0) and Vx (0,-1,0), the axes of PosX.
        /// </summary>
        public void SetViewOrientation(double dip, double dir, double rot)
        {
            double rg = rot / 180.0 * Math.PI;
            double co = Math.Cos(rg);
            double so = Math.Sin(rg);

            double ag = dip / 180.0 * Math.PI;
            double cdip = Math.Cos(ag);
            double sdip = Math.Sin(ag);

            double zg = dir / 180.0 * Math.PI;
            double cz = Math.Cos(zg);
            double sz = Math.Sin(zg);

            SPoint3D vz = new SPoint3D(cz * cdip, sz * cdip, sdip);

            SPoint3D vx;
            SPoint3D vy;
            // Horizontal reference (sin dir, -cos dir, 0). The ViewRotation getter rebuilds this
            // same reference, so rot 0 round-trips to 0.
            vx = new SPoint3D(sz, -cz, 0);
            // Looking straight down or up, a fixed X axis is used instead: (1,0,0) looking down
            // and (-1,0,0) looking up. These match the references the ViewRotation getter uses for
            // those cases. The tolerance here is 1e-5, while the getters use 1e-6.
            if (Math.Abs(vz.Z + 1) < 0.00001)
                vx = new SPoint3D(1, 0, 0);
            else if (Math.Abs(vz.Z - 1) < 0.00001)
                vx = new SPoint3D(-1, 0, 0);
            vy = vx * vz;

            // Rotation in the Vx/Vy plane. With rot 90, co is 0 and so is 1, so the new Vx is the
            // old Vy and the new Vy is minus the old Vx.
            SPoint3D vx1 = vx * co + vy * so;
            SPoint3D vy1 = vy * co - vx * so;

            // The local vz shadows the field, so this. is needed to store the results.
            this.vx = vx1;
            this.vy = vy1;
            this.vz = vz;
        }

        /// <summary>
        /// Roll of the view about Vz in degrees, in [0, 360) for non-vertical views. Vx is measured
        /// against the same horizontal reference that SetViewOrientation starts from.
        /// </summary>
        public double ViewRotation
        {
            get
            {
                // Vertical views use the fixed references from SetViewOrientation: looking up
                // compares Vx with (-1,0,0) and looking down with (1,0,0). So Top, with Vx
                // (1,0,0), reads atan2(0, 1) = 0. These two results are not wrapped, so they lie
                // in (-180, 180].
                if (Math.Abs(vz.Z - 1) < 0.000001)
                    return Math.Atan2(vx.Y, -vx.X) / Math.PI * 180.0;
                if (Math.Abs(vz.Z + 1) < 0.000001)
                    return Math.Atan2(vx.Y, vx.X) / Math.PI * 180.0;
                // Horizontal reference (vz.Y, -vz.X, 0), normalised. It cannot be zero here
                // because the exactly vertical cases have already returned.
                SPoint3D z = new SPoint3D(vz.Y, -vz.X, 0.0).Normalize();                
                SPoint3D y = z * vz;
                
                // The components of Vx along the reference and along y give the angle; Vx equal to
                // the reference gives atan2(0, 1) = 0.
                double r = Math.Atan2(vx.Dot(y), vx.Dot(z)) / Math.PI * 180.0;
                if (r < 0)
                    r += 360;
                return r;
            }

            set
            {
                SetViewOrientation(ViewDip, ViewDirection, value);
            }
        }

        /// <summary>
        /// Defined through == so the two operators stay consistent.
        /// </summary>
        public static bool operator !=(LocationBookmark lhs, LocationBookmark rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Used by each derivation method as the first step of a clone. rhs must not be null, since
        /// its members are read directly.
        /// </summary>
        public void Copy(LocationBookmark rhs)
        {
            description = rhs.description;
            name = rhs.name;
            useCenter = rhs.useCenter;
            useScale = rhs.UseScale;
            ViewCenter = rhs.ViewCenter;
            ViewScale = rhs.ViewScale;
            Vx = rhs.Vx;
            Vy = rhs.Vy;
            Vz = rhs.Vz;
            ViewDepth = rhs.ViewDepth;
            UseDepth = rhs.UseDepth;
            ProjectionWKT = rhs.ProjectionWKT;
            ZExaggeration = rhs.ZExaggeration;
            UseZExaggeration = rhs.UseZExaggeration;
        }

        /// <summary>
        /// Casts to object so the null checks do not call this operator again. Name, Description
        /// and Image are never compared. ProjectionWKT is compared, case-insensitively, only when
        /// centres are compared.
        /// </summary>
        public static bool operator ==(LocationBookmark lhs, LocationBookmark rhs)
        {
            object lo = lhs;
            object ro = rhs;
            if (lo == null && ro == null)
                return true; ;

            if (lo == null || ro == null)
                return false;

            // The flags must agree first; after that, checking the lhs flag alone suffices for
            // each optional value.
            if (lhs.UseCenter != rhs.UseCenter)
                return false;

            if (lhs.UseScale != rhs.UseScale)
                return false;

            if (lhs.UseZExaggeration != rhs.UseZExaggeration)
                return false;

            if (lhs.UseDepth != rhs.UseDepth)
                return false;

            if (lhs.UseScale && Math.Abs(lhs.ViewScale - rhs.ViewScale) > 0.001)
                return false;

            if (lhs.UseZExaggeration && Math.Abs(lhs.ZExaggeration - rhs.ZExaggeration) > 0.001)
                return false;

            if (lhs.UseCenter)
            {
                if (lhs.ViewCenter.DistanceTo(rhs.ViewCenter) > 0.001
                    || String.Compare(lhs.ProjectionWKT, rhs.ProjectionWKT, true) != 0)
                    return false;
            }

            if (lhs.UseDepth && Math.Abs(lhs.ViewDepth - rhs.ViewDepth) > 0.001)
                return false;

            // Orientation is compared every time, regardless of UseOrientation, which is how
            // GetPredefined matches views by axes alone.
            if (lhs.Vx.DistanceTo(rhs.Vx) > 0.001)
                return false;

            if (lhs.Vy.DistanceTo(rhs.Vy) > 0.001)
                return false;

            if (lhs.Vz.DistanceTo(rhs.Vz) > 0.001)
                return false;

            return true;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Produces the locationbookmark element as XML text with no declaration, the form
        /// FromString accepts.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {

                WriteXML(xw);
                xw.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns null unless the trimmed text starts with the locationbookmark tag and its root
        /// element is named NodeName. Malformed XML makes LoadXml throw, and a null st throws on
        /// Trim. A null XmlResolver stops external resources from being resolved while loading.
        /// </summary>
        public static LocationBookmark FromString(string st)
        {
            if (!st.Trim().StartsWith("<locationbookmark"))
                return null;

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(st.Trim());
            if (xml.DocumentElement.Name != LocationBookmark.NodeName)
                return null;

            LocationBookmark lb = new LocationBookmark();
            lb.ReadXML(xml.DocumentElement);
            return lb;
        }

        public const string NodeName = "locationbookmark";
        /// <summary>
        /// Standard views, each carrying only axes, with UseCenter and UseScale off; Top looks down
        /// with Vz (0,0,-1).
        /// </summary>
        public static readonly LocationBookmark Top =
            new LocationBookmark()
            {
                Name = "Top",
                UseCenter = false,
                UseScale = false,
                Vx = new SPoint3D(1, 0, 0),
                Vy = new SPoint3D(0, 1, 0),
                Vz = new SPoint3D(0, 0, -1),
                Image = ImageResources.GetTopBookMark()
            };

        public static readonly LocationBookmark PosX =
            new LocationBookmark()
            {
                Name = "PosX",
                UseCenter = false,
                UseScale = false,
                Vx = new SPoint3D(0, -1, 0),
                Vy = new SPoint3D(0, 0, 1),
                Vz = new SPoint3D(1, 0, 0),
                Image = ImageResources.GetRightBookMark()
            };

        public static readonly LocationBookmark NegX =
            new LocationBookmark()
            {
                Name = "NegX",
                UseCenter = false,
                UseScale = false,
                Vx = new SPoint3D(0, 1, 0),
                Vy = new SPoint3D(0, 0, 1),
                Vz = new SPoint3D(-1, 0, 0),
                Image = ImageResources.GetLeftBookMark()
            };

        public static readonly LocationBookmark PosY =
            new LocationBookmark()
            {
                Name = "PosY",
                UseCenter = false,
                UseScale = false,
                Vx = new SPoint3D(1, 0, 0),
                Vy = new SPoint3D(0, 0, 1),
                Vz = new SPoint3D(0, 1, 0),
                Image = ImageResources.GetBackBookMark()
            };

        public static readonly LocationBookmark NegY =
            new LocationBookmark()
            {
                Name = "NegY",
                UseCenter = false,
                UseScale = false,
                Vx = new SPoint3D(-1, 0, 0),
                Vy = new SPoint3D(0, 0, 1),
                Vz = new SPoint3D(0, -1, 0),
                Image = ImageResources.GetFrontBookMark()
            };

        public static readonly LocationBookmark Bottom =
              new LocationBookmark()
              {
                  Name = "Bottom",
                  UseCenter = false,
                  UseScale = false,
                  Vx = new SPoint3D(-1, 0, 0),
                  Vy = new SPoint3D(0, 1, 0),
                  Vz = new SPoint3D(0, 0, 1),
                  Image = ImageResources.GetBottomBookMark()
              };

        /// <summary>
        /// Looks down along (-1,-1,-1); FromOrtho applied to Top produces this Vz and Vx.
        /// </summary>
        public static readonly LocationBookmark Ortho =
              new LocationBookmark()
              {
                  Name = "Ortho",
                  UseCenter = false,
                  UseScale = false,
                  Vx = new SPoint3D(-1, 1, 0).Normalize(),
                  Vy = new SPoint3D(-0.5, -0.5, 1).Normalize(),
                  Vz = new SPoint3D(-1, -1, -1).Normalize(),                  
                  Image = ImageResources.GetTopBookMark()
              };

        /// <summary>
        /// Searched in this order by GetPredefined, which returns the first match.
        /// </summary>
        public static readonly LocationBookmark[] Predefined =
            new LocationBookmark[]{
                    Top,
                    PosX,
                    NegX,
                    PosY,
                    NegY,
                    Bottom,
                    Ortho
            };

        /// <summary>
        /// Gets the matching predefined viewpoint
        /// Returns null if not in the predefined list
        /// </summary>        
        public LocationBookmark GetPredefined()
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            // Centre, depth and scale are switched off on the clone, so only the flags, z
            // exaggeration and axes take part. A view with UseZExaggeration on and ZExaggeration 2
            // therefore matches nothing, since every predefined view keeps 1.0.
            c.Copy(this);
            c.UseCenter = false;
            c.UseDepth = false;
            c.UseScale = false;
            foreach (LocationBookmark v in Predefined)
            {
                // Returns the shared static instance itself, not a copy, so changing the result
                // changes the entry in Predefined.
                if (v == c)
                    return v;
            }
            return null;
        }

        Image image;

        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>
        /// Derives a bookmark to point at the same point 
        /// as this camera but from the specified side
        /// </summary>
        public LocationBookmark FromBottom()
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);
            //now the matrix
            SPoint3D vx = this.Vx;
            SPoint3D vy = this.Vy;
            SPoint3D vz = this.Vz;

            //now rotate a bit
            c.Vx = vx;
            // Keeps Vx, looks along the old Vy and takes minus the old Vz as up. From Top this
            // gives Vy (0,0,1) and Vz (0,1,0), the axes of PosY.
            c.Vy = vz * -1;

            c.Vz = vy;



            return c;
        }

        /// <summary>
        /// Swaps axes so the new view looks along the old Vx. From Top it gives Vx (0,-1,0), Vy
        /// (0,0,1) and Vz (1,0,0), the axes of PosX.
        /// </summary>
        public LocationBookmark FromLeft()
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);
            //now the matrix
            SPoint3D vx = this.Vx;
            SPoint3D vy = this.Vy;
            SPoint3D vz = this.Vz;

            //now rotate a bit
            c.Vx = vy * -1;

            c.Vy = vz * -1;

            c.Vz = vx;


            return c;
        }

        /// <summary>
        /// The new view looks along minus the old Vx. From Top it gives Vx (0,1,0), Vy (0,0,1) and
        /// Vz (-1,0,0), the axes of NegX.
        /// </summary>
        public LocationBookmark FromRight()
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);
            //now the matrix
            SPoint3D vx = this.Vx;
            SPoint3D vy = this.Vy;
            SPoint3D vz = this.Vz;

            //now rotate a bit
            c.Vx = vy;

            c.Vy = vz * -1;

            c.Vz = vx * -1;


            return c;
        }

        /// <summary>
        /// The new view looks along minus the old Vy, with minus the old Vx as X. From Top it gives
        /// Vx (-1,0,0), Vy (0,0,1) and Vz (0,-1,0), the axes of NegY.
        /// </summary>
        public LocationBookmark FromTop()
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);
            //now the matrix
            SPoint3D vx = this.Vx;
            SPoint3D vy = this.Vy;
            SPoint3D vz = this.Vz;

            //now rotate a bit
            c.Vx = vx * -1;

            c.Vy = vz * -1;

            c.Vz = vy * -1;

            return c;
        }

        /// <summary>
        /// Half turn about the old Vy, negating Vx and Vz. From Top it gives Bottom's axes: Vx
        /// (-1,0,0), Vy (0,1,0) and Vz (0,0,1).
        /// </summary>
        public LocationBookmark FromBack()
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);
            //now the matrix
            SPoint3D vx = this.Vx;
            SPoint3D vy = this.Vy;
            SPoint3D vz = this.Vz;

            //now rotate a bit
            c.Vx = vx * -1;

            c.Vy = vy;

            c.Vz = vz * -1;

            return c;
        }

        /// <summary>
        /// Tilts the view to the diagonal of its own axes. From Top, Vz becomes (-1,-1,-1) and Vx
        /// becomes (-1,1,0), both normalised, the same as Ortho. Vy is then derived from the new Vx
        /// and Vz.
        /// </summary>
        public LocationBookmark FromOrtho()
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);
            //now the matrix
            SPoint3D vx = this.Vx;
            SPoint3D vy = this.Vy;
            SPoint3D vz = this.Vz;

            //now rotate a bit
            c.Vz = (vz - vx - vy).Normalize();
            c.Vx = (vy - vx).Normalize();

            c.Vy = c.Vx * c.Vz;


            return c;
        }

        public string ProjectionWKT
        {
            get { return projectionWKT; }
            set { projectionWKT = value; }
        }

        /// <summary>
        /// Fills this bookmark from a locationbookmark element and throws when the node has another
        /// name. Attribute and element names come from StringTable keys that must stay identical to
        /// those WriteXML uses. Absent attributes take the defaults given, such as 1000 for scale
        /// and depth and false for UseDepth.
        /// </summary>
        public void ReadXML(XmlNode xn)
        {
            if (xn.Name != NodeName)
                throw new Exception(StringTable.Get(-488117666));

            viewScale = XmlHelper.AttributeDouble(xn, StringTable.Get(-488142385), 1000);
            useCenter = XmlHelper.AttributeBool(xn, StringTable.Get(-488117695), true);
            useScale = XmlHelper.AttributeBool(xn, StringTable.Get(-488117583), true);
            useOrientation = XmlHelper.AttributeBool(xn, StringTable.Get(-488117598), true);
            zExaggeration = XmlHelper.AttributeDouble(xn, StringTable.Get(-488117619), 1.0);
            useZExaggeration = XmlHelper.AttributeBool(xn, StringTable.Get(-488117511), true);
            name = XmlHelper.Attribute(xn, StringTable.Get(-488139338), string.Empty);
            description = XmlHelper.Attribute(xn, StringTable.Get(-488114925), string.Empty);
            depth = XmlHelper.AttributeDouble(xn, StringTable.Get(-488137165), 1000);
            useDepth = XmlHelper.AttributeBool(xn, StringTable.Get(-488117534), false);

            // A missing axis or centre element leaves that vector as it was before the call, since
            // only present elements overwrite the fields.
            XmlNode vxNode = xn.SelectSingleNode(StringTable.Get(-488139636));
            if (vxNode != null)
            {
                vx.X = XmlHelper.AttributeDouble(vxNode, StringTable.Get(-488138170), 0);
                vx.Y = XmlHelper.AttributeDouble(vxNode, StringTable.Get(-488138050), 0);
                vx.Z = XmlHelper.AttributeDouble(vxNode, StringTable.Get(-488138058), 0);
            }

            XmlNode vyNode = xn.SelectSingleNode(StringTable.Get(-488139645));
            if (vyNode != null)
            {
                vy.X = XmlHelper.AttributeDouble(vyNode, StringTable.Get(-488138170), 0);
                vy.Y = XmlHelper.AttributeDouble(vyNode, StringTable.Get(-488138050), 0);
                vy.Z = XmlHelper.AttributeDouble(vyNode, StringTable.Get(-488138058), 0);
            }

            XmlNode vzNode = xn.SelectSingleNode(StringTable.Get(-488139526));
            if (vzNode != null)
            {
                vz.X = XmlHelper.AttributeDouble(vzNode, StringTable.Get(-488138170), 0);
                vz.Y = XmlHelper.AttributeDouble(vzNode, StringTable.Get(-488138050), 0);
                vz.Z = XmlHelper.AttributeDouble(vzNode, StringTable.Get(-488138058), 0);
            }

            XmlNode centerNode = xn.SelectSingleNode(StringTable.Get(-488113324));
            if (centerNode != null)
            {
                center.X = XmlHelper.AttributeDouble(centerNode, StringTable.Get(-488138170), 0);
                center.Y = XmlHelper.AttributeDouble(centerNode, StringTable.Get(-488138050), 0);
                center.Z = XmlHelper.AttributeDouble(centerNode, StringTable.Get(-488138058), 0);
            }

            // WriteXML stores the projection as CDATA, and InnerText returns its text. Without the
            // element, the projection is reset to empty.
            XmlNode projectionNode = xn.SelectSingleNode(StringTable.Get(-488117549));
            if (projectionNode != null)
            {
                projectionWKT = projectionNode.InnerText;
                return;
            }
            projectionWKT = string.Empty;
        }

        /// <summary>
        /// Writes one locationbookmark element holding all flags and numbers as attributes, with
        /// booleans in bool.ToString form. Child elements hold the three axes, the centre and the
        /// projection text, under the same names ReadXML reads back.
        /// </summary>
        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement(NodeName);
            xw.WriteAttributeString(StringTable.Get(-488139338), name);
            xw.WriteAttributeString(StringTable.Get(-488114925), description);
            xw.WriteAttributeString(StringTable.Get(-488142385), NumberFormatter.ToString(viewScale));
            xw.WriteAttributeString(StringTable.Get(-488117583), useScale.ToString());
            xw.WriteAttributeString(StringTable.Get(-488117695), useCenter.ToString());
            xw.WriteAttributeString(StringTable.Get(-488117619), NumberFormatter.ToString(zExaggeration));
            xw.WriteAttributeString(StringTable.Get(-488117511), useZExaggeration.ToString());
            xw.WriteAttributeString(StringTable.Get(-488137165), NumberFormatter.ToString(depth));
            xw.WriteAttributeString(StringTable.Get(-488117534), useDepth.ToString());
            xw.WriteAttributeString(StringTable.Get(-488117598), useOrientation.ToString());

            xw.WriteStartElement(StringTable.Get(-488139636));
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138170), vx.X);
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138050), vx.Y);
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138058), vx.Z);
            xw.WriteEndElement();

            xw.WriteStartElement(StringTable.Get(-488139645));
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138170), vy.X);
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138050), vy.Y);
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138058), vy.Z);
            xw.WriteEndElement();

            xw.WriteStartElement(StringTable.Get(-488139526));
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138170), vz.X);
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138050), vz.Y);
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138058), vz.Z);
            xw.WriteEndElement();

            xw.WriteStartElement(StringTable.Get(-488113324));
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138170), center.X);
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138050), center.Y);
            XmlHelper.WriteAttribute(xw, StringTable.Get(-488138058), center.Z);
            xw.WriteEndElement();

            xw.WriteStartElement(StringTable.Get(-488117549));
            xw.WriteCData(projectionWKT);
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

        /// <summary>
        /// Moves a copy's centre by shift and turns UseCenter on, so the moved centre counts in
        /// comparisons; this bookmark is unchanged.
        /// </summary>
        public LocationBookmark Shift(SPoint3D shift)
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);

            c.ViewCenter += shift;
            c.UseCenter = true;

            return c;
        }

        /// <summary>
        /// Points a copy's X axis along line. Vy is the normalised product of the Z axis with it,
        /// and Vz is the product of the two. The centre is switched off.
        /// </summary>
        public LocationBookmark FromLine(SPoint3D line)
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);

            c.Vx = line.Normalize();
            c.Vy = (SPoint3D.ZAxis * c.Vx).Normalize();
            c.Vz = (c.Vy * c.Vx);

            c.UseCenter = false;
            return c;
        }

        /// <summary>
        /// Fits a plane through three points and looks at it along its normal from the fitted
        /// centre, or returns null when FitPlane reports -1. UseCenter keeps the value copied from
        /// this bookmark.
        /// </summary>
        public LocationBookmark FromPlaneAndLine(SPoint3D p1, SPoint3D p2, SPoint3D p3, SPoint3D line, bool vertical)
        {
            //new clone
            LocationBookmark c = new LocationBookmark();
            c.Copy(this);

            SPoint3D normal = new SPoint3D();
            SPoint3D center = new SPoint3D();


            double err;

            // For a vertical plane p3 is ignored. A third point is placed above the midpoint of p1
            // and p2, at a height equal to their distance: p1 (0,0,0) and p2 (10,0,0) add
            // (5,0,10).
            if (vertical)
                err = new MultiPointZ(new SPoint3D[] { p1, p2, (p1 + p2) / 2 + new SPoint3D(0, 0, p1.DistanceTo(p2)) }).FitPlane(ref normal, ref center);
            else
                err = new MultiPointZ(new SPoint3D[] { p1, p2, p3 }).FitPlane(ref normal, ref center);


            if (err == -1)
                return null;

            // Flips the normal so its Z is never positive, giving the same downward sense as Top's
            // Vz (0,0,-1).
            if (normal.Z > 0)   // just the plane z
                normal *= -1;


            c.Vz = normal;
            c.ViewCenter = center;

            // With a line, Vy comes from the line and the normal; otherwise Vx is taken from the
            // normal and the Z axis.
            if (!line.IsNull)
            {

                c.Vy = (line * normal).Normalize();
                c.Vx = (normal * c.Vy);
            }
            else
            {
                c.Vx = (normal * SPoint3D.ZAxis).Normalize();
                c.Vy = (normal * c.Vx);
            }

            return c;
        }
    }

    /// <summary>
    /// Simple logger to debug SpatialVU
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// The starting level is read from the application settings the first time Log is used.
        /// </summary>
        static Log()
        {
            log = (LevelType)Properties.Settings.Default.LogLevel;
        }

        /// <summary>
        /// Ordered from least to most severe, because Write compares levels numerically.
        /// </summary>
        public enum LevelType { Info, Warning, Error, Fatal };

        static LevelType log;

        public static LevelType CurrentLevel
        {
            get
            {
                return log;
            }

            set
            {
                log = value;
            }
        }

        /// <summary>
        /// The log file psvulog.txt, in the user's application data folder.
        /// </summary>
        static string GetPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\psvulog.txt";
        }

        /// <summary>
        /// Opens the file for appending, creating it when absent; the caller disposes the writer.
        /// </summary>
        static StreamWriter GetWriter()
        {
            return File.AppendText(GetPath());
        }

        /// <summary>
        /// Writes a line to the log (if the level is not below the CurrentLevel)
        /// </summary>
        public static void Write(string text, LevelType level = LevelType.Error)
        {
            // Messages below CurrentLevel are dropped: with CurrentLevel at Error, a Warning is
            // ignored while Error and Fatal are written.
            if (level < log)
                return;
            // Each call opens and closes the file, and any exception is swallowed, so logging
            // never throws to the caller.
            try
            {
                using (var m = GetWriter())
                {
                    // The line format is timestamp, level tag, colon and text, as in "yyyy-MM-dd
                    // HH:mm:ss [E] : text".
                    m.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    if (level == LevelType.Info)
                        m.Write(" [I] ");
                    else if (level == LevelType.Warning)
                        m.Write(" [W] ");
                    else if (level == LevelType.Error)
                        m.Write(" [E] ");
                    else if (level == LevelType.Fatal)
                        m.Write(" [F] ");

                    m.Write(": ");
                    m.WriteLine(text);
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Holds the display states of the layers of a scene manager
    /// </summary>
    public class ManagerState
    {
        /// <summary>
        /// Keyed by layer key, so there is at most one state per layer and later entries replace
        /// earlier ones.
        /// </summary>
        Dictionary<string, LayerState> layerStates = new Dictionary<string, LayerState>();

        public Dictionary<string, LayerState> LayerStates
        {
            get { return layerStates; }
        }

        #region Serialization

        /// <summary>
        /// Replaces all stored states with the LayerState children of a manager element, and throws
        /// when the node has another name. A duplicate key keeps the last entry read.
        /// </summary>
        public void ReadXML(XmlNode node)
        {
            if (node.Name != "manager")
                throw new SpatialVUException("DaageState node expected");
            layerStates.Clear();

            foreach (XmlElement ln in node.SelectNodes("LayerState"))
            {
                LayerState ls = new LayerState();
                ls.ReadXML(ln);
                layerStates[ls.LayerKey] = ls;
            }
        }

        /// <summary>
        /// Writes a manager element with one child per stored state, in the dictionary's
        /// enumeration order.
        /// </summary>
        public void WriteXML(XmlWriter w, bool serializeData = true, Func<Layer, bool> layerFilter = null)
        {
            w.WriteStartElement("manager");

            foreach (LayerState ls in layerStates.Values)
            {
                ls.WriteXML(w);
            }

            w.WriteEndElement();
        }

        #endregion

        #region Project File Support

        /// <summary>
        /// Returns XML string
        /// </summary>
        public override string ToString()
        {
            // Uses default writer settings, so the text includes an XML declaration; FromString
            // loads it back.
            StringBuilder sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb))
            {
                this.WriteXML(w);
                w.Flush();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Generates a manager state from XML string
        /// </summary>
        public static ManagerState FromString(string st)
        {
            // Null, empty or whitespace text gives null. Other text must be XML with a manager
            // root, or LoadXml or ReadXML throws.
            if (string.IsNullOrWhiteSpace(st))
                return null;

            ManagerState d = new ManagerState();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(st);
            d.ReadXML(doc.DocumentElement);
            return d;
        }

        #endregion

        #region Scene Manipulation
        /// <summary>
        /// Applies stored states only to layers whose key has an entry; other layers are left as
        /// they are. The manager is notified once, after every layer has been updated.
        /// </summary>
        public void Apply(SceneManager manager)
        {
            foreach (Layer l in manager.AllLayers)
            {
                LayerState ls;
                if (layerStates.TryGetValue(l.Key, out ls))
                {
                    ls.Apply(l);
                }
            }
            manager.FireFilteredChanged();
            manager.RefreshScenes();
        }

        /// <summary>
        /// Rebuilds the states from the manager, from every layer or, with all false, only from
        /// visible layers. The themes, layers and publish flags are passed on to LayerState.From.
        /// </summary>
        public void FromManager(SceneManager manager, bool all = true, bool themes = true, bool layers = true, bool publish = true)
        {
            this.layerStates.Clear();
            if (all)
            {
                foreach (Layer l in manager.AllLayers)
                {
                    this.layerStates[l.Key] = LayerState.From(l, themes, layers, publish);
                }
            }
            else
            {
                foreach (Layer l in manager.AllLayers.Where(d => d.Visible))
                {
                    this.layerStates[l.Key] = LayerState.From(l, themes, layers,publish);
                }
            }
        }
        #endregion
    }
}

/*
 * Cuts a vertical section along the horizontal line from Start to End through each listed surface
 * and turns each cut into 2D points: x is the horizontal distance from Start and y is the
 * elevation. Each ProfileItem holds one surface and keeps its last cut in Contour. Calling
 * ProfileBounds recomputes every cut, which also refreshes what WriteXML saves. Start and End must
 * be set before ProfileBounds runs.
 */
using BrireLix.Spatial;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class ProfileJob : SurveyJob
    {
        /// <summary>
        /// Signature for NotifyProgress handlers, which receive a plain status text.
        /// </summary>
        public delegate void ProgressDelegate(string text);
        
       
        /// <summary>
        /// Pairs one layer's surface with the last section cut through it. Profile overwrites
        /// Contour on every call, and WriteXML saves whatever Contour holds at that moment.
        /// </summary>
        public class ProfileItem
        {
            
            private string layer;
            private TinZ surface;
            private Geometry contour;
            private bool selectedOnly;

            public ProfileItem() { }
            public string Layer
            {
                get { return layer; }
                set { layer = value; }
            }
            public TinZ Surface
            {
                get { return surface; }
                set { surface = value; }
            }
            public Geometry Contour
            {
                get { return contour; }
                set { contour = value; }
            }
            public bool SelectedOnly
            {
                get { return selectedOnly; }
                set { selectedOnly = value; }
            }
            /// <summary>
            /// Takes the horizontal unit direction from start to end and crosses it with ZAxis to
            /// get the normal of the vertical plane through the line. It then asks the surface for
            /// its contour on that plane at offset start·normal, so the plane passes through start.
            /// Surface must be set, and the cut replaces Contour. If the cut does not enumerate
            /// vertices, the result is an empty list.
            /// </summary>
            public IList<SPoint2D> Profile(SPoint3D start, SPoint3D end)
            {
                SPoint3D profileUnit = end - start;
                profileUnit.Z = 0;
                profileUnit.NormalizeInPlace();

                SPoint3D zAxis = SPoint3D.ZAxis;
                SPoint3D profilePlane = profileUnit.Cross(zAxis);

                contour = Surface.Contour(profilePlane, start.Dot(profilePlane), false);
                List<SPoint2D> points = new List<SPoint2D>();

                IVertexEnumerable ivts = contour as IVertexEnumerable;
                // This is the horizontal length of the line, because profileUnit has no Z part.
                // For example, start (0,0,10) and end (3,4,50) give unit (0.6,0.8,0) and length 5.
                double profileLength = (end - start).Dot(profileUnit);
                if (ivts != null)
                {
                    foreach (SPoint3D p in ivts.Vertices)
                    {
                        double x = (p - start).Dot(profileUnit);
                        // The plane runs past both ends, so a vertex is kept only when its
                        // distance along the line lies in [0, length]. In the example, vertex
                        // (1.5,2,20) becomes (2.5, 20), while (-3,-4,0) gives x = -5 and is
                        // dropped.
                        if (x >= 0 && x <= profileLength)
                        {
                            points.Add(new SPoint2D(x, p.Dot(zAxis)));

                        }
                    }
                }
                return points;

            }


        }
        private BindingList<ProfileItem> contours = new BindingList<ProfileItem>();

        /// <summary>
        /// One item per surface to cut. Bounds, ProfileBounds and WriteXML all walk this list in
        /// order.
        /// </summary>
        public BindingList<ProfileItem> Profiles
        {
            get { return contours; }

        }
        private bool cancelled;
        public bool Cancelled {
            get { return cancelled; }
            set { cancelled = value;}
        }
        public event ProgressDelegate NotifyProgress;

        private void SendProgressString(string text)
        {
            // Does nothing when no handler is attached.
            NotifyProgress?.Invoke(text);
        }
        private SPoint3D start;
        public SPoint3D Start {
            get { return start; }
            set { start = value; }
        }
        private SPoint3D end;
        public SPoint3D End
        {
            get { return end; }
            set { end = value; }
        }
        /// <summary>
        /// Starts from the null box and grows it by each surface's own bounds. Items whose surface
        /// is missing or IsNull are skipped.
        /// </summary>
        public BoundingBox Bounds()
        {
            BoundingBox bounds = BoundingBox.Null;
            foreach (ProfileItem item in contours)
            {
                if (item.Surface != null && !item.Surface.IsNull)
                {
                    bounds.UnionWithBox(item.Surface.Bounds());
                }
            }
            return bounds;
        }
        public BoundingBox2D ProfileBounds()
        {
            BoundingBox2D bounds = BoundingBox2D.Null;
            bounds.Empty = true;
            foreach (ProfileItem item in contours)
            {
                // Calls Profile for every item, which recomputes each item's Contour and replaces
                // it.
                foreach(var p in item.Profile(Start, End) )
                {
                    bounds.UnionWithSPoint2D(p);
                }
            }
            return bounds;
        }
        /// <summary>
        /// Writes a Profile element holding the base job data, then Start and End as x/y/z
        /// attributes, then one ContourProfile per item. Contour and Surface are written as their
        /// ToString text, and only when set, so a Contour child appears only after Profile has run.
        /// </summary>
        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("Profile");

            base.WriteXML(xw);

            xw.WriteStartElement("Start");
            xw.WriteAttributeString("x", Start.X.ToString());
            xw.WriteAttributeString("y", Start.Y.ToString());
            xw.WriteAttributeString("z", Start.Z.ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("End");
            xw.WriteAttributeString("x", End.X.ToString());
            xw.WriteAttributeString("y", End.Y.ToString());
            xw.WriteAttributeString("z", End.Z.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("Contours");

            foreach (ProfileItem pc in contours)
            {
                xw.WriteStartElement("ContourProfile");
                xw.WriteAttributeString("Layer", pc.Layer);
                xw.WriteAttributeString("SelectedOnly", pc.SelectedOnly.ToString());
                if (pc.Contour != null)
                {
                    xw.WriteStartElement("Profile");
                    xw.WriteString(pc.Contour.ToString());
                    xw.WriteEndElement();
                }
                if (pc.Surface!=null)
                {
                    xw.WriteStartElement("Surface");
                    xw.WriteString(pc.Surface.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }
    }
}

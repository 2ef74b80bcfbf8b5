using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using BrireLix.Spatial;
using System.Xml;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// Represents a list of profiles
    /// </summary>
    public class ProfileJob : SurveyJob
    {
        /// <summary>
        /// Delegate for notify progress event.
        /// </summary>
        /// <param name="text"></param>
        public delegate void ProgressDelegate(string text);

        public ProfileJob() : base() { }
        /// <summary>
        /// Profiles contained in this job
        /// </summary>
        public BindingList<ProfileItem> Profiles { get { return _profiles; } }
        /// <summary>
        /// List of profiles hidden away from clients
        /// </summary>
        BindingList<ProfileItem> _profiles = new BindingList<ProfileItem>();
        /// <summary>
        /// True if this job has been cancelled
        /// </summary>
        public bool Cancelled { get { return _cancel; } set { _cancel = value; } }
        /// <summary>
        /// Hidden cancel state variable
        /// </summary>
        bool _cancel = false;
        /// <summary>
        /// Start point of these profiles
        /// </summary>
        public SPoint3D Start { get { return _start; } set { _start = value; } }
        private SPoint3D _start;
        /// <summary>
        /// End point of these profiles
        /// </summary>
        public SPoint3D End { get { return _end; } set { _end = value; } }
        private SPoint3D _end;
        /// <summary>
        /// Return bounds of all surfaces in this job
        /// </summary>
        /// <returns></returns>
        public BoundingBox Bounds()
        {
            // Surfaces that are null or report IsNull add nothing, so a job with no usable surface
            // returns BoundingBox.Null unchanged.
            BoundingBox bb = BoundingBox.Null;
            foreach (ProfileItem p in _profiles)
            {
                if (p.Surface != null && !p.Surface.IsNull) { bb.UnionWithBox(p.Surface.Bounds()); }
            }
            return bb;
        }
        /// <summary>
        /// Returns bounds of all sections
        /// </summary>
        /// <returns></returns>
        public BoundingBox2D ProfileBounds()
        {
            BoundingBox2D bb = BoundingBox2D.Null;
            // Marked empty so the first section point sets the box rather than being merged with a
            // default extent.
            bb.Empty = true;
            foreach (ProfileItem p in _profiles)
            {
                // Profile recomputes the cut on every call and overwrites each item's Contour as a
                // side effect.
                foreach (SPoint2D pt in p.Profile(Start, End))
                {
                    bb.UnionWithSPoint2D(pt);
                }
            }
            return bb;
        }

        /// <summary>
        /// Notification of progress event
        /// </summary>
        public event ProgressDelegate NotifyProgress;
        /// <summary>
        /// Hide away notify progress implementation, as in EventHandling.
        /// </summary>
        /// <param name="text"></param>
        private void RaiseNotifyProgress(string text)
        {
            // The handler is copied to a local so a subscriber removed on another thread between
            // the test and the call cannot leave a null delegate.
            ProgressDelegate handler = NotifyProgress;
            if (handler != null) { handler(text); }
        }

        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(SurveyJob.XmlNodeName);
            base.WriteXML(xw);

            xw.WriteStartElement(StartPeg.XmlNodeName);
            xw.WriteAttributeString(StartPeg.AttrX, Start.X.ToString());
            xw.WriteAttributeString(StartPeg.AttrY, Start.Y.ToString());
            xw.WriteAttributeString(StartPeg.AttrZ, Start.Z.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement(EndPeg.XmlNodeName);
            xw.WriteAttributeString(EndPeg.AttrX, End.X.ToString());
            xw.WriteAttributeString(EndPeg.AttrY, End.Y.ToString());
            xw.WriteAttributeString(EndPeg.AttrZ, End.Z.ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("Profiles");
            foreach (ProfileItem p in _profiles)
            {
                xw.WriteStartElement("Profile");
                xw.WriteAttributeString("Layer", p.Layer);
                xw.WriteAttributeString("SelectedOnly", p.SelectedOnly.ToString());
                // Contour is only present after Profile has run, so it is written only when set.
                if (p.Contour != null)
                {
                    xw.WriteStartElement(SurveyJob.XmlNodeName);
                    xw.WriteString(p.Contour.ToString());
                    xw.WriteEndElement();
                }
                // Items without a surface are written with only their Layer and SelectedOnly
                // attributes.
                if (p.Surface != null)
                {
                    xw.WriteStartElement(TinZ.XmlNodeName);
                    xw.WriteString(p.Surface.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
            xw.WriteEndElement();
        }
        public class ProfileItem 
        {
            /// <summary>
            /// Hidden to control access to property Layer
            /// </summary>
            string _layerName;
            /// <summary>
            /// Hidden to control access to property Surface
            /// </summary>
            TinZ _surface;
            /// <summary>
            /// Hidden to control access to property Contour
            /// </summary>
            Geometry _solid;
            /// <summary>
            /// Hidden to control access to property SelectedOnly
            /// </summary>
            bool _selectedOnly;
            /// <summary>
            /// Construct new profile item
            /// </summary>
            public ProfileItem() { }
            public string Layer { get { return _layerName; } set { _layerName = value; } }
            public TinZ Surface { get { return _surface; } set { _surface = value; } }
            public Geometry Contour { get { return _solid; } set { _solid = value; } }
            public bool SelectedOnly { get { return _selectedOnly; } set { _selectedOnly = value; } }
            /// <summary>
            /// Cut the surface with the vertical plane through start and end, and return
            /// the section points between them as (distance along line, height)
            /// </summary>
            /// <param name="start"></param>
            /// <param name="end"></param>
            /// <returns></returns>
            public IList<SPoint2D> Profile(SPoint3D start, SPoint3D end)
            {
                List<SPoint2D> ret;
                //  unit vector along profile
                SPoint3D uv = end - start;
                // Z is dropped before normalising so distances along the profile are horizontal;
                // if start and end share X and Y the vector has zero length.
                uv.Z = 0;
                uv.NormalizeInPlace();
                //  Normal of the vertical cutting plane
                SPoint3D sz = SPoint3D.ZAxis;
                // The cross product of the horizontal direction with the Z axis is a horizontal
                // normal, so the cutting plane is vertical and contains the start-to-end line.
                SPoint3D cs = uv.Cross(sz);
                // The plane offset is start·normal, so the plane passes through the start point;
                // Surface must be non-null here.
                _solid = Surface.Contour(cs, start.Dot(cs), false);
                ret = new List<SPoint2D>();
                IVertexEnumerable ie = _solid as IVertexEnumerable;
                // Horizontal length of the line, e.g. start (0,0,5) and end (3,4,9) gives 5.
                double len = (end - start).Dot(uv);
                // A contour result that exposes no vertices yields an empty section.
                if (ie == null) { return ret; }
                foreach (SPoint3D v in ie.Vertices)
                {
                    double d = (v - start).Dot(uv);
                    // Only points between start and end are kept; the cut extends across the whole
                    // surface, so points before start (d < 0) or beyond end are dropped.
                    if (d >= 0 && d <= len)
                    {
                        // Height is the dot product with the Z axis, i.e. the vertex's Z value.
                        ret.Add(new SPoint2D(d, v.Dot(sz)));
                    }
                }
                return ret;
            }
        }
    }
}

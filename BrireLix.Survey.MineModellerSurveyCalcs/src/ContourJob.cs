/*
 * Builds contour lines or filled contour bands from a set of triangulated surfaces, and reports
 * their areas and volumes. Calculate first merges the surfaces in Surfaces into one combined TinZ.
 * It then cuts that surface at levels StartLevel + i × Interval along Direction, and wraps each
 * non-empty result in a ContourItem held in Contours. TotalVolume, ProfileBounds and the list
 * strings read Contours, so they reflect the last Calculate call. Callers and the loops share the
 * Cancelled flag, and NotifyProgress reports each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class ContourJob
        : SurveyJob
    {
        /// <summary>
        /// Progress callback; it receives one status line per merge or level step.
        /// </summary>
        public delegate void ProgressDelegate(string text);

        public ContourJob()
        {
        }

        /// <summary>
        /// Input surfaces; Calculate merges them in list order, and WriteXML writes each one as
        /// text.
        /// </summary>
        List<TinZ> _surfaces = new List<TinZ>();
        public List<TinZ> Surfaces
        {
            get { return _surfaces; }
            set { _surfaces = value; }
        }

        /// <summary>
        /// Results of the last Calculate; the list is cleared when Calculate starts, so a cancelled
        /// run leaves only the items built before cancellation.
        /// </summary>
        List<ContourItem> _contours = new List<ContourItem>();
        public List<ContourItem> Contours
        {
            get { return _contours; }
        }

        /// <summary>
        /// True gives bands between consecutive levels; false gives a single contour line at each
        /// level.
        /// </summary>
        bool _filled = false;
        public bool Filled
        {
            get { return _filled; }
            set { _filled = value; }
        }

        double _interval = 10.0;
        public double Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }

        SPoint3D _direction;
        public SPoint3D Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        double _start_level = 0.0;
        public double StartLevel
        {
            get { return _start_level; }
            set { _start_level = value; }
        }

        /// <summary>
        /// Number of levels: filled mode yields at most GenerationCount - 1 bands, and line mode at
        /// most GenerationCount lines.
        /// </summary>
        int _count = 0;
        public int GenerationCount
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// A tension of exactly 1 skips smoothing entirely.
        /// </summary>
        double _tension = 1.0;
        public double Tension
        {
            get { return _tension; }
            set { _tension = value; }
        }

        public double EndLevel
        {
            get 
            {
                // Level of the last contour line. Example: start 100, interval 5 and count 4 give
                // 100 + 5 × 3 = 115.
                return _start_level + _interval * (_count - 1);
            }
        }

        public double TotalVolume
        {
            get 
            {
                // Sum of Area × Width over all items; an empty Contours gives 0.
                return _contours.Select(ci => ci.Volume).Sum();
            }
        }
        
        /// <summary>
        /// Checked once per surface merge and once per level, after the progress message is raised,
        /// so setting it from a progress handler stops at that same step.
        /// </summary>
        bool _cancelled = false;
        public bool Cancelled
        {
            get { return _cancelled; }
            set { _cancelled = value; }
        }

        public event ProgressDelegate NotifyProgress;
        void OnNotifyProgress(string text)
        {
            // With no subscribers, progress is simply not reported.
            if (NotifyProgress != null)
            {
                NotifyProgress(text);
            }
        }        

        public BoundingBox Bounds()
        {
            // Starts from the null box and unions in each surface's bounds; with no surfaces the
            // null box is returned.
            BoundingBox bb = BoundingBox.Null;

            foreach (TinZ tinz in _surfaces)
            {
                bb.UnionWithBox(tinz.Bounds());
            }

            return bb;
        }

        public BoundingBox2D ProfileBounds()
        {
            BoundingBox2D bb = BoundingBox2D.Null;

            // Profile points from every contour are folded in; if no item yields points, the box
            // stays empty.
            bb.Empty = true;
            foreach (ContourItem ci in _contours)
            {
                foreach (SPoint2D sp in ci.Profile(_direction))
                {
                    bb.UnionWithSPoint2D(sp);
                }
            }

            return bb;
        }


        public void Calculate()
        {

            // Clears earlier results so repeated calls don't accumulate items.
            _contours.Clear();

            TinZ combined = new TinZ();
            int surface_count = 0;
            foreach (TinZ surface in _surfaces)
            {
                surface_count++;
                OnNotifyProgress("Combining surface # " + surface_count.ToString() + "...");
                // Breaking here leaves this surface and later ones out of the merge. Cancelled
                // stays set, so the level loop below also breaks on its first pass and no contours
                // are produced.
                if (Cancelled)
                {
                    break;
                }
                combined.MergWith(surface);
            }

            if (_filled)
            {
                // One band per pair of adjacent levels. Example: start 0, interval 10 and count 5
                // give bands 0–10, 10–20, 20–30 and 30–40.
                for (int level_index = 0; level_index < GenerationCount - 1; level_index++)
                {
                    OnNotifyProgress("Calculating contour # " + level_index.ToString() + "...");
                    if (Cancelled)
                    {
                        break;
                    }

                    double this_level = _start_level + level_index * _interval;
                    double next_level = this_level + _interval;

                    Geometry slice = combined.Slice(_direction, this_level, next_level, true);

                    // Levels that miss the surface give null or empty geometry and are skipped, so
                    // there can be fewer items than levels.
                    if (slice != null && !slice.IsNull)
                    {
                        if (_tension != 1)
                        {
                            // Smoothing happens in place, so the stored item holds the smoothed
                            // geometry.
                            slice.SmoothInPlace(_tension, 10);
                        }
                        // Width is set to the interval, so Volume is the band area times the
                        // interval.
                        ContourItem ci = new ContourItem()
                                        {
                                            Contour = slice,
                                            Level = this_level,
                                            Width = this.Interval
                                        };
                        _contours.Add(ci);
                    }
                }
            }
            else
            {
                // One line per level. Example: start 0, interval 10 and count 5 give lines at 0,
                // 10, 20, 30 and 40, the last matching EndLevel.
                for (int level_index = 0; level_index < GenerationCount; level_index++)
                {
                    OnNotifyProgress("Calculating contour # " + level_index.ToString() + "...");
                    if (Cancelled)
                    {
                        break;
                    }

                    double this_level = _start_level + level_index * _interval;
                    Geometry contour_line = combined.Contour(_direction, this_level, false);

                    if (contour_line != null && !contour_line.IsNull)
                    {
                        if (_tension != 1)
                        {
                            contour_line.SmoothInPlace(_tension, 10);
                        }
                        ContourItem ci = new ContourItem()
                                        {
                                            Contour = contour_line,
                                            Level = this_level,
                                            Width = this.Interval
                                        };
                        _contours.Add(ci);
                    }
                }
            }


        }

        /// <summary>
        /// Places a label of the given width and height beside a polyline at distance dist along
        /// it. Returns a position offset to one side of the line, and a transform that turns
        /// drawing to follow the line as seen through tx.
        /// </summary>
        public void LabelPosition(
                                    double width,
                                    double height,
                                    LineStringZ ls,
                                    double dist,
                                    AffineTransform tx,
                                    out SPoint3D pos,
                                    out AffineTransform drawTx
                                 )
        {
            // Pulls dist back so the label's full width fits before the line ends. Example: length
            // 40, width 10 and dist 35 give 30.
            dist = Math.Min(dist, ls.Length() - width);

            int index, end_index;
            int start_index;

            // The start index rounds down and the end index rounds up, so the vertex span covers
            // the whole label; the end index is capped at the last vertex.
            start_index = (int)Math.Truncate(ls.IndexAtDistanceAlong(dist));
            end_index = Math.Min((int)Math.Ceiling(ls.IndexAtDistanceAlong(dist + width)), ls.VertexCount - 1);

            SPoint3D tx_end_point = tx.Apply(ls[end_index]);
            SPoint3D tx_start_point = tx.Apply(ls[start_index]);

            SPoint3D euc_dist = tx_end_point - tx_start_point;
            // Angle of the chord between the span ends, measured in transformed X and Y.
            double angle = Math.Atan2(euc_dist.Y, euc_dist.X);

            pos = ls[start_index];

            // Turning the chord 90 degrees in the XY plane gives a normal pointing to its left,
            // normalized to unit length.
            SPoint3D zeroed = new SPoint3D(-euc_dist.Y, euc_dist.X, 0);
            SPoint3D normal = zeroed.Normalize();

            // Starting at 0 means vertices on the far side of the chord never pull the label back
            // onto the line.
            double largest_dist = 0;

            for (index = start_index; index <= end_index; index++)
            {
                zeroed = tx.Apply(ls[index]) - tx_start_point;
                // Each vertex's offset along the normal shows how far the line bulges toward the
                // label side.
                double tx_dist = zeroed.Dot(normal);
                if (tx_dist > largest_dist)
                {
                    largest_dist = tx_dist;
                }
            }

            // Moves the label past the furthest bulge plus twice its height. Example: a bulge of 3
            // and a height of 2 give an offset of 7 along the normal.
            pos = pos + normal * (largest_dist + height * 2);

            // Combines a rotation by the negative chord angle about axis index 2 with the inverse
            // of tx.
            drawTx = AffineTransform.RotateAboutAxis(2, -angle) * tx.Inverse();

        }


        public override void WriteXML(XmlWriter xw)
        {
            // Job attributes come before base.WriteXML because an XmlWriter cannot add attributes
            // to an element once content has followed.
            xw.WriteStartElement(u.cb(1726239435));
            xw.WriteAttributeString(u.cb(1726239265), _interval.ToString());
            xw.WriteAttributeString(u.cb(1726239282), _start_level.ToString());
            xw.WriteAttributeString(u.cb(1726239310), _count.ToString());
            xw.WriteAttributeString(u.cb(1726239322), _filled.ToString());
            xw.WriteAttributeString(u.cb(1726239317), _tension.ToString());

            base.WriteXML(xw);

            // Write direction
            xw.WriteStartElement(u.cb(1726239335));
            xw.WriteAttributeString(u.cb(1726239351), _direction.X.ToString());
            xw.WriteAttributeString(u.cb(1726239375), _direction.Y.ToString());
            xw.WriteAttributeString(u.cb(1726239367), _direction.Z.ToString());
            xw.WriteEndElement();

            // Write contours
            xw.WriteStartElement(u.cb(1726239418));
            // Each item stores its level, ID and width as attributes and its geometry as text; a
            // null contour leaves the element empty.
            foreach (ContourItem ci in _contours)
            {
                xw.WriteStartElement(u.cb(1726239435));
                xw.WriteAttributeString(u.cb(1726238982), ci.Level.ToString());
                xw.WriteAttributeString(u.cb(1726238991), ci.ID.ToString());
                xw.WriteAttributeString(u.cb(1726239429), ci.Width.ToString());

                if (ci.Contour != null)
                {
                    xw.WriteString(ci.Contour.ToString());
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            // write surfaces
            xw.WriteStartElement(u.cb(1726239391));
            foreach (TinZ surface in _surfaces)
            {
                xw.WriteStartElement(u.cb(1726239400));
                // A null surface still writes an empty element, keeping one element per list
                // entry.
                if (surface != null)
                {
                    xw.WriteString(surface.ToString());
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            // Closes the job element opened at the start.
            xw.WriteEndElement();
        }
             
        /// <summary>
        /// Joins the ToString of each item, writing a separator before every item after the first
        /// and a space after each item, so a non-empty result ends in a space.
        /// </summary>
        string FromList(IEnumerable items)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object obj in items)
            {
                if (sb.Length > 0)
                {
                    sb.Append((u.cb(1726239441)));
                }
                sb.Append(obj.ToString());
                sb.Append(' ');
            }

            return sb.ToString();
        }

        public string IDList
        { 
           // Items appear in Contours order, the same order used by the level, area and volume
           // lists.
           get { return FromList(_contours.Select(ci => ci.ID)); }
        } 
 
        public string LevelList
        { 
            get { return FromList(_contours.Select(ci => ci.Level.ToString())); } 
        }

        public string AreaList
        { 
            get { return FromList(this.Contours.Select(ci => ci.Area.ToString()));  }
        }

        public string VolumeList
        {
            get { return FromList(this.Contours.Select(ci => ci.Volume.ToString())); }
        }

        public class ContourItem
        {
            public ContourItem()
            {
            }

            /// <summary>
            /// Holds any object for callers; nothing here reads it.
            /// </summary>
            object _external_geometry = null;
            public object ExternalGeometry
            {
                get { return _external_geometry; }
                set { _external_geometry = value; }
            }

            long _id = 0;
            public long ID
            {
                get { return _id; }
                set { _id = value; }
            }
                                    
            Geometry _contour = null;
            public Geometry Contour
            {
                get { return _contour; }
                set { _contour = value; }
            }
                    
            double _level = 0.0;
            public double Level
            {
                get { return _level; }
                set { _level = value; }
            }

            public double Area
            {
                get 
                {
                    // With no geometry set, the area is 0.
                    if (_contour != null)
                    {
                        return _contour.Area();
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
                    
            double _width = 0.0;
            public double Width
            {
                get { return _width; }
                set { _width = value; }
            }

            public double Volume
            {
                get 
                {
                    // Example: an area of 250 and a width of 10 give 2500.
                    return this.Area * this.Width;
                }
            }
            
            /// <summary>
            /// Builds two axes from direction and projects each vertex onto them with dot products,
            /// giving 2D points for profile views.
            /// </summary>
            public IList<SPoint2D> Profile(SPoint3D direction)
            {
                // The first axis comes from direction and the Z axis. If its length is under
                // 0.001, the Y axis and then the X axis are tried, and if all three fail an empty
                // list is returned.
                SPoint3D X = direction * SPoint3D.ZAxis;
                if (X.Length() < .001)
                {
                    X = direction * SPoint3D.YAxis;
                    if (X.Length() < .001)
                    {
                        X = direction * SPoint3D.XAxis;
                        if (X.Length() < .001)
                        {
                            return new List<SPoint2D>();
                        }
                    }
                }
                // Normalizing makes dot products with this axis real distances.
                X /= X.Length();
                SPoint3D Y = X * direction;

                List<SPoint2D> profile = new List<SPoint2D>();
                // Only geometry that can list its vertices yields points; any other or a null
                // contour gives an empty profile.
                IVertexEnumerable ve = _contour as IVertexEnumerable;
                if (ve == null)
                {
                    return profile;
                }

                foreach (SPoint3D vertex in ve.Vertices)
                {
                    profile.Add(new SPoint2D(vertex.Dot(X), vertex.Dot(Y)));
                }

                return profile;
            }
        } 
    }
}

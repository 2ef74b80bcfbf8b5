/*
 * Borehole stores a collar point, an ordered list of angle surveys and an SRID. It reads and
 * writes that data through the SQL Server CLR binary interface, with the collar first, then a
 * survey count, then each survey, and the SRID handled after the body. It also parses and prints a
 * "(collar, survey, survey…)" text form. It builds geometry by chaining one 3D arc per pair of
 * consecutive surveys, each arc starting where the previous one ended. BoundedGeometry caches
 * bounds and the centroid behind dirty flags, so the values are recomputed lazily until code sets
 * them directly.
 */
using System;
using System.Data.SqlTypes;
using System.ComponentModel;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Summary description for Borehole.
	/// </summary>
	[Serializable]
	[SpatialType(IsMining=true)]
	public sealed class Borehole : IBinarySerialize, INullable
    {
		/// <summary>
		/// Start point of the hole; every arc chain in ToMultiCurve begins here.
		/// </summary>
		private SPoint3D		_Collar = new SPoint3D();
		private int				_SRID = 0;
		
		/// <summary>
		/// Order matters: Length reads the last entry's Depth and ToMultiCurve takes depth
		/// differences between neighbours.
		/// </summary>
		internal AngleSurveyList surveys = new AngleSurveyList();

		public Borehole()
		{
		}

		/// <summary>
		/// With no surveys passed, the result reports IsNull as true.
		/// </summary>
		public Borehole(SPoint3D collar, params AngleSurvey[] svy)
		{
			_Collar		 = collar;
            surveys.AddRange(svy);
		}

		public SPoint3D Collar
		{
			get { return _Collar; }
			set { _Collar = value; }
		}

		[CategoryAttribute("Open GIS"),
		DescriptionAttribute("Spatial Reference System ID")]
		public int SRID
		{
			get { return _SRID; }
			set { _SRID = value; }
        }

        object _Tag = null;

        [
            CategoryAttribute("Misc"),
            DescriptionAttribute("Data associated with this borehole"),
            BrowsableAttribute(false)]
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        public Borehole Clone()
        {
            // Builds a new list from surveys.ToArray(); SRID and Tag are not carried over to the
            // clone.
            return new Borehole(_Collar, surveys.ToArray());
        }

		// IBinarySerialize
		public void Read(System.IO.BinaryReader rr)
		{
			// The SRID is read after the body, mirroring Write, which puts it after WriteOGC.
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
			_SRID = r.GetSRID();
		}

        public void ReadOGC(OGCBinaryReader r)
        {
            _Collar.Read(r);
            // A count prefix tells how many surveys follow; the list is emptied first so a reused
            // instance does not keep old surveys.
            Int32 Nsvy = r.ReadInt32();
            surveys.Clear();
            surveys.Capacity = Nsvy;
            for (int i = 0; i < Nsvy; i++)
            {
                AngleSurvey svy = new AngleSurvey();
                svy.Read(r);
                surveys.Add(svy);
            }
        }

		public void Write(System.IO.BinaryWriter ww)
		{
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.PutSRID(SRID);
        }
        public void WriteOGC(OGCBinaryWriter w)
        {
			_Collar.Write(w);
            // The count goes before the surveys because ReadOGC needs it to know how many to read.
            w.Write(SurveyCount);
			for (int i = 0; i < SurveyCount; i++)
				surveys[i].Write(w);
		}

        // INullable
        public bool IsNull
        {
            // Nullness depends only on the survey list; a set collar with zero surveys still
            // counts as null.
            get { return surveys.Count == 0; }
        }

        public void FromString(StringParser sp)
        {
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' borehole representation");
            // Expected form is "(", a collar point, then optionally "," followed by
            // comma-separated surveys, then ")".
            if (!_Collar.FromString(sp))
                throw new SpatialVUException("Expected collar point in borehole representation");

            surveys.Clear();
            if (sp.Pass(","))
            {
                do
                {
                    AngleSurvey svy = new AngleSurvey();
                    // If the first survey fails to parse, the loop stops and "(collar," is
                    // accepted with no surveys. A failure after at least one survey throws
                    // instead.
                    if (!svy.FromString(sp))
                        if (surveys.Count == 0)
                            break;
                        else
                            throw new SpatialVUException("Expected AngleSurvey in borehole representation");
                    this.Add(svy);
                } while (sp.Pass(","));
            }
            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' in Borehole representation");
        }

        public void ToStringBuilder(System.Text.StringBuilder sb)
        {
            // With zero surveys this writes "(collar, )", the case FromString's break accepts.
            sb.Append('(');
            this._Collar.ToStringBuilder(sb, " ");
            sb.Append(", ");
            for (int i = 0; i < this.surveys.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                this.surveys[i].ToStringBuilder(sb);
            }
            sb.Append(')');
        }

        public int NumSurveys()
        {
            return surveys.Count;
        }
        /// <summary>
        /// SurveyN(1) returns surveys[0]; GetAt and the indexer are 0-based instead.
        /// </summary>
        public AngleSurvey SurveyN(int n)	// 1-based
        {
            return surveys[n - 1];
        }

        public static Borehole Parse(SqlString s)
        {
            // s.Value throws on SqlString.Null, so a null input never reaches the parser.
            StringParser sp = new StringParser(s.Value);
            Borehole b = new Borehole();
            b.FromString(sp);
            return b;
        }
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            this.ToStringBuilder(sb);
            return sb.ToString();
        }
        public static Borehole Null
        {
            // Each access returns a fresh empty instance, so changing it does not affect later
            // calls.
            get { return new Borehole(); }
        }

        // Provide access to the survey list functionality

        /// <summary>
        /// Appends a AngleSurvey to the array
        /// </summary>
        /// <param name="a">AngleSurvey to append</param>
        public void Add(AngleSurvey a)
        {
            surveys.Add(a);
        }
        /// <summary>
        /// Number of surveys in this borehole
        /// </summary>
        public int SurveyCount
        {
            get { return surveys.Count; }
        }
        /// <summary>
        /// Inserts an AngleSurvey
        /// </summary>
        /// <param name="Index">0-n</param>
        /// <param name="s">AngleSurvey to insert</param>
        public void Insert(int Index, AngleSurvey s)
        {
            surveys.Insert(Index, s);
        }
        /// <summary>
        /// Removes an AngleSurvey from the array
        /// </summary>
        public void RemoveAt(int Index)
        {
            surveys.RemoveAt(Index);
        }
        /// <summary>
        /// Clears all surveys
        /// </summary>
        public void Clear()
        {
            surveys.Clear();
        }
        /// <summary>
        /// Distance represented by this borehole
        /// </summary>
        public double Length()
        {
            double length = 0;
            // Length is the last survey's depth, not a sum; depths 0, 50 and 120 give 120. An
            // empty list gives 0.
            if (SurveyCount > 0)
                length = surveys[SurveyCount - 1].Depth;
            return length;
        }
        public AngleSurvey GetAt(int index)
        {
            return surveys[index];
        }
        public void SetAt(int index, AngleSurvey value)
        {
            surveys[index] = value;
        }
        /// <summary>
        /// Access, use or modify an AngleSurvey
        /// </summary>
        public AngleSurvey this[int index]
        {
            get { return surveys[index]; }
            set { surveys[index] = value; }
        }

		/// <summary>
		/// Flattens every ArcZ in the multicurve into one polyline; other geometry types are
		/// skipped.
		/// </summary>
		public Geometry ToLineString()
		{
			LineStringZ ls = new LineStringZ();
			Geometry mc = (Geometry)this.ToMultiCurve();
			if (mc is GeometryCollection)
				foreach (Geometry g in (GeometryCollection)mc)
				{
					if (g is ArcZ)
					{
                        ArcZ arc = (ArcZ)g;
                        // Each arc starts at the previous arc's end, so that shared vertex is
                        // dropped before appending.
                        if (ls.VertexCount > 0)		// avoid duplicate points
                            ls.RemoveAt(ls.VertexCount - 1);
                        ls.LineVertices.AddRange(((LineStringZ)arc.ToLineString()).LineVertices);
					}
				}
			return ls;
		}

		public Geometry ToMultiCurve()
		{
            int i;
            GeometryCollection mc = new GeometryCollection();
			// No surveys: a zero-length arc at the collar pointing along +X keeps the result
			// non-empty.
			if (surveys.Count == 0)
			{
                mc.Add(new ArcZ(_Collar, new SPoint3D(1, 0, 0), 0, new SPoint3D(1, 0, 0)));
                return mc;
            }
			AngleSurvey survey1 = surveys[0];
			double az = survey1.Azimuth;
			survey1 = surveys[0];
			// Collar direction
			SPoint3D dir0 = SPoint3D.FromAzimuthZenithDegrees(az, survey1.Zenith, 1);
			SPoint3D p0 = _Collar;
			if (surveys.Count == 1)
			{
                // A single survey yields one arc of length 1 running straight along that
                // direction.
                mc.Add(new ArcZ(_Collar, dir0, 1, dir0));
				return mc;
			}
            for (i = 1; i < surveys.Count; i++)
            {
                survey1 = surveys[i];
                az = survey1.Azimuth;
                survey1 = surveys[i];
                SPoint3D dir1 = SPoint3D.FromAzimuthZenithDegrees(az, survey1.Zenith, 1);
                SPoint3D p1 = p0;
                SPoint3D d0 = dir0;
                survey1 = surveys[i];;
                // The arc size is the depth gap between neighbours. Depths 30 and 80 give 50, with
                // the arc turning from the previous direction to this survey's direction.
                double radius = survey1.Depth - surveys[i - 1].Depth;
                ArcZ arc = new ArcZ(p1, d0, radius, dir1);
                mc.Add(arc);
                // next iteration
                dir0 = dir1;
                // The next arc starts at this arc's end point and direction.
                p0 = arc.EndPoint3D().UnderlyingPoint;
            }
            return mc;
        }
	}

	/// <summary>
	/// Summary description for BoundedGeometry.
	/// </summary>
	[Serializable]
	public class BoundedGeometry : Geometry
	{
		/// <summary>
		/// Starts null and dirty, so the first Bounds call runs ComputeBounds.
		/// </summary>
		protected BoundingBox _Bounds = BoundingBox.Null;
		protected bool _BoundsDirty = true;

		public BoundedGeometry()
		{
		}

		/// <summary>
		/// Call after any change to the shape so the next Bounds and centroid requests recompute
		/// them.
		/// </summary>
		public void MakeDirty()
		{
			_BoundsDirty = true;
			_CentroidDirty = true;
		}
		

        override public BoundingBox Bounds()
        {
            // The flag is cleared whatever ComputeBounds returns, so it runs at most once until
            // MakeDirty is called again.
            if (_BoundsDirty)
            {
                ComputeBounds();
                _BoundsDirty = false;
            }
            return _Bounds;
        }

        /// <summary>
        /// Must be overridden in derived class
        /// </summary>
        virtual public bool ComputeBounds()
        {
            // The base version marks the box empty and returns false; derived types fill _Bounds
            // themselves.
            _Bounds.Empty = true;
            return false;
        }


        /// <summary>
        /// Stores bounds computed elsewhere and marks them clean, so Bounds returns this value
        /// until MakeDirty.
        /// </summary>
        internal void SetBounds(BoundingBox value)	// friend
        {
            _Bounds = value;
            _BoundsDirty = false;
        }

        /// <summary>
        /// Same as SetBounds, but for the inherited centroid cache.
        /// </summary>
        internal void SetCentroid(SPoint3D value)
        {
            _Centroid = value;
            _CentroidDirty = false;
        }

    }
}

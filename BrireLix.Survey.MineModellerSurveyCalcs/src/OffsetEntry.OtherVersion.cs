using System;
using BrireLix.Survey;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// A single offset measurement entry, linking tape position to 
    /// measured tape distance and heights to the offset point deltas.
    /// </summary>
    public class OffsetEntry
    {
        private OffsetJob job;

        /// <summary>
        /// A reference to the parent offset job that this offset belongs to.
        /// </summary>
        public OffsetJob Job
        {
            get { return job; }
        }

        /// <summary>
        /// Must be called before any setter. Calculate and the DYL and DYR accessors all read the
        /// parent job.
        /// </summary>
        internal void SetJob(OffsetJob newjob)
        {
            job = newjob;
        }


        /// <summary>
        /// The number of this offset entry within the numbered sequence of 
        /// offset entries in the parent offset job.
        /// </summary>
        public int Number
        {
            get
            {
                // Numbers are 1-based, and 0 means the entry is not attached to a job. IndexOf
                // makes each call linear in the list size.
                if (job == null) { return 0; }
                return job.Offsets.IndexOf(this) + 1;
            }
        }


        private double? xl;
        private double? yl;
        private double? zl;

        /// <summary>
        /// The calculated global position of the left end of the offset line.
        /// </summary>
        public SPoint3D? LeftPoint
        {
            get
            {
                if (xl.HasValue && yl.HasValue && zl.HasValue)
                {
                    return new SPoint3D((double)xl.Value, (double)yl.Value, (double)ZL.Value);

                }
                else { return null; }
            }
        }


        private double? xr;
        private double? yr;
        private double? zr;

        /// <summary>
        /// The calculated global position of the right end of the offset line.
        /// </summary>
        public SPoint3D? RightPoint
        {
            get
            {
                if (xr.HasValue && yr.HasValue && zr.HasValue)
                {
                    return new SPoint3D((double)xr.Value, (double)yr.Value, (double)ZR.Value);
                }
                else { return null; }
            }
        }



        private double? height = 0.0;
        /// <summary>
        /// The measured extra height above the surveyed line for this location.
        /// </summary>
        public double? Height
        {
            get { return height; }
            set { height = value; }
        }


        /// <summary>
        /// The X coordinate of the calculated left hand end of the offset line.
        /// </summary>
        public double? XL
        {
            get { return xl; }
        }


        /// <summary>
        /// The Y coordinate of the calculated left hand end of the offset line.
        /// </summary>
        public double? YL
        {
            get { return yl; }
        }

        /// <summary>
        /// The Z coordinate of the calculated left hand end of the offset line.
        /// </summary>
        public double? ZL
        {
            get { return zl; }
        }

        private double dzl = 0.0;

        /// <summary>
        /// The distance in the z direction (vertical elevation) between the
        /// left hand end of the tape and the left hand end of the offset line,
        /// or measured ground level.
        /// </summary>
        public double DZL
        {
            get { return dzl; }
            set { dzl = value; Calculate(); }
        }


        private double? dyl;
        public double? DYL
        {
            get
            {
                // When measuring from the right, the stored dyl is kept relative to the right
                // offset. The full left value is therefore dyl plus DYR.
                if (job.MeasureSide == OffsetJob.MeasureSideEnum.Right) { var r = dyl; var l = DYR; if (r == null || l == null) { return null; } else { return r + l; } }
                else { return dyl; }
            }
            set
            {
                dyl = value;
                if (job.MeasureSide == OffsetJob.MeasureSideEnum.Right) { dyl = value - dyr; } else { dyl = value; }
                Calculate();
            }
        }

        private double dx;

        /// <summary>
        /// The tape measure reading at this offset position along the baseline.
        /// </summary>
        public double DX
        {
            get { return dx; }
            set { dx = value; Calculate(); }
        }




        private double? dyr;
        public double? DYR
        {
            get
            {
                // When measuring from the left, the full right value is dyl plus dyr.
                if (job.MeasureSide == OffsetJob.MeasureSideEnum.Left) { var r = dyl; var l = dyr; if (r == null || l == null) { return null; } else { return r + l; } }
                else { return dyr; }
            }
            set
            {
                // This subtracts the current dyl, so dyl must already be set when DYR is assigned
                // on the left side.
                if (job.MeasureSide == OffsetJob.MeasureSideEnum.Left) { dyr = value - dyl; } else { dyr = value; }
                Calculate();
            }
        }

        private double dzr = 0.0;
        public double DZR
        {
            get { return dzr; }
            set { dzr = value; Calculate(); }
        }


        public double? XR
        {
            get { return xr; }
        }


        public double? YR
        {
            get { return yr; }
        }

        public double? ZR
        {
            get { return zr; }
        }


        public SPoint3D TapePoint
        {
            get
            {
                // The tape reading is shifted by StartPos. With StartPos 2 and DX 12, the point
                // lies 10 along the line from StartPoint.
                return job.StartPoint + (job.UnitLineVector * (dx - job.StartPos));
            }
        }

        public void Calculate()
        {
            // A detached entry keeps whatever end points it last had.
            if (job == null) { return; }

            // Only a positive offset produces an end point. Zero, negative or null clears that
            // end.
            if (dyl.HasValue && dyl > 0)
            {
                // The left end lies against the side vector and the right end along it. The
                // vertical delta is added to Z.
                var p = (job.StartPoint + (job.UnitLineVector * (dx - job.StartPos))) - job.SideVector * dyl.Value + new SPoint3D(0, 0, dzl);
                this.xl = p.X;
                this.yl = p.Y;
                this.zl = p.Z;
            }
            else
            {
                this.xl = null;
                this.yl = null;
                this.zl = null;
            }

            if (dyr.HasValue && dyr > 0)
            {
                var p = (job.StartPoint + (job.UnitLineVector * (dx - job.StartPos))) + job.SideVector * dyr.Value + new SPoint3D(0, 0, dzr);
                this.xr = p.X;
                this.yr = p.Y;
                this.zr = p.Z;
            }
            else
            {
                this.xr = null;
                this.yr = null;
                this.zr = null;
            }
        }

        /// <summary>
        /// The 2.5D bounding box that encloses the left and right hand end points of this offset line.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                var lp = this.LeftPoint;
                var rp = this.RightPoint;

                if (lp != null)
                {
                    // When both ends exist, they are used as opposite corners of the box.
                    if (rp != null) { return new BoundingBox(lp.Value, rp.Value); }
                    else { return new BoundingBox(lp.Value, lp.Value); }
                }
                if (rp != null) { return new BoundingBox(rp.Value, rp.Value); }

                return BoundingBox.Null;
            }
        }

        /// <summary>
        /// Generates a new line string for this offset entry. Where only one end
        /// of the offset is defined, the tape point is used as the other vertex.
        /// </summary>
        public LineStringZ OffsetLine()
        {
            var lp = LeftPoint;
            var rp = RightPoint;

            if (lp != null)
            {
                if (rp != null) { return new LineStringZ(new SPoint3D[] { lp.Value, rp.Value }); }
                else { return new LineStringZ(new SPoint3D[] { lp.Value, this.TapePoint }); }
            }
            if (rp != null) { return new LineStringZ(new SPoint3D[] { this.TapePoint, rp.Value }); }

            // If both the left and right measurements are null, return an empty geometry.
            return new LineStringZ();
        }

        private object tag;
        public object Tag { get { return tag; } set { tag = value; } }

        private object heightTag;
        public object HeightTag { get { return heightTag; } set { heightTag = value; } }
    }
}

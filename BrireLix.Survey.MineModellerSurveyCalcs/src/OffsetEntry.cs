/*
 * Holds one offset taken at a tape reading along its job's line: a left and a right distance
 * square to the line, each with its own height difference. From these the grid coordinates of the
 * left and right points are computed. Every measurement setter calls Calculate, which reads the
 * owning OffsetJob's start point, vectors and start reading. The entry must therefore be attached
 * with SetJob before it can locate points or read DYL and DYR. The job's MeasureSide decides
 * whether DYL and DYR are exchanged as offsets from the line or as a total across both sides.
 * Bounds, OffsetLine and TapePoint turn the results into geometry.
 */
using System;
using System.Linq;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// Single entry in an offset job.
    /// </summary>
    public class OffsetEntry
    {

        #region Persistent fields

        /// <summary>
        /// Owning job, set only through SetJob. While it is null, Calculate does nothing, Number is
        /// 0, and DYL and DYR throw because they read the job's MeasureSide.
        /// </summary>
        private OffsetJob _parent;
        /// <summary>
        /// Starts at 0.0 for a new entry; OffsetJob.ReadXML overwrites it, with null when the
        /// height attribute is absent. Calculate does not use it.
        /// </summary>
        private double? height = 0.0;

        #endregion

        /// <summary>
        /// Creates a new offset entry.
        /// </summary>
        public OffsetEntry()
        {
        }

        /// <summary>
        /// The parent of the offset job that holds this entry.
        /// </summary>
        public OffsetJob Job { get { return _parent; } }
        internal void SetJob(OffsetJob parent)
        {
            this._parent = parent;
        }

        /// <summary>
        /// Gets the reference number of the offset (1 based)
        /// </summary>
        public int Number
        {
            get
            {
                // The third entry in the job's list returns 3. An entry that is not in that list
                // gets -1 from IndexOf and so also returns 0.
                if (_parent == null) return 0;
                int i = _parent.Offsets.IndexOf(this);
                return i + 1;
            }
        }

        #region Left offset properties

        /// <summary>
        /// The left point of the offset (or null if no valid measurements have been made to the left of the line).
        /// </summary>
        public SPoint3D? LeftPoint { get { return (dxl != null && yl != null && zl != null) ? new SPoint3D((double)dxl, (double)yl, (double)zl) : (SPoint3D?)null; } }
        /// <summary>
        /// The height of the offset point (to be used for elevations).
        /// </summary>
        public double? Height { get { return height; } set { height = value; } }
        /// <summary>
        /// The calculated X coordinate of the left offset (this is null if no valid measurements have been made to the left of the line).
        /// </summary>
        public double? XL { get { return dxl; } }
        /// <summary>
        /// The calculated Y coordinate of the left offset (this is null if no valid measurements have been made to the left of the line).
        /// </summary>
        public double? YL { get { return yl; } }
        /// <summary>
        /// The calculated Z coordinate of the left offset (this is null if no valid measurements have been made to the left of the line).
        /// </summary>
        public double? ZL { get { return zl; } }
        /// <summary>
        /// Left results are written only by Calculate and are either all null or all set together.
        /// </summary>
        private double? dxl;
        private double? yl;
        private double? zl;
        /// <summary>
        /// The measured height difference from the line (X) survey peg to the height of the instrument.
        /// </summary>
        public double DZL { get { return tapez; } set { tapez = value; Calculate(); } }
        /// <summary>
        /// The measured distance on the left side of the line. This will be null if the measurement side is set to right or center.
        /// </summary>
        public double? DYL
        {
            // In Right mode the stored dyl is the offset from the line, while the value exchanged
            // here is dyl plus dyr, a reading across from the right point. With dyr 2.0, setting
            // 5.0 stores dyl 3.0 and the getter returns 5.0. Because dyl is derived from the
            // current dyr, DYR has to be set first in that mode; with dyr null the stored dyl
            // becomes null.
            get { return _parent.MeasureSide == OffsetJob.MeasureSideEnum.Right ? dyl + dyr : dyl; }
            set
            {
                dyl = value;
                if (_parent.MeasureSide == OffsetJob.MeasureSideEnum.Right) this.dyl = value - this.dyr;
                else dyl = value;
                Calculate();
            }
        }
        private double? dyl;
        /// <summary>
        /// tapex is the entry's tape reading along the line (DX), and tapez is the left height
        /// difference (DZL).
        /// </summary>
        private double tapex;
        private double tapez;

        #endregion

        #region Right offset properties

        /// <summary>
        /// Gets the distance along the line where the right and left points are measured from (from the X point on the line).
        /// </summary>
        public double DX { get { return tapex; } set { tapex = value; Calculate(); } }
        /// <summary>
        /// The measured distance on the right side of the line. This will be null if the measurement side is set to left or center.
        /// </summary>
        public double? DYR
        {
            get { return (_parent.MeasureSide == OffsetJob.MeasureSideEnum.Left) ? dyl + dyr : dyr; }
            set
            {
                // Mirror of DYL for Left mode: the value is the total across both sides and dyr
                // stores it less dyl, so dyl must already be set. For example, dyl 1.5 and a value
                // of 4.0 store dyr 2.5.
                if (_parent.MeasureSide == OffsetJob.MeasureSideEnum.Left) this.dyr = value - this.dyl;
                else dyr = value;
                Calculate();
            }
        }
        private double? dyr;
        /// <summary>
        /// The measured height difference from the line to the height of the instrument.
        /// </summary>
        public double DZR { get { return dzr; } set { dzr = value; Calculate(); } }
        private double dzr;
        /// <summary>
        /// The right point of the offset (or null if no valid measurements have been made to the right of the line).
        /// </summary>
        public SPoint3D? RightPoint { get { return (dxr != null && yr != null && zr != null) ? new SPoint3D((double)dxr, (double)yr, (double)zr) : (SPoint3D?)null; } }
        /// <summary>
        /// The calculated X coordinate of the right offset (this is null if no valid measurements have been made to the right of the line).
        /// </summary>
        public double? XR { get { return dxr; } }
        /// <summary>
        /// The calculated Y coordinate of the right offset (this is null if no valid measurements have been made to the right of the line).
        /// </summary>
        public double? YR { get { return yr; } }
        /// <summary>
        /// The calculated Z coordinate of the right offset (this is null if no valid measurements have been made to the right of the line).
        /// </summary>
        public double? ZR { get { return zr; } }

        private double? dxr;
        private double? yr;
        private double? zr;
        #endregion

        #region Calculations

        /// <summary>
        /// Gets the grid position of the tape reading.
        /// </summary>
        public SPoint3D TapePoint
        {
            get
            {
                // The reading less StartPos, times the unit line vector, added to StartPoint. With
                // StartPos 2.0 and DX 12.0 the point lies 10 units from StartPoint towards
                // EndPoint.
                return _parent.StartPoint + _parent.UnitLineVector * (tapex - _parent.StartPos);
            }

        }
        /// <summary>
        /// Calculates the position of this offset entry.
        /// </summary>
        public void Calculate()
        {
            // Without a job there is no line to measure from, and the previous results are left as
            // they are.
            if (_parent == null) return;

            // A side is located only for a positive offset; null, zero or negative clears that
            // side's coordinates. Left points lie opposite the job's SideVector and right points
            // along it, each shifted vertically by its own height difference. Example: StartPos
            // 2.0, DX 7.0, dyl 1.5 and DZL -0.4 put the left point 5 units along the line from
            // StartPoint, 1.5 units opposite SideVector and 0.4 lower.
            if (dyl != null && dyl > 0)
            {
                SPoint3D loc = _parent.StartPoint + (_parent.UnitLineVector * (tapex - _parent.StartPos)) - (_parent.SideVector * (double)dyl)
                    + new SPoint3D(0, 0, (double)tapez);
                dxl = loc.X;
                yl = loc.Y;
                zl = loc.Z;
            }
            else
            {
                dxl = null;
                yl = null;
                zl = null;
            }
            if (dyr != null && dyr > 0)
            {
                SPoint3D loc = _parent.StartPoint + (_parent.UnitLineVector * (tapex - _parent.StartPos)) + (_parent.SideVector * (double)dyr)
                    + new SPoint3D(0, 0, (double)dzr);
                dxr = loc.X;
                yr = loc.Y;
                zr = loc.Z;
            }
            else
            {
                dxr = null;
                yr = null;
                zr = null;
            }
        }

        #endregion
        /// <summary>
        /// Gets the bounding box for this offset entry.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                // A point on only one side gives a zero-size box at that point; with neither side
                // the result is BoundingBox.Null.
                SPoint3D? pLeft = this.LeftPoint;
                SPoint3D? pRight = this.RightPoint;
                if (pLeft != null)
                {
                    if (pRight != null) return new BoundingBox(pLeft.Value, pRight.Value);
                    return new BoundingBox(pLeft.Value, pLeft.Value);
                }
                if (pRight != null) return new BoundingBox(pRight.Value, pRight.Value);
                return BoundingBox.Null;
            }
        }
        /// <summary>
        /// Gets a line defining this offset.
        /// </summary>
        /// <returns>LineString line defining this entry.</returns>
        public LineStringZ OffsetLine()
        {
            // With one side missing, the line runs between the point found and TapePoint, keeping
            // left-to-right order; with neither side it is an empty line string.
            SPoint3D? pLeft = this.LeftPoint;
            SPoint3D? pRight = this.RightPoint;
            if (pLeft != null)
            {
                if (pRight != null) return new LineStringZ(new SPoint3D[] { pLeft.Value, pRight.Value });
                return new LineStringZ(new SPoint3D[] { pLeft.Value, TapePoint });
            }
            if (pRight != null) return new LineStringZ(new SPoint3D[] { TapePoint, pRight.Value });
            return new LineStringZ();
        }
        /// <summary>
        /// Holds a tag that may be used for grouping these offset entries.
        /// </summary>
        public object Tag { get; set; }
        /// <summary>
        /// Holds a tag that may be used for grouping these offset entries by height strings (intended use).
        /// </summary>
        public object HeightTag { get; set; }
    }

}

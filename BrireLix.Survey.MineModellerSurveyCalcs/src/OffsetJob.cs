/*
 * Defines a taped line between a start and an end survey point, with the tape readings at both
 * ends, and owns the offset entries measured from it. Changing any coordinate or reading marks the
 * cached vectors dirty and calls Calc. Calc rebuilds the displacement, the unit vector along the
 * line and the side vector, then recalculates every entry. Entries call back into UnitLineVector,
 * SideVector and StartPos while calculating, so the dirty flag is cleared before they run.
 * TapeError compares the taped length with the coordinate distance. ReadXML and WriteXML store the
 * points, readings, measure side and entries in an OffsetJob element.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BrireLix.Spatial;
using System.Xml;
using System.Security.Policy;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// A job containing a collection of offsets measured along a taped line.
    /// </summary>
    public class OffsetJob : SurveyJob
    {
        #region Enums

        /// <summary>
        /// The side of the line that targets are measured from.
        /// </summary>
        public enum MeasureSideEnum { 
            /// <summary>
            /// Center of the line. This uses two pairs of left and right points to calculate locations.
            /// </summary>
            Center, 
            /// <summary>
            /// Left sided measurements only. Use for locations that cannot measure from the right.
            /// </summary>
            Left, 
            /// <summary>
            /// Right sided measurements. Use for locations that cannot measure from the left.
            /// </summary>
            Right 
        };
        #endregion;

        /// <summary>
        /// The name of this job as expected by the template manager. Must be unique.
        /// </summary>
        public static readonly string XmlNodeName = "OffsetJob";

        #region Private Variables

        /// <summary>
        /// Read afresh by OffsetEntry's DYL and DYR on every access; the MeasureSide setter itself
        /// recalculates nothing.
        /// </summary>
        private MeasureSideEnum measureSide = MeasureSideEnum.Center;
        private OffsetEntryList offsets = new OffsetEntryList();

        // Internal Variables:
        private bool dirty;

        /// <summary>
        /// start holds the side vector returned by SideVector, and sideVector holds the unit vector
        /// along the line returned by UnitLineVector. lineVector is the raw end-minus-start
        /// displacement. All three are current only after Calc has run with dirty set.
        /// </summary>
        private SPoint3D start;
        private SPoint3D sideVector;
        private SPoint3D lineVector;
        /// <summary>
        /// StartPoint and EndPoint build new SPoint3D values from these six fields on every read;
        /// the single-axis setters write them directly.
        /// </summary>
        private double StartXV;
        private double StartYV;
        private double StartZV;
        private double EndXV;
        private double EndYV;
        private double EndZV;
        /// <summary>
        /// Tape readings at the start and end points; the entries' DX values are readings on the
        /// same tape.
        /// </summary>
        private double startPosV;
        private double endPosV;
        #endregion
        /// <summary>
        /// Creates a new offset job object.
        /// </summary>
        public OffsetJob()
        {
            // BindingList raises AddingNew only from AddNew, for example when a bound grid adds a
            // row, and the handler supplies an entry already attached to this job. Entries added
            // with Add skip this and need SetJob, as ReadXML does.
            offsets.AddingNew += offsets_AddingNew;
        }
        /// <summary>
        /// Gets or sets the measured side of the line.
        /// </summary>
        public MeasureSideEnum MeasureSide { get { return measureSide; } set { measureSide = value; } }

        private void offsets_AddingNew(object sender, AddingNewEventArgs e)
        {
            var o = new OffsetEntry();
            o.SetJob(this);
            e.NewObject = o;
        }

        /// <summary>
        /// The collection of offsets measured along this job.
        /// </summary>
        public OffsetEntryList Offsets { get { return offsets; } }
        /// <summary>
        /// Gets or sets the start point of this offset job.
        /// </summary>
        public SPoint3D StartPoint { 
            get
            {
                return new SPoint3D(StartXV, StartYV, StartZV);
            }
            set
            {
                StartXV = value.X;
                StartYV = value.Y;
                StartZV = value.Z;
                // The cache is marked dirty before Calc; otherwise Calc would return without
                // rebuilding the vectors.
                dirty = true;
                Calc();
            }
        }
        /// <summary>
        /// Gets the end point of this offset job.
        /// </summary>
        public SPoint3D EndPoint
        {
            get
            {
                return new SPoint3D(EndXV, EndYV, EndZV);
            }
            set
            {
                EndXV = value.X;
                EndYV = value.Y;
                EndZV = value.Z;
                dirty = true;
                Calc();
            }
        }
        /// <summary>
        /// Does nothing unless dirty, so repeated reads of the vector properties reuse the cached
        /// values.
        /// </summary>
        private void Calc()
        {
            if (!dirty) return;
            // Example: start (0,0,0) and end (30,40,0) give displacement (30,40,0) and unit vector
            // (0.6,0.8,0).
            lineVector = EndPoint - StartPoint;
            this.sideVector = lineVector.Normalize();
            this.start = (sideVector * new SPoint3D(0, 0, 1)).Normalize();
            // Cleared before CalculateOffsets because each entry's Calculate reads UnitLineVector
            // and SideVector, which call Calc. If dirty were still set, Calc would run again from
            // inside every entry without end.
            dirty = false;
            CalculateOffsets();
        }
        /// <summary>
        /// Gets the orthogonal displacement vector unit vector.
        /// </summary>
        public SPoint3D SideVector { 
            get
            {
                Calc();
                return start;
            }
        }
        /// <summary>
        /// Gets the unit vector along the beld line.
        /// </summary>
        public SPoint3D UnitLineVector { 
            get {
                Calc();
                return sideVector;
            }
        }
        /// <summary>
        /// Gets the displacement between the X peg and Y peg.
        /// </summary>
        public SPoint3D LineVector { 
            get
            {
                Calc();
                return lineVector;
            }
        }
        /// <summary>
        /// Gets the start point of the tape.
        /// </summary>

        public SPoint3D TapeStartPoint { 
            get
            {
                Calc();
                // Where a tape reading of zero falls: StartPos units back from StartPoint along
                // the line, so 2.0 back for StartPos 2.0.
                return StartPoint - (sideVector * startPosV);
            }
        }
        /// <summary>
        /// Gets the end point of the tape.
        /// </summary>
        public SPoint3D TapeEndPoint { 
            get
            {
                Calc();
                // Where the EndPos reading falls when the taped length is laid out from StartPoint
                // along the line. With readings 2.0 and 52.0 it is 50 units out, which is not
                // EndPoint whenever the tape and coordinate distances differ.
                return StartPoint + sideVector * (endPosV - startPosV);
            }
        }
        /// <summary>
        /// Gets or sets the grid X position of the start survey point.
        /// </summary>
        public double StartX { get { return StartXV; } set { StartXV = value; dirty = true; Calc(); } }
        /// <summary>
        /// Gets or sets the grid Y position of the start survey point.
        /// </summary>
        public double StartY { get { return StartYV; } set { StartYV = value; dirty = true; Calc(); } }
        /// <summary>
        /// Gets or sets the grid Z position of the start survey point.
        /// </summary>
        public double StartZ { get { return StartZV; } set { StartZV = value; dirty = true; Calc(); } }
        /// <summary>
        /// Gets or sets the grid X position of the end survey point.
        /// </summary>
        public double EndX { get { return EndXV; } set { EndXV = value; dirty = true; Calc(); } }
        /// <summary>
        /// Gets or sets the grid Y position of the end survey point.
        /// </summary>
        public double EndY { get { return EndYV; } set { EndYV = value; dirty = true; Calc(); } }
        /// <summary>
        /// Gets or sets the grid Z position of the end survey point.
        /// </summary>
        public double EndZ { get { return EndZV; } set { EndZV = value; dirty = true; Calc(); } }
        /// <summary>
        /// Gets or sets the reading at the start point of the line.
        /// </summary>
        public double StartPos { get { return startPosV; } set { startPosV = value; dirty = true; Calc(); } }
        /// <summary>
        /// Gets or sets the reading at the end point of the line.
        /// </summary>
        public double EndPos { get { return endPosV; } set { endPosV = value; dirty = true; Calc(); } }

        /// <summary>
        /// Recalculates all offset entries in this offset job.
        /// </summary>
        public void CalculateOffsets()
        {
            // Entries without a job return at once from Calculate. The rest read the cached
            // vectors, which are already rebuilt when Calc is the caller.
            foreach (var o in offsets) o.Calculate();
        }

        /// <summary>
        /// Gets the bounding box for this offset job.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                // Starts empty, then takes in both survey points, both tape end points and every
                // entry's box, so it always covers the whole line.
                BoundingBox result = new BoundingBox();
                result.Empty = true;
                result.UnionWithSPoint3D(StartPoint);
                result.UnionWithSPoint3D(EndPoint);
                result.UnionWithSPoint3D(TapeStartPoint);
                result.UnionWithSPoint3D(TapeEndPoint);
                foreach (var o in offsets) result.UnionWithBox(o.Bounds);
                return result;
            }
        }
        
        /// <summary>
        /// Gets the distance between the X point and Y point (the beld line).
        /// </summary>
        public double PointDistance { get { return StartPoint.DistanceTo(EndPoint); } }
        /// <summary>
        /// Gets the distance recorded by the tape between the X and Y point.
        /// </summary>
        public double TapeDistance { get { return endPosV - startPosV; } }
        /// <summary>
        /// Gets the error between the point distance and the measured distance (actual error).
        /// </summary>
        public double TapeError { get { return Math.Abs((TapeDistance / PointDistance) - 1.0); } }

        public static OffsetJob FromXml(XmlDocument doc)
        {
            var res = new OffsetJob();
            res.ReadXML(doc.DocumentElement);
            return res;
        }

        #region Xml Loading / saving functions
        /// <summary>
        /// Override function to read the Xml data to this class instance
        /// </summary>
        /// <param name="xn">Xml node to read from. Should be rooted with the XmlNodeName (OffsetJob).</param>
        public override void ReadXML(XmlNode xn)
        {
            // Fields are assigned directly rather than through the setters, so no recalculation
            // happens per attribute; each attribute is read with 0 as its default.
            this.StartXV = XmlHelper.AttributeDouble(xn, "StartX", 0);
            this.StartYV = XmlHelper.AttributeDouble(xn, "StartY", 0);
            this.StartZV = XmlHelper.AttributeDouble(xn, "StartZ", 0);
            this.EndXV = XmlHelper.AttributeDouble(xn, "EndX", 0);
            this.EndYV = XmlHelper.AttributeDouble(xn, "EndY", 0);
            this.EndZV = XmlHelper.AttributeDouble(xn, "EndZ", 0);
            this.startPosV = XmlHelper.AttributeDouble(xn, "StartPos", 0);
            this.endPosV = XmlHelper.AttributeDouble(xn, "EndPos", 0);
            // Enum.TryParse sets its out value to the default member, Center, when parsing fails,
            // so an unknown or missing side also ends as Center. The side is read before the
            // entries because their DYL and DYR setters interpret values by it.
            this.measureSide = MeasureSideEnum.Center;
            Enum.TryParse<MeasureSideEnum>(XmlHelper.Attribute(xn, "StartPosMeasurementSide", "Center"), out measureSide);

            // Read the base class parameters:
            var base_ = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (base_ != null) base.ReadXML(base_);

            // Read all the offset entries:
            offsets.Clear();
            var offsets_ = xn.SelectSingleNode("Offsets");
            if (offsets_ != null)
            {
                foreach (XmlElement e in offsets_.SelectNodes("Offset"))
                {
                    // Entries added with Add do not raise AddingNew, so the job is attached by
                    // hand. This must happen before the property sets, which read MeasureSide
                    // through the job and call Calculate.
                    var o = new OffsetEntry();
                    o.SetJob(this);
                    o.DX = XmlHelper.AttributeDouble(e, "X", 0.0);
                    o.DYL = XmlHelper.AttributeNullableDouble(e, "Ydl", null);
                    o.DYR = XmlHelper.AttributeNullableDouble(e, "Ydr", null);
                    o.DZL = XmlHelper.AttributeDouble(e, "Zdl", 0.0);
                    o.DZR = XmlHelper.AttributeDouble(e, "Zdr", 0.0);
                    // A missing height attribute yields null here, unlike the 0.0 a new entry
                    // starts with.
                    o.Height = XmlHelper.AttributeNullableDouble(e, "height", null);
                    offsets.Add(o);
                }
            }
            // The entries above were calculated through Calc with whatever dirty state and vectors
            // the job held before the load. Forcing dirty rebuilds the vectors from the loaded
            // coordinates and recalculates every entry.
            dirty = true;
            Calc();
        }

        /// <summary>
        /// Writes an Xml node using XmlWriter sent into this function.
        /// </summary>
        /// <param name="xw">XmlWriter to write the Xml node to. Note this function writes to to the current node position.</param>
        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(XmlNodeName);
            // Attributes are written before base.WriteXML and the Offsets element, since XmlWriter
            // accepts attributes only before an element's content.
            xw.WriteAttributeString("StartX", StartX.ToString());
            xw.WriteAttributeString("StartY", StartY.ToString());
            xw.WriteAttributeString("StartZ", StartZ.ToString());
            xw.WriteAttributeString("EndX", EndX.ToString());
            xw.WriteAttributeString("EndY", EndY.ToString());
            xw.WriteAttributeString("EndZ", EndZ.ToString());
            xw.WriteAttributeString("StartPos", StartPos.ToString());
            xw.WriteAttributeString("EndPos", EndPos.ToString());
            xw.WriteAttributeString("StartPosMeasurementSide", this.MeasureSide.ToString());


            // Write the base class:
            base.WriteXML(xw);

            // Write all the offset entries:
            xw.WriteStartElement("Offsets");

            foreach (var o in this.Offsets)
            {
                xw.WriteStartElement("Offset");
                xw.WriteAttributeString("X", o.DX.ToString());
                // DYL and DYR go through their getters, so in Left or Right mode the total across
                // both sides is written, which is the form ReadXML hands back to the setters. Null
                // offsets and a null height are omitted, and ReadXML's null defaults restore them
                // as null.
                if (o.DYL != null) xw.WriteAttributeString("Ydl", o.DYL.ToString());
                if (o.DYR != null) xw.WriteAttributeString("Ydr", o.DYR.ToString());
                xw.WriteAttributeString("Zdl", o.DZL.ToString());
                xw.WriteAttributeString("Zdr", o.DZR.ToString());
                if (o.Height != null) xw.WriteAttributeString("height", o.Height.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            xw.WriteEndElement();
        }
        #endregion

    }
}

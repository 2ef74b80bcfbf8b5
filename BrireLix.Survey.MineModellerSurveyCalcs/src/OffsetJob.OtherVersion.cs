/*
 * Defines a taped offset survey along a baseline between two 3D points. It turns the tape readings
 * of its OffsetEntry items into left and right end points. Changing any baseline coordinate or
 * tape position marks the cached line, unit and side vectors as changed and calls Init, which
 * rebuilds them and recalculates every entry. Entries depend on this job through SetJob: those
 * created by the binding list's AddNew are linked in the AddingNew handler, and ReadXML links the
 * ones it reads explicitly. ReadXML fills the fields directly and then forces a single Init, so
 * all entries end up calculated with the final baseline.
 */
using System;
using System.Xml;
using BrireLix.Spatial;
using System.ComponentModel;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// A collection of offset measurements to a surface or design target using a tape measure
    /// connected to a baseline, which is measured between two points using a total station.
    /// </summary>
    public class OffsetJob : SurveyJob
    {
        public static readonly string XmlNodeName = "OffsetJob";

        private OffsetEntryList offsets = new OffsetEntryList();

        /// <summary>
        /// Cached derived vectors, valid only while changed is false; the public vector properties
        /// call Init before returning them.
        /// </summary>
        private SPoint3D sideVectorTemp;
        private SPoint3D lineVectorTemp;
        private SPoint3D unitLineVectorTemp;

        private double sX;
        private double sY;
        private double sZ;
        private double eX;
        private double eY;
        private double eZ;
        /// <summary>
        /// Tape readings at the start and end points of the baseline.
        /// </summary>
        private double startPosition;
        private double endPosition;

        /// <summary>
        /// Lets BindingList.AddNew, such as a grid adding a row, supply an OffsetEntry already
        /// linked to this job.
        /// </summary>
        public OffsetJob()
        {
            offsets.AddingNew += new AddingNewEventHandler(Offsets_AddingNew);
        }



        /// <summary>
        /// OffsetEntry reads this to decide whether the left or right horizontal distance is stored
        /// relative to the other.
        /// </summary>
        public enum MeasureSideEnum { Center, Left, Right }

        private MeasureSideEnum measureSide;

        public MeasureSideEnum MeasureSide
        {
            get { return measureSide; }
            set { measureSide = value; }
        }

        private void Offsets_AddingNew(object sender, AddingNewEventArgs e)
        {
            OffsetEntry entry = new OffsetEntry();
            entry.SetJob(this);
            e.NewObject = entry;
        }

        public OffsetEntryList Offsets
        {
            get { return offsets; }
        }

        /// <summary>
        /// Set by every coordinate or tape position setter and by ReadXML; Init only does work
        /// while it is true.
        /// </summary>
        private bool changed = false;
        public SPoint3D StartPoint
        {
            get { return new SPoint3D(sX, sY, sZ); }
            set { sX = value.X; sY = value.Y; sZ = value.Z; changed = true; Init(); }
        }


        public SPoint3D EndPoint
        {
            get { return new SPoint3D(eX, eY, eZ); }
            set { eX = value.X; eY = value.Y; eZ = value.Z; changed = true; Init(); }
        }

        /// <summary>
        /// Rebuilds the cached vectors and then recalculates every entry, so entries always use the
        /// current baseline after any setter.
        /// </summary>
        private void Init()
        {
            if (!changed) { return; }
            lineVectorTemp = this.EndPoint - this.StartPoint;
            unitLineVectorTemp = this.lineVectorTemp.Normalize();
            // Combines the unit line vector with the vertical unit vector through the SPoint3D *
            // operator and normalizes it. OffsetEntry.Calculate subtracts this vector for left
            // offsets and adds it for right ones.
            sideVectorTemp = (this.unitLineVectorTemp * new SPoint3D(0, 0, 1)).Normalize();
            changed = false;
            this.CalculateOffsets();
        }

        public SPoint3D SideVector { get { Init(); return sideVectorTemp; } }
        public SPoint3D UnitLineVector { get { Init(); return unitLineVectorTemp; } }
        public SPoint3D LineVector { get { Init(); return lineVectorTemp; } }

        /// <summary>
        /// The position of the zero mark of the tape measure along the baseline.
        /// </summary>
        public SPoint3D TapeStartPoint
        {
            get
            {
                // Steps back from the start point by the tape reading there. Example: StartPos 2.5
                // puts the zero mark 2.5 back along the line from the start point.
                Init(); return StartPoint - (UnitLineVector * startPosition);
            }
        }

        /// <summary>
        /// The position of the end of the tape measure if the vertical offsets are zero.
        /// </summary>
        public SPoint3D TapeEndPoint
        {
            get
            {
                // Moves forward from the start point by the tape length. Example: StartPos 2.5 and
                // EndPos 52.5 put it 50 along the line from the start point.
                Init(); return StartPoint + (UnitLineVector * (endPosition - startPosition));
            }
        }


        /// <summary>
        /// Each setter marks the vectors as changed and recalculates at once, so setting the six
        /// coordinates one by one runs Init and recalculates all offsets six times.
        /// </summary>
        public double StartX { get { return sX; } set { sX = value; changed = true; Init(); } }
        public double StartY { get { return sY; } set { sY = value; changed = true; Init(); } }
        public double StartZ { get { return sZ; } set { sZ = value; changed = true; Init(); } }

        public double EndX { get { return eX; } set { eX = value; changed = true; Init(); } }
        public double EndY { get { return eY; } set { eY = value; changed = true; Init(); } }
        public double EndZ { get { return eZ; } set { eZ = value; changed = true; Init(); } }

        public double StartPos { get { return startPosition; } set { startPosition = value; changed = true; Init(); } }
        public double EndPos { get { return endPosition; } set { endPosition = value; changed = true; Init(); } }

        /// <summary>
        /// Recalculate the positions of the end points of all offsets.
        /// </summary>
        public void CalculateOffsets()
        {
            foreach (OffsetEntry surp in offsets) { surp.Calculate(); }
        }

        /// <summary>
        /// The 2.5D bounding box that encloses the baseline, tape ends and all of the offset end points in this offset job.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                // Starts empty and unions the baseline ends, both tape ends, and each entry's
                // bounds.
                BoundingBox box = new BoundingBox();
                box.Empty = true;
                box.UnionWithSPoint3D(this.StartPoint);
                box.UnionWithSPoint3D(this.EndPoint);
                box.UnionWithSPoint3D(this.TapeStartPoint);
                box.UnionWithSPoint3D(this.TapeEndPoint);

                foreach (OffsetEntry surp in offsets)
                {
                    box.UnionWithBox(surp.Bounds);
                }
                return box;
            }
        }

        /// <summary>
        /// The distance between the start and end points of this offset job's baseline.
        /// </summary>
        public double PointDistance { get { return StartPoint.DistanceTo(this.EndPoint); } }


        /// <summary>
        /// The measured tape distance for the differnce in start and end positions along the measured baseline.
        /// </summary>
        public double TapeDistance { get { return (endPosition - startPosition); } }


        /// <summary>
        /// The ratio of measured tape distance across the difference in defined surveyed points along the baseline.
        /// </summary>
        public double TapeError { get { return Math.Abs((this.TapeDistance / this.PointDistance) - 1); } }



        public static OffsetJob FromXml(XmlDocument doc)
        {
            OffsetJob job = new OffsetJob();
            job.ReadXML(doc.DocumentElement);
            return job;
        }

        /// <summary>
        /// Fields are assigned directly rather than through the setters, so no Init runs until the
        /// end of the method.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {


            sX = XmlHelper.AttributeDouble(xn, "StartX", 0.0);
            sY = XmlHelper.AttributeDouble(xn, "StartY", 0.0);
            sZ = XmlHelper.AttributeDouble(xn, "StartZ", 0.0);

            eX = XmlHelper.AttributeDouble(xn, "EndX", 0.0);
            eY = XmlHelper.AttributeDouble(xn, "EndY", 0.0);
            eZ = XmlHelper.AttributeDouble(xn, "EndZ", 0.0);

            startPosition = XmlHelper.AttributeDouble(xn, "StartPos", 0.0);
            endPosition = XmlHelper.AttributeDouble(xn, "EndPos", 0.0);

            // Enum.TryParse sets its out value to the default, Center, when parsing fails, so an
            // unreadable Orientation also falls back to Center.
            measureSide = MeasureSideEnum.Center;

            Enum.TryParse(XmlHelper.Attribute(xn, "Orientation", "Center"), out measureSide);


            var jobNode = xn.SelectSingleNode("Job");
            if (jobNode != null) { base.ReadXML(jobNode); }


            var surveyNode = xn.SelectSingleNode("OffsetMeasurements");
            // Entries are added with Add rather than AddNew, which bypasses the AddingNew handler;
            // this is why SetJob is called explicitly below.
            offsets.Clear();
            if (surveyNode != null)
            {
                OffsetEntry offsetPoint;
                var nodes = surveyNode.SelectNodes("Offset");
                foreach (XmlElement n in nodes)
                {
                    offsetPoint = new OffsetEntry();
                    // The job must be linked before any setter runs, because the DX, DYL and DYR
                    // setters read job values and call Calculate.
                    offsetPoint.SetJob(this);
                    offsetPoint.DX = XmlHelper.AttributeDouble(n, "Position", 0.0);
                    // Order matters because the setter for the measured side subtracts the other
                    // side's stored value. Example: on the Right side, HorizRight 3 is set first,
                    // and HorizLeft 4 is then stored as 4 - 3 = 1.
                    if (measureSide == MeasureSideEnum.Right)
                    {
                        offsetPoint.DYR = XmlHelper.AttributeNullableDouble(n, "HorizRight", null);
                        offsetPoint.DYL = XmlHelper.AttributeNullableDouble(n, "HorizLeft", null);
                    }
                    else
                    {
                        offsetPoint.DYL = XmlHelper.AttributeNullableDouble(n, "HorizLeft", null);
                        offsetPoint.DYR = XmlHelper.AttributeNullableDouble(n, "HorizRight", null);
                    }
                    offsetPoint.DZL = XmlHelper.AttributeDouble(n, "VertLeft", 0.0);
                    offsetPoint.DZR = XmlHelper.AttributeDouble(n, "VertRight", 0.0);
                    offsetPoint.Height = XmlHelper.AttributeNullableDouble(n, "Height", null);
                    offsets.Add(offsetPoint);
                }
            }
            // The entries were calculated during loading with the vectors cached before this read.
            // Forcing Init rebuilds the vectors from the loaded coordinates and recalculates every
            // entry.
            changed = true;
            Init();
        }





        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement(XmlNodeName);
            xw.WriteAttributeString("StartX", this.StartX.ToString());
            xw.WriteAttributeString("StartY", this.StartY.ToString());
            xw.WriteAttributeString("StartZ", this.StartZ.ToString());
            xw.WriteAttributeString("EndX", this.EndX.ToString());
            xw.WriteAttributeString("EndY", this.EndY.ToString());
            xw.WriteAttributeString("EndZ", this.EndZ.ToString());
            xw.WriteAttributeString("StartPos", this.StartPos.ToString());
            xw.WriteAttributeString("EndPos", this.EndPos.ToString());
            xw.WriteAttributeString("Orientation", this.MeasureSide.ToString());
            base.WriteXML(xw);

            xw.WriteStartElement("OffsetMeasurements");
            foreach (OffsetEntry p in this.Offsets)
            {
                xw.WriteStartElement("Offset");
                xw.WriteAttributeString("Position", p.DX.ToString());
                // The DYL and DYR getters return the full distance for the measured side. Example:
                // stored values of 1 left and 3 right on the Right side are written as HorizLeft 4
                // and HorizRight 3, and ReadXML turns them back into 1 and 3.
                if (p.DYL != null) { xw.WriteAttributeString("HorizLeft", p.DYL.ToString()); }
                if (p.DYR != null) { xw.WriteAttributeString("HorizRight", p.DYR.ToString()); }
                xw.WriteAttributeString("VertLeft", p.DZL.ToString());
                xw.WriteAttributeString("VertRight", p.DZR.ToString());
                if (p.Height != null) { xw.WriteAttributeString("Height", p.Height.ToString()); }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }
    }
}

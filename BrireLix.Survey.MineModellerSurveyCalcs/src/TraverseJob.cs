/*
 * Holds an ordered chain of traverse entries, a closure point and one shared set of error
 * tolerances, and accumulates adjustments into each entry's DX, DY and DZ. Calculate must run
 * first: it calculates every entry, then ApplyBowditch clears the adjustments and handles loops.
 * Wherever an entry revisits an earlier station name, that loop's misclosure is spread over the
 * loop's entries, and those legs are flagged so later distance sums skip them. Any gap still left
 * between the closure point and the traverse end point is then spread over the whole chain.
 * ReadXML and WriteXML carry the closure, the tolerances and each entry's stored adjustments and
 * setup job.
 */
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>
    /// Computes a traverse and applies a Bowditch adjustment
    /// </summary>
    public class TraverseJob : SurveyJob
    {
        /// <summary>
        /// The legs list is created with this job as its owner, and Type and Description both start
        /// as the template name.
        /// </summary>
        public TraverseJob()
        {
            LegsField = new TraverseEntryList(this);
            Type = TemplateName;
            Description = TemplateName;
        }
        public const string TemplateName = "Traverse";
        public const string JobTypeName = "Traverse";
        public const string XmlNodeName = "traverseJob";
        public const string XmlLegNodeName = "leg";

        /// <summary>
        /// List order matters: LengthBetweenEntries and LocateBowditchSetup index this list with
        /// each entry's Index, so an entry's Index must equal its position here.
        /// </summary>
        private TraverseEntryList LegsField;
        [TemplateFiller]
        public TraverseEntryList Legs
        {
            get { return LegsField; }
        }

        /// <summary>
        /// The point the end of the traverse is expected to reach; ApplyBowditch overwrites it with
        /// the first peg location when Closed is true, otherwise it keeps whatever was set or read
        /// from XML.
        /// </summary>
        private SPoint3D ClosureField;
        public SPoint3D Closure
        {
            get { return ClosureField; }
            set { ClosureField = value; }
        }
        public double ClosureX
        {
            get { return ClosureField.X; }
            set { ClosureField.X = value; }
        }
        public double ClosureY
        {
            get { return ClosureField.Y; }
            set { ClosureField.Y = value; }
        }
        public double ClosureZ
        {
            get { return ClosureField.Z; }
            set { ClosureField.Z = value; }
        }
        /// <summary>
        /// Survey-frame view of the closure through Peg.CartesianToSurvey; the setter passes both
        /// Cartesian X and Y by ref and writes both back, so setting one survey coordinate can
        /// change both stored components.
        /// </summary>
        public double ClosureSX
        {
            get { return Peg.CartesianToSurvey.AppliedX(ClosureField.X,ClosureField.Y); }
            set
            {
                double x = ClosureField.X, y= ClosureField.Y;
                Peg.CartesianToSurvey.ReverseApplyX(value,ref x,ref y);
                ClosureField.X = x; ClosureField.Y = y;
            }
        }
        public double ClosureSY
        {
            get { return Peg.CartesianToSurvey.AppliedY(ClosureField.X,ClosureField.Y); }
            set
            {
                double x = ClosureField.X, y = ClosureField.Y;
                Peg.CartesianToSurvey.ReverseApplyY(value,ref x,ref y);
                ClosureField.X = x; ClosureField.Y = y;
            }
        }

        /// <summary>
        /// Defaults to true, so a new job makes ApplyBowditch replace the closure with the first
        /// peg location unless Closed is cleared.
        /// </summary>
        private bool ClosedField = true;

        private ErrorTolerances ToleranceField = new ErrorTolerances();
        public ErrorTolerances Tolerances
        {
            get { return ToleranceField; }
            set { ToleranceField = value; }
        }

        /// <summary>
        /// Stops at the first entry that fails; an empty chain counts as within tolerance.
        /// </summary>
        public bool TraverseWithinTolerance()
        {
            foreach (TraverseEntry te in Legs)
            {
                if (!te.WithinTolerance())
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Null only when there are no legs; otherwise it is the last entry's NewPegLocation when
        /// that entry's SetupToNewSD is set, or else its peg location.
        /// </summary>
        public SPoint3D? EndPoint
        {
            get
            {
                SPoint3D? ret = null;
                if (Legs.Count > 0)
                {
                    TraverseEntry te = LegsField[Legs.Count - 1];
                    if (te.SetupJob.SetupToNewSD != null)
                    {
                        ret = te.SetupJob.NewPegLocation;
                    }
                    else
                    {
                        ret = te.Peg.Location;
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// The gap still to close, closure minus end point: closure (100, 200, 50) and end (100.3,
        /// 199.9, 50) give (-0.3, 0.1, 0).
        /// </summary>
        public SPoint3D? BowditchDelta
        {
            get
            {
                SPoint3D? ep = EndPoint;
                if (ep == null)
                {
                    return null;
                }
                else
                {
                    return Closure - ep.Value;
                }
            }
        }
        public bool Closed
        {
            get { return ClosedField; }
            set { ClosedField = value; }
        }
        /// <summary>
        /// Starts from BoundingBox.Null and grows to take in both the peg location and the
        /// corrected location of every entry, so an empty chain returns BoundingBox.Null.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                BoundingBox ret = BoundingBox.Null;
                foreach (TraverseEntry te in Legs)
                {
                    ret.UnionWithSPoint3D(te.Peg.Location);
                    ret.UnionWithSPoint3D(te.CorrectedLocation);
                }
                return ret;
            }
        }
        /// <summary>
        /// Sums each leg's Vector length from first to last, where the leg into entry i is the
        /// Vector of entry i-1, and skips legs whose arriving entry is flagged Loop. With leg
        /// lengths 10, 20 and 30 and no flags, entry 0 to entry 3 gives 60. If first comes after
        /// last, the result is 0.
        /// </summary>
        private double LengthBetweenEntries(TraverseEntry first, TraverseEntry last)
        {
            double ret = 0;
            for (int i = first.Index + 1; i <= last.Index; i++)
            {
                if (!LegsField[i].Loop)
                {
                    ret += LegsField[i - 1].Vector.Value.Length();
                }
            }
            return ret;
        }
        /// <summary>
        /// Walks backwards from the entry before te and returns the nearest earlier entry whose
        /// station name matches case-insensitively, or null when the name has not been visited
        /// before.
        /// </summary>
        private TraverseEntry LocateBowditchSetup(TraverseEntry te)
        {
            for (int i = te.Index - 1; i >= 0; i--)
            {
                TraverseEntry o = LegsField[i];
                if (string.Compare(o.StationName, te.StationName, true) == 0)
                {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Every run rebuilds DX, DY, DZ and Loop from scratch. An empty chain is left untouched.
        /// </summary>
        public void ApplyBowditch()
        {
            if (LegsField.Count == 0)
            {
                return;
            }
            // A closed traverse must finish on its starting peg, so the first peg location becomes
            // the target.
            if (ClosedField)
            {
                ClosureField = LegsField[0].Peg.Location;
            }
            int i,l;
            // The reset stops repeated runs from stacking adjustments and stops old Loop flags
            // from shortening distances.
            foreach (TraverseEntry te in LegsField)
            {
                te.Loop = false;
                te.DX = 0;
                te.DY = 0;
                te.DZ = 0;
            }
            for (i = 0; i < LegsField.Count; i++)
            {
                TraverseEntry te = LegsField[i];
                TraverseEntry bowSetup = LocateBowditchSetup(te);
                if (bowSetup != null)
                {
                    // Earlier minus current, so moving the revisiting entry by the full difference
                    // lands it on the earlier station's position.
                    SPoint3D BowDif = bowSetup.CorrectedLocation - te.CorrectedLocation;
                    double SetuptotalLength = LengthBetweenEntries(bowSetup, te);
                    // A zero-length loop makes every distance inside it zero too, so this guard
                    // turns each shift into zero rather than a division by zero.
                    if (SetuptotalLength == 0)
                    {
                        SetuptotalLength = 1;
                    }
                    // Each entry in the loop moves by its share of distance from the loop start:
                    // with legs of 10 and 30 (total 40) and a difference of (0.4, 0, 0), the
                    // middle entry moves 0.1 and the revisiting entry moves 0.4.
                    for (l = bowSetup.Index + 1; l <= te.Index; l++)
                    {
                        TraverseEntry tel = LegsField[l];
                        double distanceToSegment = LengthBetweenEntries(bowSetup, tel);
                        SPoint3D moveValue = BowDif * (distanceToSegment / SetuptotalLength);
                        tel.DX += moveValue.X;
                        tel.DY += moveValue.Y;
                        tel.DZ += moveValue.Z;
                    }
                    // The flags are set only after this loop is spread, so its own sums still
                    // counted its legs; later loops and the final pass treat these legs as zero
                    // length.
                    for (int j = bowSetup.Index + 1; j <= te.Index; j++)
                    {
                        LegsField[j].Loop = true;
                    }
                }
            }
            // Now adjust according to what is left
            SPoint3D? mis = BowditchDelta;
            // Non-null whenever the chain has entries, which the early return already guarantees.
            if (mis != null)
            {
                TraverseEntry telast = LegsField[LegsField.Count - 1];
                // The last entry's loop adjustment is taken off the remaining misclosure so that
                // the last entry is not moved by the same amount twice.
                mis = new SPoint3D(mis.Value.X - telast.DX, mis.Value.Y - telast.DY, mis.Value.Z - telast.DZ);
                double totalLength = LengthBetweenEntries(LegsField[0], telast);
                if (totalLength == 0)
                {
                    totalLength = 1;
                }
                // Starts at 1 so the first entry stays fixed and the last gets the whole
                // remainder. With a total of 100, a remainder of (0.2, -0.1, 0) gives an entry 25
                // along (0.05, -0.025, 0). Entries inside a loop share the fraction of the loop's
                // start.
                for (i = 1; i < LegsField.Count; i++)
                {
                    TraverseEntry thisLeg = Legs[i];
                    double mir = LengthBetweenEntries(LegsField[0], thisLeg) / totalLength;
                    SPoint3D mo = mis.Value * mir;
                    LegsField[i].DX += mo.X;
                    LegsField[i].DY += mo.Y;
                    LegsField[i].DZ += mo.Z;
                }
            }
        }
        /// <summary>
        /// Performs the required traverse calculations
        /// </summary>
        public void Calculate()
        {
            // Entries are calculated before the adjustment, which reads each entry's Vector and
            // CorrectedLocation.
            foreach (TraverseEntry te in LegsField)
            {
                te.Calculate();
            }
            ApplyBowditch();

        }
        public static TraverseJob FromXml(XmlDocument doc)
        {
            TraverseJob ret = new TraverseJob();
            ret.ReadXML(doc.DocumentElement);
            return ret;
        }

        public override void ReadXML(XmlNode xn)
        {
            // Missing or empty closure attributes read as 0.
            ClosureField.X = XmlHelper.AttributeDouble(xn, "closureX", 0.0);
            ClosureField.Y = XmlHelper.AttributeDouble(xn, "closureY", 0.0);
            ClosureField.Z = XmlHelper.AttributeDouble(xn, "closureZ", 0.0);
            XmlNode xnBase = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (xnBase != null)
            {
                base.ReadXML(xnBase);
            }
            // Without a tolerances element the current tolerance object is kept.
            XmlNode xnTolerance = xn.SelectSingleNode("tolerances");
            if (xnTolerance != null)
            {
                ToleranceField = new ErrorTolerances();
                ToleranceField.ReadXml(xnTolerance);
            }
            // Loading replaces the whole chain instead of appending to it.
            LegsField.Clear();
            foreach (XmlNode xnk in xn.SelectNodes(XmlLegNodeName))
            {
                TraverseEntry te = new TraverseEntry(this);
                // Stored adjustments hold only until the next ApplyBowditch, which resets and
                // recomputes them.
                te.DX = XmlHelper.AttributeDouble(xnk, "dx", 0.0);
                te.DY = XmlHelper.AttributeDouble(xnk, "dy", 0.0);
                te.DZ = XmlHelper.AttributeDouble(xnk, "dz", 0.0);
                te.Create = XmlHelper.AttributeBool(xnk, "create", false);
                XmlNode xnSetup = xnk.SelectSingleNode(DoubleSetupButtonJob.XmlNodeName);
                if (xnSetup != null)
                {
                    te.SetupJob.ReadXML(xnSetup);
                    // Every loaded setup is given the same tolerance object read above, which is
                    // why tolerances must be read before the legs.
                    te.SetupJob.Tolerances = ToleranceField;
                }
                LegsField.Add(te);
            }
        }

        public override void WriteXML(XmlWriter xw)
        {            
            xw.WriteStartElement(XmlNodeName);
            // Attributes must be written before the base and tolerance child elements. ToString
            // uses the current culture, and the comma and dot fallbacks in TryParseDouble let such
            // values read back.
            xw.WriteAttributeString("closureX", ClosureField.X.ToString());
            xw.WriteAttributeString("closureY", ClosureField.Y.ToString());
            xw.WriteAttributeString("closureZ", ClosureField.Z.ToString());
            base.WriteXML(xw);
            ToleranceField.WriteXml(xw);
            foreach (TraverseEntry te in LegsField)
            {
                xw.WriteStartElement(XmlLegNodeName);
                xw.WriteAttributeString("dx",te.DX.ToString());
                xw.WriteAttributeString("dy", te.DY.ToString());
                xw.WriteAttributeString("dz", te.DZ.ToString());
                // Writes True or False, which AttributeBool reads back case-insensitively.
                xw.WriteAttributeString("create", te.Create.ToString());
                te.SetupJob.WriteXML(xw);
                xw.WriteEndElement();
            }
            xw.WriteEndElement();            
        }

        /// <summary>
        /// Only entries where SD and the setup's SetupToNewSD are both set are checked; all others
        /// are passed over, so an empty chain returns true.
        /// </summary>
        public bool AllWithinTolerance()
        {
            foreach (TraverseEntry te in LegsField)
            {
                if (te.SD != null)
                {
                    if (te.SetupJob.SetupToNewSD != null)
                    {
                        if (!te.SetupJob.AllWithinTolerance())
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    }
}

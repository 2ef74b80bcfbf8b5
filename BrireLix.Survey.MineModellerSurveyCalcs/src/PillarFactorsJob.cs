/*
 * Keeps a set of pillar outlines with the layout settings (depth to floor, two pillar-centre
 * distances, pillar height, blast damage depth) and turns them into per-pillar safety factors and
 * extraction percentages plus job totals. Calculate passes the settings into each
 * PillarFactors.Calculate and sums the results. The totals are stored fields, so Calculate has to
 * be called again after any setting or pillar changes. Pillar outlines are saved as an identifier
 * attribute and geometry text and are rebuilt on load with Geometry.FromWKT; the planned,
 * over-mined and under-mined geometries of each pillar are not saved.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class PillarFactorsJob:SurveyJob
    {
        private List<PillarFactors> pillars=new List<PillarFactors>();
        public IList<PillarFactors> Pillars
        {
            get { return pillars; }
        }

        private double mDepthToFloor;
        public double DepthToFloor
        {
            get { return mDepthToFloor; }
            set { mDepthToFloor = value; }
        }

        private double mPillarCentre1Distance;
        public double PillarCentre1Distance
        {
            get { return mPillarCentre1Distance; }
            set { mPillarCentre1Distance = value; }
        }

        private double mPillarCentre2Distance;
        public double PillarCentre2Distance
        {
            get { return mPillarCentre2Distance; }
            set { mPillarCentre2Distance = value; }
        }

        private double mPillarHeight;
        public double PillarHeight
        {
            get { return mPillarHeight; }
            set { mPillarHeight = value; }
        }

        private double mBlastDamageDepth;
        public double BlastDamageDepth
        {
            get { return mBlastDamageDepth; }
            set { mBlastDamageDepth = value; }
        }

        /// <summary>
        /// Cached totals, only correct after the last Calculate call.
        /// </summary>
        private double mTotalOverMined;
        private double mTotalUnderMined;
        private double mTotalArea;
        private double mTotalPlanned;
        private double mExtractionPercentage;

        public double TotalOverMined
        {
            get { return mTotalOverMined; }
        }

        public double TotalUnderMined
        {
            get { return mTotalUnderMined; }
        }

        public double TotalArea
        {
            get { return mTotalArea; }
        }

        public double TotalPlanned
        {
            get { return mTotalPlanned; }
        }

        public double ExtractionPercentage
        {
            get { return mExtractionPercentage; }
        }

        /// <summary>
        /// Emptying the list and recalculating leaves every total and the extraction percentage at
        /// zero.
        /// </summary>
        public void Clear()
        {
            pillars.Clear();
            Calculate();
        }

        public void Calculate()
        {
            // Totals are reset first because the loop only adds to them.
            mTotalArea = 0;
            mTotalOverMined = 0;
            mTotalUnderMined = 0;
            mTotalPlanned = 0;

            foreach (PillarFactors pf in pillars)
            {
                // Each pillar recomputes from the same job settings before its areas are summed,
                // so the order of pillars does not matter.
                pf.Calculate(mDepthToFloor, mPillarCentre1Distance, mPillarCentre2Distance, mPillarHeight, mBlastDamageDepth);
                mTotalArea += pf.Area;
                mTotalOverMined += pf.OverMinedArea;
                mTotalUnderMined += pf.UnderMinedArea;
                mTotalPlanned += pf.PlannedArea;
            }
            // Ratio of summed pillar area to summed planned area: pillars totalling 40 against 200
            // planned give 20. No planned area gives 0 instead of a division by zero.
            if (mTotalPlanned > 0)
                mExtractionPercentage = 100.0 * mTotalArea / mTotalPlanned;
            else
                mExtractionPercentage = 0;
        }

        /// <summary>
        /// Base settings come from a SurveyJob child when there is one; missing numeric attributes
        /// become 0. TotalPlanned and ExtractionPercentage are not read and keep their old values
        /// until Calculate runs.
        /// </summary>
        public override void ReadXML(XmlNode xn)
        {
            XmlNode settings = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (settings != null)
                base.ReadXML(settings);

            mDepthToFloor = XmlHelper.AttributeDouble(xn, "DepthToFloor", 0.0);
            mPillarCentre1Distance = XmlHelper.AttributeDouble(xn, "PillarCentre1Distance", 0.0);
            mPillarCentre2Distance = XmlHelper.AttributeDouble(xn, "PillarCentre2Distance", 0.0);
            mPillarHeight = XmlHelper.AttributeDouble(xn, "PillarHeight", 0.0);
            mBlastDamageDepth = XmlHelper.AttributeDouble(xn, "BlastDamageDepth", 0.0);
            mTotalArea = XmlHelper.AttributeDouble(xn, "TotalArea", 0.0);
            mTotalOverMined = XmlHelper.AttributeDouble(xn, "TotalOverMined", 0.0);
            mTotalUnderMined = XmlHelper.AttributeDouble(xn, "TotalUnderMined", 0.0);

            // The list is replaced, not merged; a Pillar with blank text keeps a null Geometry,
            // and a missing Identifier becomes 0.
            pillars.Clear();
            XmlNode pillarsNode = xn.SelectSingleNode("Pillars");
            if (pillarsNode != null)
            {
                foreach (XmlNode xn1 in pillarsNode.SelectNodes("Pillar"))
                {
                    PillarFactors pfactor = new PillarFactors();
                    pfactor.ID = XmlHelper.AttributeInt(xn1, "Identifier", 0);
                    string wktData = xn1.InnerText.Trim();
                    if (!string.IsNullOrEmpty(wktData))
                        pfactor.Geometry = Geometry.FromWKT(wktData);
                    pillars.Add(pfactor);
                }
            }
        }

        /// <summary>
        /// Totals are written as they stand, so call Calculate first if they should match the
        /// pillars.
        /// </summary>
        public override void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("Settings");
            xw.WriteAttributeString("DepthToFloor", mDepthToFloor.ToString());
            xw.WriteAttributeString("PillarCentre1Distance", mPillarCentre1Distance.ToString());
            xw.WriteAttributeString("PillarCentre2Distance", mPillarCentre2Distance.ToString());
            xw.WriteAttributeString("PillarHeight", mPillarHeight.ToString());
            xw.WriteAttributeString("BlastDamageDepth", mBlastDamageDepth.ToString());
            xw.WriteAttributeString("TotalArea", mTotalArea.ToString());
            xw.WriteAttributeString("TotalOverMined", mTotalOverMined.ToString());
            xw.WriteAttributeString("TotalUnderMined", mTotalUnderMined.ToString());
            base.WriteXML(xw);

            xw.WriteStartElement("Pillars");
            foreach (PillarFactors pfactor in pillars)
            {
                xw.WriteStartElement("Pillar");
                xw.WriteAttributeString("Identifier", pfactor.ID.ToString());
                // A pillar without geometry is written as an empty element carrying only its
                // identifier.
                if (pfactor.Geometry != null)
                    xw.WriteString(pfactor.Geometry.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// One pillar: its outline in Geometry, plus planned, over-mined and under-mined geometries
        /// that callers add to the lists. Calculate fills the safety factor and area fields; until
        /// then they read 0.
        /// </summary>
        public class PillarFactors
        {
            private object externalGeometry;
            /// <summary>
            /// Used to store external geometry for the pillar which has no implication on the calculations.
            /// </summary>
            public object ExternalGeometry
            {
                get { return externalGeometry; }
                set { externalGeometry = value; }
            }
            private long mID;
            public long ID
            {
                get { return mID; }
                set { mID = value; }
            }
            private Geometry mGeometry;
            public Geometry Geometry
            {
                get { return mGeometry; }
                set { mGeometry = value; }
            }

            private List<Geometry> mPlanned = new List<Geometry>();
            private List<Geometry> mOverMined = new List<Geometry>();
            private List<Geometry> mUnderMined = new List<Geometry>();

            public IList<Geometry> Planned
            {
                get { return mPlanned; }
            }

            public IList<Geometry> OverMined
            {
                get { return mOverMined; }
            }

            public IList<Geometry> UnderMined
            {
                get { return mUnderMined; }
            }

            /// <summary>
            /// Perimeter and Area are read from Geometry each time, so both need a Geometry set.
            /// </summary>
            public double Perimeter
            {
                get { return mGeometry.Length(); }
            }

            public double Area
            {
                get { return mGeometry.Area(); }
            }

            /// <summary>
            /// Settable, but the next Calculate overwrites it with the sum of the UnderMined areas;
            /// the same holds for OverMinedArea.
            /// </summary>
            private double mUnderMinedArea;
            public double UnderMinedArea
            {
                get { return mUnderMinedArea; }
                set { mUnderMinedArea = value; }
            }

            private double mOverMinedArea;
            public double OverMinedArea
            {
                get { return mOverMinedArea; }
                set { mOverMinedArea = value; }
            }

            private double mPlannedArea;
            public double PlannedArea
            {
                get { return mPlannedArea; }
            }

            private double mSalamonSafety;
            public double SalamonSafety
            {
                get { return mSalamonSafety; }
            }

            private double mBieniawskiSafety;
            public double BieniawskiSafety
            {
                get { return mBieniawskiSafety; }
            }

            private double mSquatSafety;
            public double SquatSafety
            {
                get { return mSquatSafety; }
            }

            private double mVanDerMerweSafety;
            public double VanDerMerweSafety
            {
                get { return mVanDerMerweSafety; }
            }

            private double mExtractionPercentage;
            public double ExtractionPercentage
            {
                get { return mExtractionPercentage; }
            }

            /// <summary>
            /// Arguments arrive in the job's order: depth to floor, the two centre distances,
            /// pillar height and blast damage depth. Nothing is guarded, so a zero area, perimeter
            /// or height yields infinite or NaN doubles rather than an exception.
            /// </summary>
            public void Calculate(double H, double C1, double C2, double h, double bdd)
            {
                // Load on the pillar, scaling depth by the two centre distances over the pillar's
                // own area: H 1000, C1 and C2 of 20 and Area 100 give 25 × 1000 × 400 / 100 = 100
                // 000.
                double W = 25.0 * H * C1 * C2 / Area;

                double w0 = Area;
                double p = Perimeter;
                // Effective width from area and perimeter: a 10 × 10 square gives 4 × 100 / 40 =
                // 10, its side, and a 10 × 20 rectangle gives 800 / 60 ≈ 13.33.
                double w = 4.0 * w0 / p;

                double salanWS = 7176.0 * Math.Pow(w, 0.46) / Math.Pow(h, 0.66);
                double bienWS = 4300.0 * (0.64 + 0.36 * w / h);
                double squatWS = 7176.0 * (Math.Pow(5.0, 0.5933) / Math.Pow(w0 * h, 0.0667)) * ((1.0 - 0.76268) * (Math.Pow((w / h) / 5.0, 2.5) - 1.0) + 1.0);
                double vdmWS = 6600.0 * Math.Pow(w, 0.5) / Math.Pow(h, 0.7);

                // Each safety factor is its strength estimate divided by the same load W.
                mSalamonSafety = salanWS / W;
                mBieniawskiSafety = bienWS / W;
                mSquatSafety = squatWS / W;
                mVanDerMerweSafety = vdmWS / W;

                // Only the Salamon factor is scaled down for blast damage: with w 10 and bdd 0.5 it
                // is multiplied by 0.9^2.46 ≈ 0.772, while a bdd of zero or less leaves it unchanged.
                if (bdd > 0)
                {
                    mSalamonSafety *= Math.Pow(1.0 - 2.0 * bdd / w, 2.46);
                }

                mOverMinedArea = 0.0;
                foreach (Geometry geom in OverMined)
                    mOverMinedArea += geom.Area();

                mUnderMinedArea = 0.0;
                foreach (Geometry geom in UnderMined)
                    mUnderMinedArea += geom.Area();

                mPlannedArea = 0.0;
                foreach (Geometry geom in Planned)
                    mPlannedArea += geom.Area();

                // Per-pillar extraction is the pillar's own area over its planned area: 100 over
                // 400 gives 25, and with nothing planned it is 0.
                if (mPlannedArea > 0)
                    mExtractionPercentage = 100.0 * w0 / mPlannedArea;
                else
                    mExtractionPercentage = 0.0;
            }
        }

        /// <summary>
        /// One entry per safety factor computed by PillarFactors, plus None.
        /// </summary>
        public enum PillarSafetyFactorEnum
        {
            None,
            SalamonMunro,
            Bieniawski,
            SquatPillar,
            VanDerMerwe
        }

    }
}

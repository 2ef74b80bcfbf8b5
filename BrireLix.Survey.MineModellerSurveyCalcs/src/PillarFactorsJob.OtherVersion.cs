/*
 * Computes pillar safety factors and area totals for a set of pillar outlines, and stores the job
 * as XML. The job holds five shared inputs. Calculate passes these inputs to each PillarFactors,
 * which works out its own factors and areas from its geometry, and then sums those areas into job
 * totals and an extraction percentage. Results change only when Calculate runs, so it must be
 * called again after inputs, geometry or lists change.
 */
using System.Collections.Generic;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class PillarFactorsJob : SurveyJob
    {
        /// <summary>
        /// Exposed through Pillars as a live list; adding or removing pillars does not update the
        /// totals until Calculate runs.
        /// </summary>
        readonly List<PillarFactors> _Pillars = new List<PillarFactors>();
        private double _DepthToFloor;
        private double _PillarCentre1Distance;
        private double _PillarCentre2Distance;
        private double _PillarHeight;
        private double _BlastDamageDepth;

        /// <summary>
        /// These have no setters, so only Calculate, ReadXML and Clear change them.
        /// </summary>
        private double _TotalArea;
        private double _TotalOverMined;
        private double _TotalUnderMined;
        private double _TotalPlanned;
        private double _ExtractionPercentage;

        #region Properties

        public IList<PillarFactors> Pillars
        {
            get { return _Pillars; }
        }

        public double DepthToFloor
        {
            get
            {
                return _DepthToFloor;
            }

            set
            {
                _DepthToFloor = value;
            }
        }

        public double PillarCentre1Distance
        {
            get
            {
                return _PillarCentre1Distance;
            }

            set
            {
                _PillarCentre1Distance = value;
            }
        }

        public double PillarCentre2Distance
        {
            get
            {
                return _PillarCentre2Distance;
            }

            set
            {
                _PillarCentre2Distance = value;
            }
        }

        public double PillarHeight
        {
            get
            {
                return _PillarHeight;
            }

            set
            {
                _PillarHeight = value;
            }
        }

        public double BlastDamageDepth
        {
            get
            {
                return _BlastDamageDepth;
            }

            set
            {
                _BlastDamageDepth = value;
            }
        }

        public double TotalOverMined
        {
            get
            {
                return _TotalOverMined;
            }
        }

        public double TotalUnderMined
        {
            get
            {
                return _TotalUnderMined;
            }
        }

        public double TotalArea
        {
            get
            {
                return _TotalArea;
            }
        }

        public double TotalPlanned
        {
            get
            {
                return _TotalPlanned;
            }
        }

        public double ExtractionPercentage
        {
            get
            {
                return _ExtractionPercentage;
            }
        }

        #endregion

        #region Functions

        public PillarFactorsJob()
        {

		}

		/// <summary>
		/// Emptying the list first means Calculate's loop runs zero times, leaving every total and
		/// the extraction percentage at 0.
		/// </summary>
		public void Clear()
		{
			_Pillars.Clear();
			Calculate();
		}

        /// <summary>
        /// The four totals are zeroed first because the loop only adds to them; without this a
        /// second call would double them.
        /// </summary>
        public void Calculate()
        {
			_TotalArea = 0;
			_TotalOverMined = 0;
			_TotalUnderMined = 0;
			_TotalPlanned = 0;

			foreach (PillarFactors pf in _Pillars)
            {
                // Argument order matters: depth to floor is H, the two centre distances are C1 and
                // C2, pillar height is h and blast damage depth is bdd.
                pf.Calculate(_DepthToFloor, _PillarCentre1Distance, _PillarCentre2Distance, _PillarHeight, _BlastDamageDepth);
				_TotalArea += pf.Area;
				_TotalOverMined += pf.OverMinedArea;
				_TotalUnderMined += pf.UnderMinedArea;
				_TotalPlanned += pf.PlannedArea;
			}
			// Gives the pillar area as a percentage of the planned area, guarded against a zero or
			// negative plan. Example: pillars of area 30 and 20 with planned areas 40 and 60 give
			// 100 × 50 / 100 = 50.
			if (_TotalPlanned > 0)
				_ExtractionPercentage = 100.0 * _TotalArea / _TotalPlanned;
			else
				_ExtractionPercentage = 0;
		}

        #endregion Functions

        #region Xml Serialisation

        /// <summary>
        /// One pillar: its outline in Geometry, three lists of planned, over-mined and under-mined
        /// shapes, and the results of the last Calculate. Perimeter and Area are measured from
        /// Geometry on every read, so Geometry must be set before either is used.
        /// </summary>
        public class PillarFactors
        {
			readonly List<Geometry> _Planned = new List<Geometry>();
			readonly List<Geometry> _OverMined = new List<Geometry>();
			readonly List<Geometry> _UnderMined = new List<Geometry>();

            private object _ExternalGeometry;
			private long _ID;
			private Geometry _Geometry;

			private double _UnderMinedArea;
			private double _OverMinedArea;

			private double _SalamonSafety;
            private double _BieniawskiSafety;
            private double _SquatSafety;
            private double _VanDerMerweSafety;
            private double _ExtractionPercentage;

            #region Properties

            public object ExternalGeometry
            {
                get
                {
                    return _ExternalGeometry;
                }
                set
                {
                    _ExternalGeometry = value;
                }
            }


            public long ID
            {
                get
                {
                    return _ID;
                }
                set
                {
                    _ID = value;
                }
            }

            public Geometry Geometry
            {
                get
                {
                    return _Geometry;
                }
                set
                {
                    _Geometry = value;
                }
            }

			public IList<Geometry> Planned
            {
                get
                {
                    return _Planned;
                }
            }

			public IList<Geometry> OverMined
            {
                get
                {
                    return _OverMined;
                }
            }

			public IList<Geometry> UnderMined
            {
                get
                {
                    return _UnderMined;
                }
            }

			public double Perimeter
            {
                get
                {
                    return _Geometry.Length();
                }
            }

			public double Area
            {
                get
                {
                    return _Geometry.Area();
                }
            }

            /// <summary>
            /// Both this and OverMinedArea can be set, but each Calculate replaces them with the
            /// summed areas of UnderMined and OverMined.
            /// </summary>
            public double UnderMinedArea
            {
                get
                {
                    return _UnderMinedArea;
                }
                set
                {
                    _UnderMinedArea = value;
                }
            }
			
			public double OverMinedArea
            {
                get
                {
                    return _OverMinedArea;
                }
                set
                {
					_OverMinedArea = value;
                }
            }

            public double PlannedArea
            {
                get
                {
                    return _PlannedArea;
                }
            }

			double _PlannedArea;

            public double SalamonSafety
            {
                get
                {
                    return _SalamonSafety;
                }
            }

            public double BieniawskiSafety
            {
                get
                {
                    return _BieniawskiSafety;
                }
            }

            public double SquatSafety
            {
                get
                {
                    return _SquatSafety;
                }
            }

            public double VanDerMerweSafety
            {
                get
                {
                    return _VanDerMerweSafety;
                }
            }

            public double ExtractionPercentage
            {
                get
                {
                    return _ExtractionPercentage;
                }
            }

            #endregion

            #region Functions

            /// <summary>
            /// P2 is 25 × H × C1 × C2 divided by the pillar area, and each safety factor is a
            /// strength divided by P2. _Perimeter4_by_Area is 4A/P, which for a square of side w
            /// equals w: a 10 × 10 pillar gives 4 × 100 / 40 = 10. With H 500 and C1 = C2 = 20 that
            /// pillar gets P2 = 25 × 500 × 400 / 100 = 50000. A zero Area or Perimeter yields
            /// infinities or NaN, not an exception.
            /// </summary>
            public void Calculate(double H, double C1, double C2, double h, double bdd)
			{				
				double P2 = 25.0 * H * C1 * C2 / Area;

				double _Perimeter4_by_Area = 4.0 * Area / Perimeter;

				// For the 10-wide pillar with h 2, the Bieniawski strength is 4300 × (0.64 + 0.36
				// × 10 / 2) = 10492, giving a safety factor of 10492 / 50000 ≈ 0.21.
				double  SMfactor = 7176.0*System.Math.Pow(_Perimeter4_by_Area, 0.46)/System.Math.Pow(h, 0.66);
				double  BIEfactor = 4300.0*(0.64+0.36*_Perimeter4_by_Area/h);
				// This strength also uses Area × h; when width / h is exactly 5, its bracketed
				// term equals 1.
				double  SQUATfactor =  7176.0*(System.Math.Pow(5.0, 0.5933)/System.Math.Pow((Area*h), 0.0667))*(0.23732000000000003*(System.Math.Pow((_Perimeter4_by_Area/h/5.0),2.5)-1.0)+1.0);
				double vanDerMerwe_Strength = 6600.0 * System.Math.Pow(_Perimeter4_by_Area, 0.5) / System.Math.Pow(h, 0.7);

				_SalamonSafety = SMfactor / P2;
				_BieniawskiSafety = BIEfactor / P2;
				_SquatSafety = SQUATfactor / P2;
				_VanDerMerweSafety = vanDerMerwe_Strength / P2;

				// Blast Damage Adjustment
				if (bdd > 0)
				{
					// Only the Salamon factor is scaled down for blast damage. With width 10 and bdd
					// 1 it is multiplied by 0.8^2.46.
					_SalamonSafety *= System.Math.Pow(1 - 2 * bdd / _Perimeter4_by_Area, 2.46);
				}


				// Each area sum is reset before summing, so repeated calls do not pile up, and an
				// empty list leaves its sum at 0.
				_OverMinedArea = 0;
				foreach (Geometry g in OverMined)
				{
					_OverMinedArea += g.Area();
				}

				_UnderMinedArea = 0;
				foreach (Geometry g in UnderMined)
				{
					_UnderMinedArea += g.Area();
				}

				_PlannedArea = 0;
				foreach (Geometry g in Planned)
				{
					_PlannedArea += g.Area();
				}
				// As at job level, a pillar with no planned area gets 0 instead of a division by
				// zero.
				if (_PlannedArea > 0)
					_ExtractionPercentage = 100.0 * Area / _PlannedArea;
				else
					_ExtractionPercentage = 0;
			}


			#endregion Functions
		}

		public enum PillarSafetyFactorEnum
		{
			None,
			SalamonMunro,
			Bieniawski,
			SquatPillar,
			VanDerMerwe
		}

		/// <summary>
		/// xn must be the job element itself: the inputs and totals are its attributes, and the
		/// common job data sits in a child named by SurveyJob.XmlNodeName, which is read only when
		/// present. Only ID and outline are kept per pillar, so each PillarFactors starts with
		/// empty lists.
		/// </summary>
		public override void ReadXML(System.Xml.XmlNode xn)
        {
            System.Xml.XmlNode tempNode = xn.SelectSingleNode(SurveyJob.XmlNodeName);
            if (tempNode != null)
                base.ReadXML(tempNode);

            _DepthToFloor = XmlHelper.AttributeDouble(xn, "DepthToFloor", 0);
            _PillarCentre1Distance = XmlHelper.AttributeDouble(xn, "PillarCentre1Distance", 0);
            _PillarCentre2Distance = XmlHelper.AttributeDouble(xn, "PillarCentre2Distance", 0);
            _PillarHeight = XmlHelper.AttributeDouble(xn, "PillarHeight", 0);
            _BlastDamageDepth = XmlHelper.AttributeDouble(xn, "BlastDamageDepth", 0);
            _TotalArea = XmlHelper.AttributeDouble(xn, "TotalArea", 0);
            _TotalOverMined = XmlHelper.AttributeDouble(xn, "TotalOverMined", 0);
            _TotalUnderMined = XmlHelper.AttributeDouble(xn, "TotalUnderMined", 0);




			// Clearing first makes reading into an existing job replace its pillars rather than
			// append to them.
			_Pillars.Clear();
			System.Xml.XmlNode pillarsNode = xn.SelectSingleNode("Pillars");
			if (pillarsNode != null)
			{
				foreach (System.Xml.XmlNode pillarNode in pillarsNode.SelectNodes("Pillar"))
				{
					PillarFactors pillarFactors = new PillarFactors();
					pillarFactors.ID = XmlHelper.AttributeInt(pillarNode, "ID", 0);

					// The element's text is the outline, matching what WriteXML writes from
					// Geometry.ToString().
					string wkt = pillarNode.InnerText.Trim();
					if (wkt != null)
					{
						pillarFactors.Geometry = Geometry.FromWKT(wkt);
					}

					_Pillars.Add(pillarFactors);
				}
			}

        }

        /// <summary>
        /// All attributes are written before base.WriteXML and the Pillars element, since XmlWriter
        /// accepts attributes only before an element's content. The layout mirrors ReadXML.
        /// </summary>
        public override void WriteXML(System.Xml.XmlWriter xw)
        {
            xw.WriteStartElement("PillarFactorsJob");
            xw.WriteAttributeString("DepthToFloor", _DepthToFloor.ToString());
            xw.WriteAttributeString("PillarCentre1Distance", _PillarCentre1Distance.ToString());
            xw.WriteAttributeString("PillarCentre2Distance", _PillarCentre2Distance.ToString());
            xw.WriteAttributeString("PillarHeight", _PillarHeight.ToString());
            xw.WriteAttributeString("BlastDamageDepth", _BlastDamageDepth.ToString());
            xw.WriteAttributeString("TotalArea", _TotalArea.ToString());
            xw.WriteAttributeString("TotalOverMined", _TotalOverMined.ToString());
            xw.WriteAttributeString("TotalUnderMined", _TotalUnderMined.ToString());
            base.WriteXML(xw);
            xw.WriteStartElement("Pillars");
            foreach (PillarFactors pillarFactors in _Pillars)
            {
                xw.WriteStartElement("Pillar");
				xw.WriteAttributeString("ID", pillarFactors.ID.ToString());

				// A pillar with no geometry is written as an empty Pillar element.
				if (pillarFactors.Geometry != null)
				{
					xw.WriteString(pillarFactors.Geometry.ToString());
				}

				xw.WriteEndElement();
            }
            xw.WriteEndElement();
            // Closes the PillarFactorsJob element; the line before closed Pillars.
            xw.WriteEndElement();
        }



        #endregion

    }

}

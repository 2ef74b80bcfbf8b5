/*
 * Models gyro transit readings and traverse legs for report templates. TransitGyroItemList numbers
 * each new reading and carries an earlier amplitude forward. A traverse is an ordered list of
 * TraverseEntry legs belonging to a TraverseJob; each leg wraps a DoubleSetupButtonJob whose setup
 * peg is its station. Each leg works out its vector, distances and angles from its position in the
 * job's Legs list. Calculate moves each leg's computed new peg location and its backsight into the
 * next leg, and TraverseEntryList runs the job's Calculate after every list change so the whole
 * chain is updated.
 */
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;
using System.ComponentModel;
using System.Linq;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    #region gyro jobs

    public class TransitGyroItem
    {
        int number;
        double? transitTime;
        double? swingTime;
        double? timeDifference;
        double? amplitude;
        double? meanAmplitude;

        public TransitGyroItem()
        {
        }

        [TemplateFiller]
        public int Number
        {
            get { return number; }
            set { number = value; }
        }

        /// <summary>
        /// gets or sets the Transit Time (degrees)
        /// </summary>
        [TemplateFiller]
        public double? TransitTime
        {
            get { return transitTime; }
            set { transitTime = value; }
        }
        /// <summary>
        /// gets or sets the Transit Time (deg:min:sec)
        /// </summary>
        [TemplateFiller]
        public string TransitTimeDMS
        {
            get { return transitTime.WriteDMS(); }
            set { transitTime = value.ReadDMS(); }
        }
        /// <summary>
        /// gets or sets the Swing Time (degrees)
        /// </summary>
        [TemplateFiller]
        public double? SwingTime
        {
            get { return swingTime; }
            set { swingTime = value; }
        }
        /// <summary>
        /// gets the Swing Time (deg:min:sec)
        /// </summary>
        [TemplateFiller]
        public string SwingTimeDMS
        {
            get { return swingTime.WriteDMS(); }
        }

        /// <summary>
        /// gets or sets the Time Difference (degrees)
        /// </summary>
        [TemplateFiller]
        public double? TimeDifference
        {
            get { return timeDifference; }
            set { timeDifference = value; }
        }
        /// <summary>
        /// gets the Time Difference (deg:min:sec)
        /// </summary>
        [TemplateFiller]
        public string TimeDifferenceDMS
        {
            get { return timeDifference.WriteDMS(); }
        }

        /// <summary>
        /// gets or sets the amplitude (degrees)
        /// </summary>
        [TemplateFiller]
        public double? Amplitude
        {
            get { return amplitude; }
            set { amplitude = value; }
        }
        /// <summary>
        /// gets or sets the mean amplitude (degrees)
        /// </summary>

        [TemplateFiller]
        public double? MeanAmplitude
        {
            get { return meanAmplitude; }
            set { meanAmplitude = value; }
        }
    }

    public class TransitGyroItemList : BindingList<TransitGyroItem>
    {
        public TransitGyroItemList() { }

        /// <summary>
        /// Runs when the list creates a new item; the object placed in e.NewObject is the one the
        /// list adds.
        /// </summary>
        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            int count = this.Count;
            double? amp = null;
            // The amplitude is copied from the second-to-last reading, and only once two or more
            // readings exist; with three readings, the new one is number 4 and takes its amplitude
            // from reading 2.
            if(count > 1)
            {
                amp = this[count - 2].Amplitude; 
            }
            var newitem = new TransitGyroItem();
            newitem.Number = count + 1;
            newitem.Amplitude = amp;
            e.NewObject = newitem;
            base.OnAddingNew(e);
        }
    }


    #endregion

    #region traverse
    /// <summary>
    /// One station of a traverse. Its position, backsight and measured new peg all live in the
    /// wrapped setup job, and its place in the chain is found by looking up this entry in the
    /// owning job's Legs.
    /// </summary>
    public class TraverseEntry
    {
        TraverseJob m_job = null;
        /// <summary>
        /// A new setup peg is made here, so Peg and the station properties can be used before any
        /// data is loaded.
        /// </summary>
        DoubleSetupButtonJob m_setup = new DoubleSetupButtonJob() { SetupPeg = new Peg() };
        bool m_create = false;
        bool m_loop = false;

        //gyro entries
        double m_dx = 0.0;
        double m_dy = 0.0;
        double m_dz = 0.0;


        /// <summary>
        /// Tolerances and surveyor are copied from the job only once, at construction; an entry
        /// with no job keeps the setup job's own defaults.
        /// </summary>
        public TraverseEntry(TraverseJob job)
        {
            m_job = job;
            if (m_job != null)
            {
                m_setup.Tolerances = m_job.Tolerances;
                m_setup.Surveyor = job.Surveyor;
            }
        }

        public TraverseJob Job
        {
            get { return m_job; }
        }

        [TemplateFiller]
        public DoubleSetupButtonJob SetupJob
        {
            get { return m_setup; }
        }

        [TemplateFiller]
        public Peg BackSightPeg
        {
            get { return m_setup.BackSightPeg; }
            set { m_setup.BackSightPeg = value; }
        }

        public bool WithinTolerance()
        {
            // A leg with no backsight, such as the first station, always counts as within
            // tolerance.
            return BackSightPeg == null || m_setup.AllWithinTolerance();
        }

        [TemplateFiller]
        public Peg Peg { get { return m_setup.SetupPeg; } }

        [TemplateFiller]
        public string StationName
        {
            get { return Peg.Name; }
            set { Peg.Name = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double X
        {
            get { return Peg.X; }
            set { Peg.X = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double Y
        {
            get { return Peg.Y; }
            set { Peg.Y = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double Z
        {
            get { return Peg.Z; }
            set { Peg.Z = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double SX
        {
            get { return Peg.SX; }
            set { Peg.SX = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double SY
        {
            get { return Peg.SY; }
            set { Peg.SY = value; }
        }

        /// <summary>
        /// gets or sets the gyro easting correction that is applied
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double DX
        {
            get { return m_dx; }
            set { m_dx = value; }
        }

        /// <summary>
        /// gets or sets the gyro norting correction that is applied
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double DY
        {
            get { return m_dy; }
            set { m_dy = value; }
        }

        /// <summary>
        /// gets or sets the gyro z correction that is applied
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double DZ
        {
            get { return m_dz; }
            set { m_dz = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double CorrectedX { get { return X + m_dx; } }
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double CorrectedY { get { return Y + m_dy; } }
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double CorrectedZ { get { return Z + m_dz; } }

        /// <summary>
        /// Passes the corrected X and Y through the peg's CartesianToSurvey transform, so the
        /// survey coordinates include the gyro corrections.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double CorrectedSX { get { return Peg.CartesianToSurvey.AppliedX(X + m_dx, Y + m_dy); } }
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double CorrectedSY { get { return Peg.CartesianToSurvey.AppliedY(X + m_dx, Y + m_dy); } }

        public SPoint3D CorrectedLocation { get { return new SPoint3D(CorrectedX, CorrectedY, CorrectedZ); } }

        [TemplateFiller(RenderType.DMS)]
        public double? VA
        {
            get
            {
                var v = Vector;
                if (v == null) return null;
                // Ninety minus the zenith angle of the leg vector, with negative results wrapped
                // by 360 in AdjustBearing.
                return AdjustBearing(90.0 - v.Value.ZenithDegrees());
            }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? SD
        {
            get
            {
                var v = Vector;
                if (v == null) return null;
                return v.Value.Length();
            }
        }
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? HD
        {
            get
            {
                var v = Vector;
                if (v == null) return null;
                return v.Value.Project().Length();
            }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? CorrectedSD
        {
            get
            {
                var v = CorrectedVector;
                if (v == null) return null;
                return v.Value.Length();
            }
        }
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Decimal)]
        public double? CorrectedHD
        {
            get
            {
                var v = CorrectedVector;
                if (v == null) return null;
                return v.Value.Project().Length();
            }
        }

        /// <summary>
        /// Adds 360 only once and only to negative values, so an input of -30 becomes 330 and
        /// values of 360 or above pass through unchanged.
        /// </summary>
        private static double AdjustBearing(double value)
        {
            if (value < 0.0)
                value += 360.0;
            return value;
        }

        [TemplateFiller(RenderType = RenderType.DMS)]
        public double? HA
        {
            get
            {
                var v = Vector;
                if (v == null) return null;
                // Ninety minus the azimuth of the leg vector, so an azimuth of 120 gives -30,
                // which is then wrapped to 330.
                return AdjustBearing(90.0 - v.Value.AzimuthDegrees());
            }
        }

        [TemplateFiller(RenderType = RenderType.DMS)]
        public double? CorrectedVA
        {
            get
            {
                var v = CorrectedVector;
                if (v == null) return null;
                return AdjustBearing(90.0 - v.Value.ZenithDegrees());
            }
        }
        [TemplateFiller(RenderType = RenderType.DMS)]
        public double? CorrectedHA
        {
            get
            {
                var v = CorrectedVector;
                if (v == null) return null;
                return AdjustBearing(90.0 - v.Value.AzimuthDegrees());
            }
        }
        /// <summary>
        /// gets the leg's number as referenced from the first leg of the job.
        /// unit numbering so the first leg is leg 1.
        /// </summary>
        [TemplateFiller]
        public int Number
        {
            get { return this.Index + 1; }
        }
        /// <summary>
        /// gets the leg's index as referenced from the first leg of the job.
        /// zero based numbering, so the first leg is leg 0.
        /// </summary>
        [TemplateFiller]
        public int Index
        {
            get
            {
                if (m_job == null) return -1;
                // A linear search of the job's legs, so an entry that is not in its job's list
                // gives -1.
                return m_job.Legs.IndexOf(this);
            }
        }
        public SPoint3D? Vector
        {
            get
            {
                if (m_job == null) return null;
                var indx = Index;
                // Every leg but the last points to the next leg's peg. The last leg instead points
                // to the new peg its setup job measured, and is null until that peg has a
                // location.
                if (indx < m_job.Legs.Count - 1 && indx >= 0)
                    return m_job.Legs[indx + 1].Peg.Location - this.Peg.Location;
                else if (indx >= 0 && indx == m_job.Legs.Count - 1)
                {
                    var la = m_job.Legs[indx];
                    var loc = la.m_setup.NewPegLocation;
                    if (loc == null) return null;

                    return loc.Value - la.Peg.Location;
                }
                else return null;
            }
        }

        public SPoint3D? CorrectedVector
        {
            get
            {
                if (m_job == null) return null;
                var indx = Index;

                // Uses the corrected locations of this leg and the next, so the last leg, which
                // has no next leg, always gets null.
                if (indx < m_job.Legs.Count - 1 && indx >= 0)
                    return m_job.Legs[indx + 1].CorrectedLocation - CorrectedLocation;
                else return null;
            }
        }



        [TemplateFiller]
        public bool Create
        {
            get { return m_create; }
            set { m_create = value; }
        }

        public bool Loop
        {
            get { return m_loop; }
            set { m_loop = value; }
        }

        /// <summary>
        /// Has to run in leg order: each call gives the next leg its backsight peg, and the next
        /// leg needs that before its own call can take the first branch.
        /// </summary>
        public void Calculate()
        {
            var indx = Index;
            // Only a leg with a backsight and a measured slope distance to the new peg records a
            // backsight name and moves its computed new peg location onto the next station.
            if (BackSightPeg != null && m_setup.SetupToNewSD != null)
            {
                this.Peg.BacksightPegID = BackSightPeg.Name;

                var sx = m_setup.NewPegLocation;
                if (sx != null && indx < m_job.Legs.Count - 1)
                    m_job.Legs[indx + 1].Peg.Location = sx.Value;
            }
            else this.Peg.BacksightPegID = string.Empty;
            if (indx < m_job.Legs.Count - 1)
            {
                m_job.Legs[indx + 1].BackSightPeg = this.Peg;
                // The setup's new peg takes the next station's name, so the measured peg and the
                // following station share one name.
                m_job.Legs[indx].m_setup.NewPeg.Name = m_job.Legs[indx + 1].SetupJob.SetupPeg.Name;
            }
        }
    }

    public class TraverseEntryList : BindingList<TraverseEntry>
    {
        TraverseJob m_job = null;
        public TraverseEntryList(TraverseJob job)
        {
            m_job = job;
            this.AddingNew += new AddingNewEventHandler(TraverseEntries_AddingNew);
            this.ListChanged += new ListChangedEventHandler(TraverseEntryList_ListChanged);
        }

        /// <summary>
        /// Every change to the list, including an add, removal or item change, runs the full job
        /// calculation again.
        /// </summary>
        void TraverseEntryList_ListChanged(object sender, ListChangedEventArgs e)
        {
            m_job.Calculate();
        }



        void TraverseEntries_AddingNew(object sender, AddingNewEventArgs e)
        {
            // New entries are bound to the owning job so that Index, Vector and the tolerances
            // work straight away.
            e.NewObject = new TraverseEntry(m_job);
        }
    }

    #endregion
}

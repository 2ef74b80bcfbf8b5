/*
 * Models one station of a traverse and the list that holds them. Each entry owns a double setup
 * job whose setup peg is the station. It finds the next station from its own position in the
 * owning TraverseJob's Legs, and derives leg vectors, distances and angles from raw and corrected
 * coordinates. Calculate carries each station's computed new peg forward to the next leg and makes
 * this peg the next leg's backsight. The list reruns the job's calculation on every list change.
 */
using System;
using System.ComponentModel;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
	public class TraverseEntry
	{
        /// <summary>
        /// May be null, in which case Index is -1 and every vector-based value is null; Calculate
        /// needs it set.
        /// </summary>
        private TraverseJob m_Job;
        /// <summary>
        /// The station peg is this setup job's SetupPeg, so the coordinate properties below read
        /// and write that peg directly.
        /// </summary>
        private DoubleSetupButtonJob m_SetupJob = new DoubleSetupButtonJob() { SetupPeg = new Peg() };
        private bool m_Create = false;
        private bool m_Loop = false;
        /// <summary>
        /// Correction offsets added to the raw X, Y and Z to give the corrected position; they are
        /// stored here, not on the peg.
        /// </summary>
        private double m_dx;
        private double m_dy;
        private double m_dz;

        public TraverseEntry(TraverseJob job)
		{
			m_Job = job;
            if (m_Job != null)
            {
                // The setup job takes the job's tolerances and surveyor only when the entry is
                // created; assigning a new surveyor to the job later does not reach it.
                m_SetupJob.Tolerances = m_Job.Tolerances;
                m_SetupJob.Surveyor = job.Surveyor;
            }
		}

        public TraverseJob Job
        {
            get { return m_Job; }
        }

        [TemplateFiller()]
        public DoubleSetupButtonJob SetupJob => m_SetupJob;

        [TemplateFiller()]
        public Peg BackSightPeg
        {
            get { return m_SetupJob.BackSightPeg; }
            set { m_SetupJob.BackSightPeg = value; }
        }

        public bool WithinTolerance()
        {
            // A station without a backsight counts as within tolerance.
            return BackSightPeg == null || m_SetupJob.AllWithinTolerance();
        }

        [TemplateFiller()]
        public Peg Peg => m_SetupJob.SetupPeg;

        [TemplateFiller()]
        public string StationName
        {
            get { return this.Peg.Name; }
            set { this.Peg.Name = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double X
        {
            get { return this.Peg.X; }
            set { this.Peg.X = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double Y
        {
            get { return this.Peg.Y; }
            set { this.Peg.Y = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double Z
        {
            get { return this.Peg.Z; }
            set { this.Peg.Z = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double SX
        {
            get { return this.Peg.SX; }
            set { this.Peg.SX = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double SY
        {
            get { return this.Peg.SY; }
            set { this.Peg.SY = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double DX
        {
            get { return m_dx; }
            set { m_dx = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double DY
        {
            get { return m_dy; }
            set { m_dy = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double DZ
        {
            get { return m_dz; }
            set { m_dz = value; }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double CorrectedX => X + m_dx;

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double CorrectedY => Y + m_dy;

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double CorrectedZ  => Z + m_dz;

        /// <summary>
        /// The survey-grid values apply the peg's CartesianToSurvey transform to the corrected X
        /// and Y, not to the stored SX and SY.
        /// </summary>
        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double CorrectedSX => Peg.CartesianToSurvey.AppliedX(X + m_dx, Y + m_dy);

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double CorrectedSY => Peg.CartesianToSurvey.AppliedY(X + m_dx, Y + m_dy);

        public SPoint3D CorrectedLocation => new SPoint3D(CorrectedX, CorrectedY, CorrectedZ);

        [TemplateFiller(RenderType.Angle)]
        public double? VA
        {
            get
            {
                // Vertical angle is 90 minus the zenith angle, e.g. zenith 95 gives -5, which
                // ClampAngle turns into 355.
                var _v = Vector;
                if (!_v.HasValue)
                    return null;
                else
                    return ClampAngle(90 - _v.Value.ZenithDegrees());
            }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double? SD
        {
            get
            {
                var _v = Vector;
                if (!_v.HasValue)
                    return null;
                else
                    return _v.Value.Length();
            }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double? HD
        {
            get
            {
                var _v = Vector;
                if (!_v.HasValue)
                    return null;
                else
                    return _v.Value.Project().Length();
            }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double? CorrectedSD
        {
            get
            {
                var _v = CorrectedVector;
                if (!_v.HasValue)
                    return null;
                else
                    return _v.Value.Length();
            }
        }

        [TemplateFiller(Decimals = 3, RenderType = RenderType.Double)]
        public double? CorrectedHD
        {
            get
            {
                var _v = CorrectedVector;
                if (!_v.HasValue)
                    return null;
                else
                    return _v.Value.Project().Length();
            }
        }

        /// <summary>
        /// Adds one turn to negative angles only; values of 360 or more are returned unchanged.
        /// </summary>
        private static double ClampAngle(double angle)
        {
            if (angle < 0)
                angle += 360;
            return angle;
        }

        [TemplateFiller(RenderType = RenderType.Angle)]
        public double? HA
        {
            get
            {
                // Horizontal angle is 90 minus the vector's azimuth, e.g. azimuth 120 gives -30
                // and then 330.
                var _v = Vector;
                if (!_v.HasValue)
                    return null;
                else
                    return ClampAngle(90 - _v.Value.AzimuthDegrees());
            }
        }

        [TemplateFiller(RenderType = RenderType.Angle)]
        public double? CorrectedVA
        {
            get
            {
                var _v = CorrectedVector;
                if (!_v.HasValue)
                    return null;
                else
                    return ClampAngle(90 - _v.Value.ZenithDegrees());
            }
        }

        [TemplateFiller(RenderType = RenderType.Angle)]
        public double? CorrectedHA
        {
            get
            {
                var _v = CorrectedVector;
                if (!_v.HasValue)
                    return null;
                else
                    return ClampAngle(90 - _v.Value.AzimuthDegrees());
            }
        }

        /// <summary>
        /// 1-based position; an entry that is not in a job's Legs reports 0.
        /// </summary>
        [TemplateFiller()]
        public int Number => this.Index + 1;

        [TemplateFiller()]
        public int Index
        {
            get
            {
                // IndexOf searches the Legs list on each call, so every vector-based property does
                // a linear lookup.
                if (m_Job == null)
                    return -1;
                else
                    return m_Job.Legs.IndexOf(this);
            }
        }

        public SPoint3D? Vector
        {
            get
            {
                if (m_Job == null)
                    return null;
                var _i = Index;

                // A middle leg points at the next station's peg; the last leg points at its own
                // setup job's computed new peg, or has no vector if that is not yet computed.
                if (_i < m_Job.Legs.Count - 1 && _i >= 0)
                    return m_Job.Legs[_i + 1].Peg.Location - this.Peg.Location;
                else if (_i >= 0 && _i == m_Job.Legs.Count -1)
                {
                    var _te = m_Job.Legs[_i];
                    var _np = _te.m_SetupJob.NewPegLocation;
                    if (_np.HasValue)
                        return _np.Value - _te.Peg.Location;
                    else
                        return null;
                }
                else
                    return null;
            }
        }

        public SPoint3D? CorrectedVector
        {
            get
            {
                if (m_Job == null)
                    return null;
                var _i = Index;

                // Corrected vectors exist only between two stations, so the last leg has none even
                // when its new peg is known.
                if (_i < m_Job.Legs.Count - 1 && _i >= 0)
                    return m_Job.Legs[_i + 1].CorrectedLocation - this.CorrectedLocation;
                else
                    return null;
            }
        }

        [TemplateFiller()]
        public bool Create
        {
            get { return m_Create; }
            set { m_Create = value; }
        }

        public bool Loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public void Calculate()
        {
            var index = Index;

            // The new peg is pushed forward only when a backsight and a setup-to-new distance are
            // both present; otherwise the station's backsight ID is cleared.
            if (BackSightPeg != null && m_SetupJob.SetupToNewSD != null)
            {
                Peg.BacksightPegID = BackSightPeg.Name;

                var _oldPeg = m_SetupJob.NewPegLocation;
                // The next leg's peg is overwritten with this station's computed new peg, so
                // coordinates typed into the next station are replaced; the last leg has no next
                // peg to move.
                if (_oldPeg.HasValue && index < m_Job.Legs.Count - 1)
                {
                    m_Job.Legs[index + 1].Peg.Location = _oldPeg.Value;
                }
            }
            else
            {
                Peg.BacksightPegID = string.Empty;
            }

            // Runs for every station but the last. The next leg's backsight becomes this very Peg
            // object, so later edits to this station show through it, and this leg's new peg is
            // renamed after the next station.
            if (index < m_Job.Legs.Count - 1)
            {
                m_Job.Legs[index + 1].BackSightPeg = Peg;
                m_Job.Legs[index].m_SetupJob.NewPeg.Name = m_Job.Legs[index + 1].SetupJob.SetupPeg.Name;
            }
        }
    }

    public class TraverseEntryList : BindingList<TraverseEntry>
    {
        private TraverseJob m_Job;

        public TraverseEntryList(TraverseJob job)
            : base()
        {
            m_Job = job;
            // New rows are created bound to the job, so their Index and vectors work at once.
            this.AddingNew += new AddingNewEventHandler(OnAddingNew2);
            this.ListChanged += new ListChangedEventHandler(OnListChanged);
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            // Any add, removal, move, item change or reset reruns the whole job calculation; m_Job
            // must not be null here.
            m_Job.Calculate();
        }

        void OnAddingNew2(object sender, AddingNewEventArgs e)
        {
            e.NewObject = new TraverseEntry(m_Job);
        }
    }
}

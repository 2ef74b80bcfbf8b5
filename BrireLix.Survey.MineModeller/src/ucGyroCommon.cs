/*
 * A user control that shows and edits the shared fields of a gyro survey job: the people and
 * instrument, the workplace, the observed azimuth, and the setup and reference pegs with their
 * plan coordinates. Setting Job fills the controls through UpdateUIFromJob. User edits go back
 * through Value_Changed or the peg Leave handlers into UpdateJobAndUI, which writes the controls
 * into the job, shows the job's calculated bearing and raises DataChanged. The m_Updating flag is
 * set while code writes control values, so the ValueChanged events those writes fire do not push
 * half-written state into the job. EditContainer supplies the peg lookups, the peg list and plan
 * picking, so it is in place before the peg combos are used.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;


namespace BrireLix.Survey.MineModeller
{
    public partial class ucGyroCommon : UserControl
    {
        #region Private Data
        /// <summary>
        /// The job being edited. While it is null, the controls show blank text, null angles and
        /// zero coordinates.
        /// </summary>
        private SurveyGyroJob m_Job = null;
        /// <summary>
        /// True while code, not the user, is writing into the controls. Value_Changed returns at
        /// once while it is set.
        /// </summary>
        bool m_Updating = false;

        #endregion

        /// <summary>
        /// Raised by UpdateJobAndUI after the job has taken the current control values. It is a
        /// public delegate field, so listeners attach with +=.
        /// </summary>
        public EventHandler DataChanged;

        #region Public Methods
        public ucGyroCommon()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// The setter swaps the job and at once repopulates every control from it. The getter
        /// returns the same instance that UpdateJob edits in place.
        /// </summary>
        public SurveyGyroJob Job
        {
            set
            {
                m_Job = value;
                UpdateUIFromJob();
            }
            get { return m_Job; }
        }

        /// <summary>
        /// The numeric and angle editors call Value_Changed when their values change, so the flag
        /// is raised first to keep these programmatic writes from feeding back into the job.
        /// </summary>
        public void UpdateUIFromJob()
        {
            m_Updating = true; ;
            if (m_Job == null)
            {
               
                TextBoxSurveyor.Text = string.Empty;
                textBoxInstrumentNumber.Text = string.Empty;
                textBoxWorkplace.Text = string.Empty;
                textBoxRecorder.Text = string.Empty;
                angleEditAzimuthObservered.SetValue(null);
                angleEditCalculatedBearing.SetValue(null);
                comboBoxSetupPeg.Text = string.Empty;
                numericUpDownSetupPlanX.Value = 0; 
                numericUpDownSetupPlanY.Value = 0; 
                numericUpDownSetupPlanZ.Value = 0; 
                comboBoxReferencePeg.Text = string.Empty;
                numericUpDownReferencePlanX.Value = 0;
                numericUpDownReferencePlanY.Value = 0; 
                numericUpDownReferencePlanZ.Value = 0;
                labelSurveyType.Text = string.Empty;
            }
            else
            {
               
                TextBoxSurveyor.Text = m_Job.Surveyor;
                textBoxInstrumentNumber.Text = m_Job.InstrumentNumber;
                textBoxWorkplace.Text = m_Job.Workplace;
                textBoxRecorder.Text = m_Job.Recorder;
                angleEditAzimuthObservered.SetValue(m_Job.ObservervedAzimuth);
                angleEditCalculatedBearing.SetValue(m_Job.CalculatedBearingToReference);
                // Plan X and Y come from the peg's SX and SY. Each value must lie within the
                // designer's range of minus to plus 1,000,000,000, or the NumericUpDown Value
                // setter throws.
                comboBoxSetupPeg.Text = m_Job.SetupPeg.Name;
                numericUpDownSetupPlanX.Value = (decimal)m_Job.SetupPeg.SX;
                numericUpDownSetupPlanY.Value = (decimal)m_Job.SetupPeg.SY;
                numericUpDownSetupPlanZ.Value = (decimal)m_Job.SetupPeg.Z;
                comboBoxReferencePeg.Text = m_Job.ReferencePeg.Name;
                numericUpDownReferencePlanX.Value = (decimal)m_Job.ReferencePeg.SX;
                numericUpDownReferencePlanY.Value = (decimal)m_Job.ReferencePeg.SY;
                numericUpDownReferencePlanZ.Value = (decimal)m_Job.ReferencePeg.Z;
                labelSurveyType.Text = m_Job.Type;
            }
            m_Updating = false;
        }

        /// <summary>
        /// Copies every editable control into m_Job and its two pegs in place, so m_Job must be
        /// set. CalculatedBearingToReference is not written here. UpdateJobAndUI reads it back
        /// afterwards.
        /// </summary>
        public void UpdateJob()
        {
            m_Job.Surveyor = TextBoxSurveyor.Text; ;
            m_Job.InstrumentNumber = textBoxInstrumentNumber.Text;
            m_Job.Workplace = textBoxWorkplace.Text;
            m_Job.Recorder = textBoxRecorder.Text;
            m_Job.ObservervedAzimuth = angleEditAzimuthObservered.GetValue();
            m_Job.SetupPeg.Name = comboBoxSetupPeg.Text;
            m_Job.SetupPeg.SX = (double)numericUpDownSetupPlanX.Value;
            m_Job.SetupPeg.SY = (double)numericUpDownSetupPlanY.Value;
            m_Job.SetupPeg.Z = (double)numericUpDownSetupPlanZ.Value;
            m_Job.ReferencePeg.Name = comboBoxReferencePeg.Text;
            m_Job.ReferencePeg.SX = (double)numericUpDownReferencePlanX.Value;
            m_Job.ReferencePeg.SY = (double)numericUpDownReferencePlanY.Value;
            m_Job.ReferencePeg.Z = (double)numericUpDownReferencePlanZ.Value;
        }
        /// <summary>
        /// This is the shared path after a user edit. The bearing is read only after UpdateJob, so
        /// it matches the pegs and azimuth just written. Listeners are told last, when the job and
        /// the display agree.
        /// </summary>
        private void UpdateJobAndUI()
        {
            UpdateJob();
            angleEditCalculatedBearing.SetValue(m_Job.CalculatedBearingToReference);

            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        public bool DMS
        {
            // Only the observed-azimuth editor follows this switch. The calculated-bearing editor
            // keeps the DMS setting from the designer.
            get { return angleEditAzimuthObservered.GetUseDms(); }
            set { angleEditAzimuthObservered.SetUseDms(value); }
        }

        #endregion

        /// <summary>
        /// The trimmed combo text is looked up as an approved peg. If a peg is found, its
        /// coordinates are copied in and the three fields are locked, so they keep matching the
        /// stored peg. If not, the fields are unlocked for manual entry. The three writes happen
        /// under m_Updating, and the job is then updated once, not three times.
        /// </summary>
        private void comboBoxSetupPeg_Leave(object sender, EventArgs e)
        {
            m_Updating = true;
            MineModellerData.PegRow row = m_EditContainer.LookupApprovedPeg(comboBoxSetupPeg.Text.Trim());
            if (row != null)
            {
                Peg SetupPeg = PegServices.FromRow(row);
                numericUpDownSetupPlanX.Value = (decimal)SetupPeg.SX;
                numericUpDownSetupPlanY.Value = (decimal)SetupPeg.SY;
                numericUpDownSetupPlanZ.Value = (decimal)SetupPeg.Z;
                numericUpDownSetupPlanX.Enabled = false;
                numericUpDownSetupPlanY.Enabled = false;
                numericUpDownSetupPlanZ.Enabled = false;
            }
            else
            {
                numericUpDownSetupPlanX.Enabled = true;
                numericUpDownSetupPlanY.Enabled = true;
                numericUpDownSetupPlanZ.Enabled = true;
            }
            m_Updating = false;
            UpdateJobAndUI();
        }

        /// <summary>
        /// Does for the reference peg what the setup handler does. The lookup runs before the flag
        /// is raised, but that has no effect, since no control is written before it.
        /// </summary>
        private void comboBoxReferencePeg_Leave(object sender, EventArgs e)
        {
            MineModellerData.PegRow row = m_EditContainer.LookupApprovedPeg(comboBoxReferencePeg.Text.Trim());
            m_Updating = true;
            if (row != null)
            {
                Peg ReferencePeg = PegServices.FromRow(row);
                numericUpDownReferencePlanX.Value = (decimal)ReferencePeg.SX;
                numericUpDownReferencePlanY.Value = (decimal)ReferencePeg.SY;
                numericUpDownReferencePlanZ.Value = (decimal)ReferencePeg.Z;
                numericUpDownReferencePlanX.Enabled = false;
                numericUpDownReferencePlanY.Enabled = false;
                numericUpDownReferencePlanZ.Enabled = false;
            }
            else
            {
                numericUpDownReferencePlanX.Enabled = true;
                numericUpDownReferencePlanY.Enabled = true;
                numericUpDownReferencePlanZ.Enabled = true;
            }
            m_Updating = false;
            UpdateJobAndUI();
        }

        /// <summary>
        /// Setup and reference picking exclude each other. Unchecking the reference box runs its
        /// handler at once, and that handler turns point events off. Only after that does this
        /// handler arm them for the setup pick, so the order of these two steps matters.
        /// </summary>
        private void CheckBoxSetupPlanet_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxSetupPlanet.Checked && checkBoxPickReferenceFromPlan.Checked)
            {
                checkBoxPickReferenceFromPlan.Checked = false;
            }
            if (CheckBoxSetupPlanet.Checked)
            {
                // The plan calls AssignFromSelectedPoint for the next picked point and shows the
                // resource text as its prompt. Passing an empty prompt and a null handler turns
                // picking off.
                m_EditContainer.Graphics.EnablePointEvents(MineModeller.Properties.Resources.AssignGyroSetupToPoint, AssignFromSelectedPoint, null);
            }
            else
            {
                m_EditContainer.Graphics.EnablePointEvents(string.Empty, null, null);
            }
        }

        /// <summary>
        /// Mirrors the setup handler. Checking this box clears the setup box first, then arms point
        /// events for the reference pick.
        /// </summary>
        private void checkBoxPickReferenceFromPlan_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxPickReferenceFromPlan.Checked && CheckBoxSetupPlanet.Checked)
            {
                CheckBoxSetupPlanet.Checked = false;
            }
            if (checkBoxPickReferenceFromPlan.Checked)
            {
                m_EditContainer.Graphics.EnablePointEvents(MineModeller.Properties.Resources.AssignGyroReferenceToPoint, AssignFromSelectedPoint, null);
            }
            else
            {
                m_EditContainer.Graphics.EnablePointEvents(string.Empty, null, null);
            }
        }

        /// <summary>
        /// Receives a point picked on the plan and gives it to whichever box is checked, setup
        /// first. X and Y pass through Peg.CartesianToSurvey into the survey frame, and Z is copied
        /// as is. The combo gets a resource marker instead of a peg name. Unchecking the box runs
        /// its CheckedChanged handler, which turns point events off, so each arming takes only one
        /// point.
        /// </summary>
        private void AssignFromSelectedPoint(IGraphics Graphics, PointEventArgs Args)
        {
            if (CheckBoxSetupPlanet.Checked)
            {
                 m_Updating = true;
                numericUpDownSetupPlanX.Value = (decimal)Peg.CartesianToSurvey.AppliedX(Args.X, Args.Y);
                numericUpDownSetupPlanY.Value = (decimal)Peg.CartesianToSurvey.AppliedY(Args.X, Args.Y);
                numericUpDownSetupPlanZ.Value = Convert.ToDecimal(Args.Z);
                comboBoxSetupPeg.Text = MineModeller.Properties.Resources.FromSelectedPoint;
                CheckBoxSetupPlanet.Checked = false;
                 m_Updating = false;
                UpdateJobAndUI();
            }
            else if (checkBoxPickReferenceFromPlan.Checked)
            {

                m_Updating = true;
                numericUpDownReferencePlanX.Value = (decimal)Peg.CartesianToSurvey.AppliedX(Args.X, Args.Y);
                numericUpDownReferencePlanY.Value = (decimal)Peg.CartesianToSurvey.AppliedY(Args.X, Args.Y);
                numericUpDownReferencePlanZ.Value = Convert.ToDecimal(Args.Z);
                comboBoxReferencePeg.Text = MineModeller.Properties.Resources.FromSelectedPoint;
                checkBoxPickReferenceFromPlan.Checked = false;
                 m_Updating = false;
                UpdateJobAndUI();
            }
        }

        /// <summary>
        /// The host editing context, used for peg lookup, the peg table, approval checks and plan
        /// graphics.
        /// </summary>
        private IEditContainer m_EditContainer = null;

        /// <summary>
        /// When the setter gets a non-null container, it fills both peg combos with the IDs of
        /// approved pegs. The list is built only once, then the setup combo's own Properties object
        /// is stored in Cacheing.Cache under a fixed key. Later instances copy from that cached
        /// object with Assign, so they skip the pass over the peg table. Sorting is off while items
        /// are added and turned on afterwards. The reference combo always copies the setup combo's
        /// properties. A null container leaves both combos unchanged.
        /// </summary>
        public IEditContainer EditContainer
        {
            get
            {
                return m_EditContainer;
            }
            set
            {
                m_EditContainer = value;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                if (m_EditContainer != null)
                {
                    if (!Cacheing.Cache.ContainsKey("PegsComboBoxItemsKey"))
                    {
                        comboBoxSetupPeg.Properties.Sorted = false;
                        foreach (MineModellerData.PegRow peg in m_EditContainer.Data.Peg.Rows)
                        {
                            if (m_EditContainer.IsPegApproved(peg))
                            {
                                comboBoxSetupPeg.Properties.Items.Add(peg.PegID.Trim());
                            }
                        }
                        comboBoxSetupPeg.Properties.Sorted = true;
                        Cacheing.Cache["PegsComboBoxItemsKey"] = comboBoxSetupPeg.Properties;
                    }
                    else
                    {
                        comboBoxSetupPeg.Properties.Assign(Cacheing.Cache["PegsComboBoxItemsKey"] as DevExpress.XtraEditors.Repository.RepositoryItemComboBox);
                    }
                    comboBoxReferencePeg.Properties.Assign(comboBoxSetupPeg.Properties);
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Shared handler for the six coordinate fields and the observed-azimuth editor. It ignores
        /// the changes that UpdateUIFromJob and the other handlers make under m_Updating.
        /// </summary>
        private void Value_Changed(object sender, EventArgs e)
        {
            if (m_Updating)
                return;
            UpdateJobAndUI();
        }

    }
}

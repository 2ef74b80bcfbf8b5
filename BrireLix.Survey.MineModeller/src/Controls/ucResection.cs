/*
 * Provides an editing panel for a resection: readings from a new instrument position to up to four
 * approved target pegs give the coordinates of a new peg. SetContainer has to run first, because
 * it stores the container and fills the target, workplace and peg type lists, and the lookups done
 * later depend on it. Assigning Job copies its values into the controls. Calculate reads the
 * controls back into the job, displays the computed coordinates and records whether the tolerance
 * check passed. Save repeats that calculation and, when it passes, writes the new peg through
 * PegServices; the authorised flag it sets is what CanClose returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Data;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller.Controls
{
    /// <summary>
    /// The editor host works with the panel only through its public members: Job, CancelThread,
    /// CanClose, Close, Print, Save, SetContainer and Authorise. The private methods keep the
    /// controls and the job in step.
    /// </summary>
    public class ucResection : UserControl, IEditorDocument, BrireLix.Survey.MineModellerSurveyCalcs.IFreeStation
    {
        /// <summary>
        /// A fresh job exists from construction, so the duplicate check in SetContainer and
        /// SetPegTextBoxColor have a job to work on before the Job setter is ever called.
        /// </summary>
        ResectionJob job = new ResectionJob();
        /// <summary>
        /// authorised is the value CanClose returns. calced holds the outcome of the most recent
        /// Calculate. When bulkRegister is set, Save refuses any job that already carries an
        /// approval.
        /// </summary>
        bool authorised, calced, saved, bulkRegister;
        /// <summary>
        /// Holds the result of the last duplicate-name check and sets the colour of the name box;
        /// it is refreshed only inside CheckforDuplicates.
        /// </summary>
        bool pegNameSafe;
        /// <summary>
        /// Set only by SetContainer. It supplies the peg and workplace tables, the approval test,
        /// the peg lookup and the data layer used by Save.
        /// </summary>
        IEditContainer container;
        bool cancel;
        private IContainer components;
        private GroupBox grpObservedPegs;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private GroupBox groupBox5;
        private TextBox txtDistTargetPeg1;
        private TextBox txtDistTargetPeg2;
        private TextBox txtDistTargetPeg3;
        private TextBox txtDistTargetPeg4;
        private GroupBox groupBox10;
        private GroupBox groupBox14;
        private Label label5;
        private Label label6;
        private Label label7;
        private TextBox txtNewPegZ;
        private TextBox txtNewPegY;
        private TextBox txtNewPegX;
        private GroupBox groupBox15;
        private TextBox txtComment;
        private Button cmdCalculate;
        private GroupBox groupBox16;
        private TextBox txtFieldBook;
        private TextBox txtFieldBookPage;
        private Label label15;
        private Label label16;
        private GroupBox grpPegDetails;
        private TextBox txtAuthorised;
        private TextBox txtSurveyor;
        private Label label19;
        private Label label20;
        private Label lblWorkplace;
        private Label lblPegType;
        private Label label18;
        private TextBox txtNewPegName;
        private GroupBox grpObservedVa;
        private TextBox txtInstHeight;
        private Label label21;
        private GroupBox grpTarget1;
        private TextBox txtPegPrismHeight4;
        private TextBox txtPegPrismHeight3;
        private TextBox txtPegPrismHeight2;
        private TextBox txtPegPrismHeight1;
        private DegreeTextBox vaControl4;
        private DegreeTextBox vaControl3;
        private DegreeTextBox vaControl2;
        private DegreeTextBox vaControl1;
        private DegreeTextBox vaControl8;
        private DegreeTextBox vaControl7;
        private DegreeTextBox vaControl6;
        private DegreeTextBox vaControl5;
        private ComboBoxEdit cmbTarget4;
        private ComboBoxEdit cmbTarget3;
        private ComboBoxEdit cmbTarget2;
        private ComboBoxEdit cmbTarget1;
        private ComboBoxEdit cmbWorkPlace;
        private ComboBoxEdit cmbPegType;
        /// <summary>
        /// The constructor only builds the controls. The target, workplace and peg type lists stay
        /// empty until SetContainer fills them.
        /// </summary>
        public ucResection()
        {
            InitializeComponent();
        }

        public ResectionJob Job
        {
            get { return job; }
            set
            {
                job = value;
                // Assigning a job immediately overwrites every field with the job's values, so any
                // unsaved entries in the controls are lost.
                ShowJobDetails();
            }
        }


        /// <summary>
        /// The flag is stored and returned here and nothing else in this class reads it.
        /// </summary>
        public bool CancelThread
        {
            get { return cancel; }
            set { cancel = value; }
        }

        /// <summary>
        /// Save reaches the same calculation without this button, because it calls Calculate before
        /// writing.
        /// </summary>
        void cmdCalculate_Click(object sender, EventArgs e)
        {
            Calculate();
        }

        private void Calculate()
        {
            bool assigned;
            try { assigned = AssignValuesToJobStructure(); }
            catch (FormatException) { assigned = false; }
            if (assigned)
            {
                // The result of the tolerance check is kept in calced. Save only writes the peg
                // when this is true, so an out-of-tolerance resection can be displayed but not
                // saved.
                calced = job.AllWithinTolerance();
                // Rounding changes only what is shown, so the job keeps full precision. For
                // example, 2456.78951 is displayed as "2456.79" because ToString drops the
                // trailing zero left by rounding to 2456.790.
                txtNewPegX.Text = Math.Round(job.NewPeg.X,3).ToString();
                txtNewPegY.Text = Math.Round(job.NewPeg.Y,3).ToString();
                txtNewPegZ.Text = Math.Round(job.NewPeg.Z,3).ToString();
                if (!calced)
                {
                    // The tolerance message is appended to the surveyor's text only when the check
                    // fails. It ends up in txtComment and is read back into the job on the next
                    // assignment.
                    txtComment.Text = job.SurveyorComments + job.TolerenceMessage;
                }

            }
            else
            {
                calced = false;
                MessageBox.Show("Could not calculate. Please check the that all values have been entered");
            }
        }

        /// <summary>
        /// Every field is overwritten from the job, including blank ones, so a job missing a field
        /// blanks the matching control instead of keeping what was typed there.
        /// </summary>
        private void ShowJobDetails()
        {
            txtAuthorised.Text = job.Approved;
            txtDistTargetPeg2.Text = job.DistanceToPeg2.ToString();
            txtDistTargetPeg1.Text = job.DistanceToPeg1.ToString();
            txtDistTargetPeg3.Text = job.DistanceToPeg3.ToString();
            txtDistTargetPeg4.Text = job.DistanceToPeg4.ToString();
            txtFieldBook.Text = job.FieldBook;
            txtFieldBookPage.Text = job.FieldBookPage;
            txtNewPegName.Text = job.NewPeg.Name;
            txtNewPegX.Text = Math.Round(job.NewPeg.SX, 3).ToString();
            txtNewPegY.Text = Math.Round(job.NewPeg.SY, 3).ToString();
            txtNewPegZ.Text = Math.Round(job.NewPeg.Z, 3).ToString();
            txtComment.Text = job.SurveyorComments;
            txtSurveyor.Text = job.Surveyor;
            // vaControl1 to 4 take the horizontal angles and vaControl5 to 8 the vertical angles.
            // AssignValuesToJobStructure reads them back in the same order.
            vaControl1.SetValue(job.HAPeg1);
            vaControl2.SetValue(job.HAPeg2);
            vaControl3.SetValue(job.HAPeg3);
            vaControl4.SetValue(job.HAPeg4);
            vaControl5.SetValue(job.VAPeg1);
            vaControl6.SetValue(job.VAPeg2);
            vaControl7.SetValue(job.VAPeg3);
            vaControl8.SetValue(job.VAPeg4);
            // Target names are written as plain text and are not checked against the approved
            // list. They are resolved only when AssignValuesToJobStructure looks them up.
            cmbTarget1.Text = job.Peg1.Name;
            cmbTarget2.Text = job.Peg2.Name;
            cmbTarget3.Text = job.Peg3.Name;
            cmbTarget4.Text = job.Peg4.Name;
            txtInstHeight.Text = job.InstrumentHeight.ToString();
            txtPegPrismHeight1.Text = job.Peg1PrismHeight.ToString();
            txtPegPrismHeight2.Text = job.Peg2PrismHeight.ToString();
            txtPegPrismHeight3.Text = job.Peg3PrismHeight.ToString();
            txtPegPrismHeight4.Text = job.Peg4PrismHeight.ToString();
            cmbPegType.Text = job.NewPeg.PegType;
            // The workplace text is set even when it is not among the listed workplaces.
            cmbWorkPlace.Text = job.Workplace;
            // Any non-blank approval makes the whole panel read-only. Only the display is locked;
            // the job object itself is not changed.
            if (!string.IsNullOrWhiteSpace(job.Approved))
            {
                groupBox14.Enabled = false;
                groupBox10.Enabled = false;
                groupBox5.Enabled = false;
                groupBox15.Enabled = false;
                grpTarget1.Enabled = false;
                grpObservedPegs.Enabled = false;
                groupBox16.Enabled = false;
                grpPegDetails.Enabled = false;
                grpObservedVa.Enabled = false;
            }


        }

        /// <summary>
        /// Assigns the values that have been entered in the fields to the job structure
        /// </summary>
        /// <returns></returns>
        private bool AssignValuesToJobStructure()
        {
            // Only the peg 1 and peg 2 observations, the instrument height and the new peg name
            // are required. Every other field may be blank.
            bool assignValuesToJobStructure = !string.IsNullOrWhiteSpace(txtDistTargetPeg2.Text)
                                              && !string.IsNullOrWhiteSpace(txtDistTargetPeg1.Text)
                                              && !string.IsNullOrWhiteSpace(vaControl5.Text)
                                              && !string.IsNullOrWhiteSpace(vaControl1.Text)
                                              && !string.IsNullOrWhiteSpace(vaControl2.Text)
                                              && !string.IsNullOrWhiteSpace(vaControl6.Text)
                                              && !string.IsNullOrWhiteSpace(txtInstHeight.Text)
                                              && !string.IsNullOrWhiteSpace(txtNewPegName.Text)
                                              && !string.IsNullOrWhiteSpace(txtPegPrismHeight1.Text)
                                              && !string.IsNullOrWhiteSpace(txtPegPrismHeight2.Text)
                                              && !string.IsNullOrWhiteSpace(cmbTarget1.Text)
                                              && !string.IsNullOrWhiteSpace(cmbTarget2.Text);
            // The job is updated field by field. If a later conversion throws or a target lookup
            // fails, the fields written before that point stay changed in the job even though the
            // method reports failure.
            if (assignValuesToJobStructure)
            {
                job.DistanceToPeg1 = Convert.ToDouble(txtDistTargetPeg1.Text);
                job.DistanceToPeg2 = Convert.ToDouble(txtDistTargetPeg2.Text);
                // Distances and prism heights for pegs 3 and 4 are optional. A blank field becomes
                // NaN rather than zero, so the job can tell an unobserved peg from a real zero
                // reading.
                job.DistanceToPeg3 = string.IsNullOrWhiteSpace(txtDistTargetPeg3.Text) ? double.NaN : Convert.ToDouble(txtDistTargetPeg3.Text);
                job.DistanceToPeg4 = string.IsNullOrWhiteSpace(txtDistTargetPeg4.Text) ? double.NaN : Convert.ToDouble(txtDistTargetPeg4.Text);
                // Angles come from GetValue rather than from the box text. The blank check above
                // uses only the text of boxes 1, 2, 5 and 6.
                job.HAPeg1 = Convert.ToDouble(vaControl1.GetValue());
                job.HAPeg2 = Convert.ToDouble(vaControl2.GetValue());
                job.HAPeg3 = Convert.ToDouble(vaControl3.GetValue());
                job.HAPeg4 = Convert.ToDouble(vaControl4.GetValue());
                job.VAPeg1 = Convert.ToDouble(vaControl5.GetValue());
                job.VAPeg2 = Convert.ToDouble(vaControl6.GetValue());
                job.VAPeg3 = Convert.ToDouble(vaControl7.GetValue());
                job.VAPeg4 = Convert.ToDouble(vaControl8.GetValue());
                job.Peg1PrismHeight = Convert.ToDouble(txtPegPrismHeight1.Text);
                job.Peg2PrismHeight = Convert.ToDouble(txtPegPrismHeight2.Text);
                job.Peg3PrismHeight = string.IsNullOrWhiteSpace(txtPegPrismHeight3.Text) ? double.NaN 
                    : Convert.ToDouble(txtPegPrismHeight3.Text);
                job.Peg4PrismHeight = string.IsNullOrWhiteSpace(txtPegPrismHeight4.Text) ? double.NaN
                    : Convert.ToDouble(txtPegPrismHeight4.Text); 
                // Each lookup uses the text in the combo and succeeds only when the container
                // reports an approved peg with that name.
                var peg =
                   container.LookupApprovedPeg(cmbTarget1.Text);
                // A missing target 1 is reported by returning false, so Calculate shows the same
                // "check values" message as it does for blank fields.
                if (peg == null) return false;
                // The target keeps the approved record's PegID as its name and its X, Y and Z as
                // its location. Target 1 is the source of the backsight ID set further down.
                Peg p = new Peg
                            {
                                Name = peg.PegID,
                                Location = new SPoint3D(peg.X,peg.Y,peg.Z)
                            };
                job.Peg1 = p;
                var peg1 = 
                   container.LookupApprovedPeg(cmbTarget2.Text);
                // Target 2 is required in the same way as target 1, so a failed lookup ends the
                // assignment before targets 3 and 4 are looked at.
                if (peg1 == null) return false;
                Peg p1 = new Peg
                             {
                                 Name = peg1.PegID,
                                 Location = new SPoint3D(peg1.X, peg1.Y, peg1.Z)
                             };
                job.Peg2 = p1;
                var peg2 = 
                   container.LookupApprovedPeg(cmbTarget3.Text);
                // A target peg that is not found as an approved peg becomes a peg with NaN
                // coordinates. This keeps Peg3 and Peg4 non-null when only two pegs were observed.
                job.Peg3 = peg2 != null ? new Peg
                                              {
                                                  Name = peg2.PegID,
                                                  Location = new SPoint3D(peg2.X, peg2.Y, peg2.Z)
                                              } : new Peg {X = Double.NaN,Y = Double.NaN,Z = Double.NaN};
                // The local names run one behind the targets: peg holds target 1, peg1 target 2,
                // peg2 target 3 and peg3 target 4.
                var peg3 = 
                    container.LookupApprovedPeg(cmbTarget4.Text);
                job.Peg4 = peg3 != null ? new Peg
                                              {
                                                  Name = peg3.PegID,
                                                  Location = new SPoint3D(peg3.X, peg3.Y, peg3.Z)
                                              } : new Peg { X = double.NaN, Y = double.NaN, Z = double.NaN };
                // The instrument height is converted late. Non-numeric text here throws only after
                // every target peg has been placed into the job.
                job.InstrumentHeight = Convert.ToDouble(txtInstHeight.Text);
                // This takes the name untrimmed, so a name typed as "R7 " is stored with its
                // trailing space even though the duplicate check used "R7".
                job.NewPeg.Name = txtNewPegName.Text;
                job.SurveyorComments = txtComment.Text;
                job.FieldBook = txtFieldBook.Text;
                job.FieldBookPage = txtFieldBookPage.Text;
                job.Workplace = cmbWorkPlace.Text;
                // The workplace goes to both the job and the new peg, so the saved peg record
                // carries it as well.
                job.NewPeg.Workplace = cmbWorkPlace.Text;
                job.Surveyor = txtSurveyor.Text;
                job.Approved = txtAuthorised.Text;
                job.NewPeg.PegType = cmbPegType.Text;
                // The first target peg is recorded as the new peg's backsight.
                job.NewPeg.BacksightPegID = job.Peg1.Name;
            }
            // False means a required field was blank and nothing in the job was changed. True
            // means every field above was written.
            return assignValuesToJobStructure;
        }

        /// <summary>
        /// Closing is allowed only after a successful Save or an Authorise call has set the flag.
        /// </summary>
        public bool CanClose()
        {
            return authorised;
        }

        /// <summary>
        /// Closing is controlled by CanClose, so Close itself does no work and always agrees.
        /// </summary>
        public bool Close()
        {
            return true;
        }

        public void Print()
        {

        }

        /// <summary>
        /// The steps are: refuse an approved job in bulk mode, recalculate, then write only if the
        /// tolerance check passed. authorised is set only when the write completes.
        /// </summary>
        public bool Save()
        {

            // In bulk register mode, a job that already carries an approval is refused here,
            // before any recalculation or write.
            if (bulkRegister && !string.IsNullOrWhiteSpace(job.Approved))
            {
                MessageBox.Show("This resection has been saved");
                return false;
            }
            // Save always recalculates from the current field values. This makes the stored peg
            // match what is on screen, even if fields were edited after the last Calculate.
            Calculate();
            // calced is the value Calculate has just set, so a tolerance failure or missing input
            // goes straight to the "must be calculated" branch.
            if (calced)
            {
                try
                {
                    // The new peg is sent to PegServices as a one-item list along with the whole
                    // job, using the group already set on the peg.
                    PegServices pegser = new PegServices(container.Data, container.GetDAL());
                    List<Peg> list = new List<Peg>();
                    list.Add(job.NewPeg);
                    pegser.CreateOrUpdatePeg(list, job,job.NewPeg.PegGroup,true);
                    // The shared combo cache is cleared after a successful write. The next
                    // SetContainer then rebuilds the approved-peg and workplace lists from the
                    // data, instead of reusing the lists cached before this save.
                    Cacheing.Cache.Clear();
                }
                catch (Exception Err)
                {
                    // After a failure the cache is not cleared and authorised keeps the value it
                    // had before, so CanClose gives the same answer as before this Save.
                    MessageBox.Show("Save Failed because: " + Err.Message);
                    return false;
                }
                
            }
            else
            {
                MessageBox.Show("This resection must be calculated before it can be saved");
                // The assignment both clears authorised and returns false, so CanClose reports
                // false after a failed calculation.
                return authorised = false;
            }
            // A completed write sets authorised, which lets CanClose return true.
            return authorised = true;
        }

        /// <summary>
        /// Must be called before Calculate or Save, because both reach the container this method
        /// stores.
        /// </summary>
        public void SetContainer(IEditContainer container)
        {
            this.container = container;
            // The wait cursor stays on while the peg, workplace and peg type lists are filled from
            // the data.
            Cursor.Current = Cursors.WaitCursor;
            // The approved-peg list is built once and shared through the cache under this key.
            // Later panels copy it with Assign rather than rescanning every peg row.
            if (!Cacheing.Cache.ContainsKey("cmbTarget1"))
            {
                // Sorting is off while the items are added and is turned on once at the end, so
                // the list is sorted a single time rather than on every insert.
                cmbTarget1.Properties.Sorted = false;
                // Only rows that the container treats as approved are listed, with IDs trimmed.
                // For example, a stored "P104  " is offered as "P104", which is the text later
                // passed to LookupApprovedPeg.
                foreach (MineModellerData.PegRow p in container.Data.Peg.Rows)
                {
                    if (this.container.IsPegApproved(p))
                    {
                        cmbTarget1.Properties.Items.Add(p.PegID.Trim());
                    }
                }
                cmbTarget1.Properties.Sorted = true;
                // The cache holds this control's own Properties object. Other panels copy its
                // items through Assign rather than rebuilding the list.
                Cacheing.Cache["cmbTarget1"] = cmbTarget1.Properties;
            }
            else
            {
                // Assign copies the cached repository settings, including the sorted item list,
                // into this combo.
                cmbTarget1.Properties.Assign(Cacheing.Cache["cmbTarget1"] as RepositoryItem);
            }
            // Targets 2 to 4 take the same item list as target 1. Any peg offered for one target
            // is therefore offered for all of them.
            cmbTarget2.Properties.Assign(cmbTarget1.Properties);
            cmbTarget3.Properties.Assign(cmbTarget1.Properties);
            cmbTarget4.Properties.Assign(cmbTarget1.Properties);
            // The cache key is "cmbWorkplace", not the control name cmbWorkPlace. Code that reads
            // or clears this entry has to use exactly this spelling.
            if (!Cacheing.Cache.ContainsKey("cmbWorkplace"))
            {
                cmbWorkPlace.Properties.Sorted = false;
                foreach (MineModellerData.WorkplaceRow w in container.Data.Workplace.Rows)
                {
                    cmbWorkPlace.Properties.Items.Add(w.WorkPlaceID.Trim());
                }
                cmbWorkPlace.Properties.Sorted = true;
                Cacheing.Cache["cmbWorkplace"] = cmbWorkPlace.Properties;
            }
            else
            {
                cmbWorkPlace.Properties.Assign(Cacheing.Cache["cmbWorkplace"] as RepositoryItem);
            }
            // This needs the container, so it must run after the container field is set.
            CheckforDuplicates();
            // Peg types are not cached, so they are reloaded every time this method runs.
            foreach (MineModellerData.PegTypeRow t in container.Data.PegType.Rows)
            {
                // Peg type codes are trimmed like peg IDs and added in table order, since sorting
                // is never switched on for this list.
                cmbPegType.Properties.Items.Add(t.PegTypeCode.Trim());
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Checks for duplicates. If they are found the peg name is coloured black if it is safe or red if it is a duplicate
        /// </summary>
        private void CheckforDuplicates()
        {
            // The name counts as safe only when no peg with that trimmed name exists in the
            // container's current group.
            pegNameSafe = container.Data.Peg.FindByPegGroupCodePegID(container.CurrentGroup,
                                                         txtNewPegName.Text.Trim()) == null;
            // Called from SetContainer and when focus leaves the name box, so the name is checked
            // both against the group current when the panel opens and after each edit.
            if (job != null)
            {
                // The trimmed name is written into the job here. AssignValuesToJobStructure later
                // sets the name again from the untrimmed text.
                job.NewPeg.Name = txtNewPegName.Text.Trim();
            }
            // The colour is updated on every check, but SetPegTextBoxColor changes it only for a
            // job that has not been stored.
            SetPegTextBoxColor();
        }

        private void SetPegTextBoxColor()
        {
            // A null JobID marks a job that has not yet been stored. Only such a job gets
            // duplicate colouring and an editable comment; for a stored job the comment is made
            // read-only.
            if (job.JobID == null)
            {
                // For example, if "R12" already exists in the current group, pegNameSafe is false
                // and the name turns red. Changing it to "R13" and leaving the box turns it black
                // again.
                txtNewPegName.ForeColor = pegNameSafe ? Color.Black : Color.Red;
                txtComment.ReadOnly = false;
            }
            else
            {
                txtComment.ReadOnly = true;
            }
        }

        public bool Authorise()
        {
            // The box shows whatever approval the job already carries. This method does not set
            // job.Approved.
            txtAuthorised.Text = job.Approved;
            // Authorise marks the job as calculated and saved without running Calculate.
            return saved = calced = authorised = true;
        }

        /// <summary>
        /// Because the check writes the trimmed name into the job, leaving the box updates
        /// job.NewPeg.Name before any Calculate.
        /// </summary>
        private void txtNewPegName_Leave(object sender, EventArgs e)
        {
            // The duplicate check runs when focus leaves the name box, not on each keystroke.
            CheckforDuplicates();
        }

        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true, that is, on an explicit Dispose
            // and not during finalisation. The base class then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpObservedPegs = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtDistTargetPeg4 = new System.Windows.Forms.TextBox();
            this.txtDistTargetPeg3 = new System.Windows.Forms.TextBox();
            this.txtDistTargetPeg2 = new System.Windows.Forms.TextBox();
            this.txtDistTargetPeg1 = new System.Windows.Forms.TextBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.vaControl4 = new DegreeTextBox();
            this.vaControl3 = new DegreeTextBox();
            this.vaControl2 = new DegreeTextBox();
            this.vaControl1 = new DegreeTextBox();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.cmdCalculate = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtNewPegZ = new System.Windows.Forms.TextBox();
            this.txtNewPegY = new System.Windows.Forms.TextBox();
            this.txtNewPegX = new System.Windows.Forms.TextBox();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.txtFieldBook = new System.Windows.Forms.TextBox();
            this.txtFieldBookPage = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.grpPegDetails = new System.Windows.Forms.GroupBox();
            this.txtInstHeight = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.lblPegType = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtNewPegName = new System.Windows.Forms.TextBox();
            this.txtAuthorised = new System.Windows.Forms.TextBox();
            this.txtSurveyor = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.lblWorkplace = new System.Windows.Forms.Label();
            this.grpObservedVa = new System.Windows.Forms.GroupBox();
            this.vaControl8 = new DegreeTextBox();
            this.vaControl7 = new DegreeTextBox();
            this.vaControl6 = new DegreeTextBox();
            this.vaControl5 = new DegreeTextBox();
            this.grpTarget1 = new System.Windows.Forms.GroupBox();
            this.txtPegPrismHeight4 = new System.Windows.Forms.TextBox();
            this.txtPegPrismHeight3 = new System.Windows.Forms.TextBox();
            this.txtPegPrismHeight2 = new System.Windows.Forms.TextBox();
            this.txtPegPrismHeight1 = new System.Windows.Forms.TextBox();
            this.cmbWorkPlace = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbTarget1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbTarget2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbTarget3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbTarget4 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbPegType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.grpObservedPegs.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.grpPegDetails.SuspendLayout();
            this.grpObservedVa.SuspendLayout();
            this.grpTarget1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWorkPlace.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTarget1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTarget2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTarget3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTarget4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPegType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // grpObservedPegs
            // 
            this.grpObservedPegs.Controls.Add(this.cmbTarget4);
            this.grpObservedPegs.Controls.Add(this.cmbTarget3);
            this.grpObservedPegs.Controls.Add(this.cmbTarget2);
            this.grpObservedPegs.Controls.Add(this.cmbTarget1);
            this.grpObservedPegs.Controls.Add(this.label4);
            this.grpObservedPegs.Controls.Add(this.label3);
            this.grpObservedPegs.Controls.Add(this.label2);
            this.grpObservedPegs.Controls.Add(this.label1);
            this.grpObservedPegs.Location = new System.Drawing.Point(18, 178);
            this.grpObservedPegs.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpObservedPegs.Name = "grpObservedPegs";
            this.grpObservedPegs.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpObservedPegs.Size = new System.Drawing.Size(329, 224);
            this.grpObservedPegs.TabIndex = 6;
            this.grpObservedPegs.TabStop = false;
            this.grpObservedPegs.Text = "Target Pegs";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 178);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 25);
            this.label4.TabIndex = 13;
            this.label4.Text = "Target Peg 4";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 132);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 25);
            this.label3.TabIndex = 11;
            this.label3.Text = "Target Peg 3";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 87);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 25);
            this.label2.TabIndex = 9;
            this.label2.Text = "Target Peg 2";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 44);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 25);
            this.label1.TabIndex = 7;
            this.label1.Text = "Target Peg 1";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.txtDistTargetPeg4);
            this.groupBox5.Controls.Add(this.txtDistTargetPeg3);
            this.groupBox5.Controls.Add(this.txtDistTargetPeg2);
            this.groupBox5.Controls.Add(this.txtDistTargetPeg1);
            this.groupBox5.Location = new System.Drawing.Point(355, 178);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox5.Size = new System.Drawing.Size(194, 224);
            this.groupBox5.TabIndex = 7;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Distance to Target Pegs";
            // 
            // txtDistTargetPeg4
            // 
            this.txtDistTargetPeg4.Location = new System.Drawing.Point(8, 171);
            this.txtDistTargetPeg4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtDistTargetPeg4.Name = "txtDistTargetPeg4";
            this.txtDistTargetPeg4.Size = new System.Drawing.Size(136, 29);
            this.txtDistTargetPeg4.TabIndex = 21;
            // 
            // txtDistTargetPeg3
            // 
            this.txtDistTargetPeg3.Location = new System.Drawing.Point(8, 124);
            this.txtDistTargetPeg3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtDistTargetPeg3.Name = "txtDistTargetPeg3";
            this.txtDistTargetPeg3.Size = new System.Drawing.Size(136, 29);
            this.txtDistTargetPeg3.TabIndex = 16;
            // 
            // txtDistTargetPeg2
            // 
            this.txtDistTargetPeg2.Location = new System.Drawing.Point(8, 80);
            this.txtDistTargetPeg2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtDistTargetPeg2.Name = "txtDistTargetPeg2";
            this.txtDistTargetPeg2.Size = new System.Drawing.Size(136, 29);
            this.txtDistTargetPeg2.TabIndex = 11;
            // 
            // txtDistTargetPeg1
            // 
            this.txtDistTargetPeg1.Location = new System.Drawing.Point(8, 39);
            this.txtDistTargetPeg1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtDistTargetPeg1.Name = "txtDistTargetPeg1";
            this.txtDistTargetPeg1.Size = new System.Drawing.Size(136, 29);
            this.txtDistTargetPeg1.TabIndex = 6;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.vaControl4);
            this.groupBox10.Controls.Add(this.vaControl3);
            this.groupBox10.Controls.Add(this.vaControl2);
            this.groupBox10.Controls.Add(this.vaControl1);
            this.groupBox10.Location = new System.Drawing.Point(557, 178);
            this.groupBox10.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox10.Size = new System.Drawing.Size(201, 224);
            this.groupBox10.TabIndex = 8;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Observed ha";
            // 
            // vaControl4
            // 
            this.vaControl4.SetAllowNegative(true);
            this.vaControl4.SetNumberFormat("0.0000");
            this.vaControl4.Location = new System.Drawing.Point(10, 171);
            this.vaControl4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.vaControl4.Name = "vaControl4";
            this.vaControl4.Size = new System.Drawing.Size(161, 29);
            this.vaControl4.TabIndex = 22;
            this.vaControl4.SetUseDms(true);
            this.vaControl4.SetValue(null);
            // 
            // vaControl3
            // 
            this.vaControl3.SetAllowNegative(true);
            this.vaControl3.SetNumberFormat("0.0000");
            this.vaControl3.Location = new System.Drawing.Point(10, 126);
            this.vaControl3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.vaControl3.Name = "vaControl3";
            this.vaControl3.Size = new System.Drawing.Size(161, 29);
            this.vaControl3.TabIndex = 17;
            this.vaControl3.SetUseDms(true);
            this.vaControl3.SetValue(null);
            // 
            // vaControl2
            // 
            this.vaControl2.SetAllowNegative(true);
            this.vaControl2.SetNumberFormat("0.0000");
            this.vaControl2.Location = new System.Drawing.Point(10, 80);
            this.vaControl2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.vaControl2.Name = "vaControl2";
            this.vaControl2.Size = new System.Drawing.Size(161, 29);
            this.vaControl2.TabIndex = 12;
            this.vaControl2.SetUseDms(true);
            this.vaControl2.SetValue(null);
            // 
            // vaControl1
            // 
            this.vaControl1.SetAllowNegative(true);
            this.vaControl1.SetNumberFormat("0.0000");
            this.vaControl1.Location = new System.Drawing.Point(10, 39);
            this.vaControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.vaControl1.Name = "vaControl1";
            this.vaControl1.Size = new System.Drawing.Size(161, 29);
            this.vaControl1.TabIndex = 7;
            this.vaControl1.SetUseDms(true);
            this.vaControl1.SetValue(null);
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.cmdCalculate);
            this.groupBox14.Controls.Add(this.label7);
            this.groupBox14.Controls.Add(this.label5);
            this.groupBox14.Controls.Add(this.label6);
            this.groupBox14.Controls.Add(this.txtNewPegZ);
            this.groupBox14.Controls.Add(this.txtNewPegY);
            this.groupBox14.Controls.Add(this.txtNewPegX);
            this.groupBox14.Location = new System.Drawing.Point(18, 411);
            this.groupBox14.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox14.Size = new System.Drawing.Size(1158, 82);
            this.groupBox14.TabIndex = 9;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "New Peg Coordinates";
            // 
            // cmdCalculate
            // 
            this.cmdCalculate.Location = new System.Drawing.Point(811, 27);
            this.cmdCalculate.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdCalculate.Name = "cmdCalculate";
            this.cmdCalculate.Size = new System.Drawing.Size(109, 42);
            this.cmdCalculate.TabIndex = 28;
            this.cmdCalculate.Text = "&Calculate";
            this.cmdCalculate.UseVisualStyleBackColor = true;
            this.cmdCalculate.Click += new System.EventHandler(this.cmdCalculate_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(242, 36);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 25);
            this.label7.TabIndex = 6;
            this.label7.Text = "X";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 36);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 25);
            this.label5.TabIndex = 5;
            this.label5.Text = "Y";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(472, 36);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(30, 25);
            this.label6.TabIndex = 4;
            this.label6.Text = "Z";
            // 
            // txtNewPegZ
            // 
            this.txtNewPegZ.Enabled = false;
            this.txtNewPegZ.Location = new System.Drawing.Point(507, 32);
            this.txtNewPegZ.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtNewPegZ.Name = "txtNewPegZ";
            this.txtNewPegZ.Size = new System.Drawing.Size(177, 29);
            this.txtNewPegZ.TabIndex = 48;
            // 
            // txtNewPegY
            // 
            this.txtNewPegY.Enabled = false;
            this.txtNewPegY.Location = new System.Drawing.Point(54, 32);
            this.txtNewPegY.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtNewPegY.Name = "txtNewPegY";
            this.txtNewPegY.Size = new System.Drawing.Size(177, 29);
            this.txtNewPegY.TabIndex = 46;
            // 
            // txtNewPegX
            // 
            this.txtNewPegX.Enabled = false;
            this.txtNewPegX.Location = new System.Drawing.Point(279, 32);
            this.txtNewPegX.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtNewPegX.Name = "txtNewPegX";
            this.txtNewPegX.Size = new System.Drawing.Size(177, 29);
            this.txtNewPegX.TabIndex = 47;
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.txtComment);
            this.groupBox15.Location = new System.Drawing.Point(19, 600);
            this.groupBox15.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox15.Size = new System.Drawing.Size(1156, 237);
            this.groupBox15.TabIndex = 10;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Surveyors Comments";
            // 
            // txtComment
            // 
            this.txtComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtComment.Location = new System.Drawing.Point(4, 26);
            this.txtComment.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(1148, 207);
            this.txtComment.TabIndex = 27;
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.txtFieldBook);
            this.groupBox16.Controls.Add(this.txtFieldBookPage);
            this.groupBox16.Controls.Add(this.label16);
            this.groupBox16.Controls.Add(this.label15);
            this.groupBox16.Location = new System.Drawing.Point(18, 502);
            this.groupBox16.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox16.Size = new System.Drawing.Size(1158, 88);
            this.groupBox16.TabIndex = 11;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Field Book";
            // 
            // txtFieldBook
            // 
            this.txtFieldBook.Location = new System.Drawing.Point(124, 40);
            this.txtFieldBook.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtFieldBook.Name = "txtFieldBook";
            this.txtFieldBook.Size = new System.Drawing.Size(136, 29);
            this.txtFieldBook.TabIndex = 25;
            // 
            // txtFieldBookPage
            // 
            this.txtFieldBookPage.Location = new System.Drawing.Point(441, 40);
            this.txtFieldBookPage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtFieldBookPage.Name = "txtFieldBookPage";
            this.txtFieldBookPage.Size = new System.Drawing.Size(136, 29);
            this.txtFieldBookPage.TabIndex = 26;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(275, 40);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(161, 25);
            this.label16.TabIndex = 1;
            this.label16.Text = "Page";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 40);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(110, 25);
            this.label15.TabIndex = 0;
            this.label15.Text = "Book No";
            // 
            // grpPegDetails
            // 
            this.grpPegDetails.Controls.Add(this.cmbPegType);
            this.grpPegDetails.Controls.Add(this.cmbWorkPlace);
            this.grpPegDetails.Controls.Add(this.txtInstHeight);
            this.grpPegDetails.Controls.Add(this.label21);
            this.grpPegDetails.Controls.Add(this.lblPegType);
            this.grpPegDetails.Controls.Add(this.label18);
            this.grpPegDetails.Controls.Add(this.txtNewPegName);
            this.grpPegDetails.Controls.Add(this.txtAuthorised);
            this.grpPegDetails.Controls.Add(this.txtSurveyor);
            this.grpPegDetails.Controls.Add(this.label19);
            this.grpPegDetails.Controls.Add(this.label20);
            this.grpPegDetails.Controls.Add(this.lblWorkplace);
            this.grpPegDetails.Location = new System.Drawing.Point(19, 4);
            this.grpPegDetails.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpPegDetails.Name = "grpPegDetails";
            this.grpPegDetails.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpPegDetails.Size = new System.Drawing.Size(1156, 165);
            this.grpPegDetails.TabIndex = 12;
            this.grpPegDetails.TabStop = false;
            this.grpPegDetails.Text = "New Peg";
            // 
            // txtInstHeight
            // 
            this.txtInstHeight.Location = new System.Drawing.Point(930, 75);
            this.txtInstHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtInstHeight.Name = "txtInstHeight";
            this.txtInstHeight.Size = new System.Drawing.Size(136, 29);
            this.txtInstHeight.TabIndex = 4;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(752, 80);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(170, 25);
            this.label21.TabIndex = 14;
            this.label21.Text = "Instrument H";
            // 
            // lblPegType
            // 
            this.lblPegType.AutoSize = true;
            this.lblPegType.Location = new System.Drawing.Point(388, 80);
            this.lblPegType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPegType.Name = "lblPegType";
            this.lblPegType.Size = new System.Drawing.Size(103, 25);
            this.lblPegType.TabIndex = 12;
            this.lblPegType.Text = "Peg Type:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(23, 80);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(97, 25);
            this.label18.TabIndex = 11;
            this.label18.Text = "Peg Register:";
            // 
            // txtNewPegName
            // 
            this.txtNewPegName.Location = new System.Drawing.Point(124, 76);
            this.txtNewPegName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtNewPegName.Name = "txtNewPegName";
            this.txtNewPegName.Size = new System.Drawing.Size(245, 29);
            this.txtNewPegName.TabIndex = 2;
            this.txtNewPegName.Leave += new System.EventHandler(this.txtNewPegName_Leave);
            // 
            // txtAuthorised
            // 
            this.txtAuthorised.Enabled = false;
            this.txtAuthorised.Location = new System.Drawing.Point(494, 117);
            this.txtAuthorised.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtAuthorised.Name = "txtAuthorised";
            this.txtAuthorised.Size = new System.Drawing.Size(245, 29);
            this.txtAuthorised.TabIndex = 45;
            // 
            // txtSurveyor
            // 
            this.txtSurveyor.Enabled = false;
            this.txtSurveyor.Location = new System.Drawing.Point(124, 117);
            this.txtSurveyor.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtSurveyor.Name = "txtSurveyor";
            this.txtSurveyor.Size = new System.Drawing.Size(245, 29);
            this.txtSurveyor.TabIndex = 44;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(378, 122);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(112, 25);
            this.label19.TabIndex = 2;
            this.label19.Text = "Authorised:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(22, 120);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(97, 25);
            this.label20.TabIndex = 1;
            this.label20.Text = "Coll:";
            // 
            // lblWorkplace
            // 
            this.lblWorkplace.AutoSize = true;
            this.lblWorkplace.Location = new System.Drawing.Point(8, 38);
            this.lblWorkplace.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWorkplace.Name = "lblWorkplace";
            this.lblWorkplace.Size = new System.Drawing.Size(112, 25);
            this.lblWorkplace.TabIndex = 0;
            this.lblWorkplace.Text = "Workplace:";
            // 
            // grpObservedVa
            // 
            this.grpObservedVa.Controls.Add(this.vaControl8);
            this.grpObservedVa.Controls.Add(this.vaControl7);
            this.grpObservedVa.Controls.Add(this.vaControl6);
            this.grpObservedVa.Controls.Add(this.vaControl5);
            this.grpObservedVa.Location = new System.Drawing.Point(766, 178);
            this.grpObservedVa.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpObservedVa.Name = "grpObservedVa";
            this.grpObservedVa.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpObservedVa.Size = new System.Drawing.Size(201, 224);
            this.grpObservedVa.TabIndex = 9;
            this.grpObservedVa.TabStop = false;
            this.grpObservedVa.Text = "Observed va";
            // 
            // vaControl8
            // 
            this.vaControl8.SetAllowNegative(true);
            this.vaControl8.SetNumberFormat("0.0000");
            this.vaControl8.Location = new System.Drawing.Point(12, 171);
            this.vaControl8.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.vaControl8.Name = "vaControl8";
            this.vaControl8.Size = new System.Drawing.Size(161, 29);
            this.vaControl8.TabIndex = 23;
            this.vaControl8.SetUseDms(true);
            this.vaControl8.SetValue(null);
            // 
            // vaControl7
            // 
            this.vaControl7.SetAllowNegative(true);
            this.vaControl7.SetNumberFormat("0.0000");
            this.vaControl7.Location = new System.Drawing.Point(12, 126);
            this.vaControl7.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.vaControl7.Name = "vaControl7";
            this.vaControl7.Size = new System.Drawing.Size(161, 29);
            this.vaControl7.TabIndex = 18;
            this.vaControl7.SetUseDms(true);
            this.vaControl7.SetValue(null);
            // 
            // vaControl6
            // 
            this.vaControl6.SetAllowNegative(true);
            this.vaControl6.SetNumberFormat("0.0000");
            this.vaControl6.Location = new System.Drawing.Point(12, 80);
            this.vaControl6.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.vaControl6.Name = "vaControl6";
            this.vaControl6.Size = new System.Drawing.Size(161, 29);
            this.vaControl6.TabIndex = 13;
            this.vaControl6.SetUseDms(true);
            this.vaControl6.SetValue(null);
            // 
            // vaControl5
            // 
            this.vaControl5.SetAllowNegative(true);
            this.vaControl5.SetNumberFormat("0.0000");
            this.vaControl5.Location = new System.Drawing.Point(12, 39);
            this.vaControl5.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.vaControl5.Name = "vaControl5";
            this.vaControl5.Size = new System.Drawing.Size(161, 29);
            this.vaControl5.TabIndex = 8;
            this.vaControl5.SetUseDms(true);
            this.vaControl5.SetValue(null);
            // 
            // grpTarget1
            // 
            this.grpTarget1.Controls.Add(this.txtPegPrismHeight4);
            this.grpTarget1.Controls.Add(this.txtPegPrismHeight3);
            this.grpTarget1.Controls.Add(this.txtPegPrismHeight2);
            this.grpTarget1.Controls.Add(this.txtPegPrismHeight1);
            this.grpTarget1.Location = new System.Drawing.Point(975, 178);
            this.grpTarget1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpTarget1.Name = "grpTarget1";
            this.grpTarget1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpTarget1.Size = new System.Drawing.Size(201, 224);
            this.grpTarget1.TabIndex = 10;
            this.grpTarget1.TabStop = false;
            this.grpTarget1.Text = "Target Peg Prism Heights";
            // 
            // txtPegPrismHeight4
            // 
            this.txtPegPrismHeight4.Location = new System.Drawing.Point(8, 171);
            this.txtPegPrismHeight4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPegPrismHeight4.Name = "txtPegPrismHeight4";
            this.txtPegPrismHeight4.Size = new System.Drawing.Size(136, 29);
            this.txtPegPrismHeight4.TabIndex = 24;
            // 
            // txtPegPrismHeight3
            // 
            this.txtPegPrismHeight3.Location = new System.Drawing.Point(8, 124);
            this.txtPegPrismHeight3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPegPrismHeight3.Name = "txtPegPrismHeight3";
            this.txtPegPrismHeight3.Size = new System.Drawing.Size(136, 29);
            this.txtPegPrismHeight3.TabIndex = 19;
            // 
            // txtPegPrismHeight2
            // 
            this.txtPegPrismHeight2.Location = new System.Drawing.Point(8, 80);
            this.txtPegPrismHeight2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPegPrismHeight2.Name = "txtPegPrismHeight2";
            this.txtPegPrismHeight2.Size = new System.Drawing.Size(136, 29);
            this.txtPegPrismHeight2.TabIndex = 14;
            // 
            // txtPegPrismHeight1
            // 
            this.txtPegPrismHeight1.Location = new System.Drawing.Point(8, 39);
            this.txtPegPrismHeight1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPegPrismHeight1.Name = "txtPegPrismHeight1";
            this.txtPegPrismHeight1.Size = new System.Drawing.Size(136, 29);
            this.txtPegPrismHeight1.TabIndex = 9;
            // 
            // cmbWorkPlace
            // 
            this.cmbWorkPlace.Location = new System.Drawing.Point(126, 33);
            this.cmbWorkPlace.Name = "cmbWorkPlace";
            this.cmbWorkPlace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbWorkPlace.Size = new System.Drawing.Size(175, 38);
            this.cmbWorkPlace.TabIndex = 46;
            // 
            // cmbTarget1
            // 
            this.cmbTarget1.Location = new System.Drawing.Point(99, 37);
            this.cmbTarget1.Name = "cmbTarget1";
            this.cmbTarget1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTarget1.Size = new System.Drawing.Size(223, 38);
            this.cmbTarget1.TabIndex = 15;
            // 
            // cmbTarget2
            // 
            this.cmbTarget2.Location = new System.Drawing.Point(101, 80);
            this.cmbTarget2.Name = "cmbTarget2";
            this.cmbTarget2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTarget2.Size = new System.Drawing.Size(221, 38);
            this.cmbTarget2.TabIndex = 16;
            // 
            // cmbTarget3
            // 
            this.cmbTarget3.Location = new System.Drawing.Point(101, 125);
            this.cmbTarget3.Name = "cmbTarget3";
            this.cmbTarget3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTarget3.Size = new System.Drawing.Size(221, 38);
            this.cmbTarget3.TabIndex = 17;
            // 
            // cmbTarget4
            // 
            this.cmbTarget4.Location = new System.Drawing.Point(101, 167);
            this.cmbTarget4.Name = "cmbTarget4";
            this.cmbTarget4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTarget4.Size = new System.Drawing.Size(221, 38);
            this.cmbTarget4.TabIndex = 18;
            // 
            // cmbPegType
            // 
            this.cmbPegType.Location = new System.Drawing.Point(498, 73);
            this.cmbPegType.Name = "cmbPegType";
            this.cmbPegType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPegType.Size = new System.Drawing.Size(241, 38);
            this.cmbPegType.TabIndex = 47;
            // 
            // ucResection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpTarget1);
            this.Controls.Add(this.grpObservedVa);
            this.Controls.Add(this.grpPegDetails);
            this.Controls.Add(this.groupBox16);
            this.Controls.Add(this.groupBox15);
            this.Controls.Add(this.groupBox14);
            this.Controls.Add(this.groupBox10);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.grpObservedPegs);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ucResection";
            this.Size = new System.Drawing.Size(1204, 858);
            this.grpObservedPegs.ResumeLayout(false);
            this.grpObservedPegs.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.grpPegDetails.ResumeLayout(false);
            this.grpPegDetails.PerformLayout();
            this.grpObservedVa.ResumeLayout(false);
            this.grpObservedVa.PerformLayout();
            this.grpTarget1.ResumeLayout(false);
            this.grpTarget1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWorkPlace.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTarget1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTarget2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTarget3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTarget4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPegType.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * The panel moves one trilateration job between its fields and a FreeStationTrilateration object.
 * SetContainer fills the reference-peg, workplace and peg-type combos, sharing the first two lists
 * through Cacheing.Cache. Assigning Job copies the job into the fields. Calculate and Save go the
 * other way: DataFromDialog copies the fields back, the job's tolerance check runs, and the new
 * coordinates are shown. Save then stores the new peg through PegServices, approves it if
 * Authorise ran first, and records the outcome in the flag that CanClose returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller.Controls
{
	/// <summary>
	/// Editor panel for one trilateration job. It fixes a new peg from direct and trans distances
	/// to three approved reference pegs. The host must call SetContainer before the control loads
	/// or any peg lookup runs, because those steps read the parent.
	/// </summary>
	public class ucTrilateration : UserControl, IEditorDocument, IFreeStation
	{
		/// <summary>
		/// Save sets this flag: true after the peg is stored, false when the job is incomplete. A
		/// thrown exception leaves it unchanged.
		/// </summary>
		private bool isClosed;
		private bool isApprove;
		/// <summary>
		/// This holds the result of the last tolerance check, or false when the entries were
		/// invalid. Authorise forces it true, but Save recalculates and overwrites it.
		/// </summary>
		private bool calcOk;
		/// <summary>
		/// CheckPeg sets this when the peg box loses focus, so it stays false until the user has
		/// left that box at least once.
		/// </summary>
		private bool newpeg;
		private bool authorised;
		private IEditContainer parent;
		private bool cancelThread;
		private System.ComponentModel.IContainer components = null;
		private GroupBox gbRefPegs;
		private Label lblRefPeg3;
		private Label lblRefPeg2;
		private Label lblRefPeg1;
		private GroupBox gbDirectDistances;
		private TextBox txtDirectDistance3;
		private TextBox txtDirectDistance2;
		private TextBox txtDirectDistance1;
		private GroupBox gbTransDistances;
		private TextBox txtTransDistance3;
		private TextBox txtTransDistance2;
		private TextBox txtTransDistance1;
		private GroupBox gpbCalcResults;
		private Label lblEasting;
		private Label lblNorthing;
		private Label lblRl;
		private TextBox txtRl;
		private TextBox txtNorthing;
		private TextBox txtEasting;
		private GroupBox gbComments;
		private TextBox txtSurveyorComments;
		private Button btnCalc;
		private GroupBox gbFieldBook;
		private TextBox txtFieldBook;
		private TextBox txtFieldBookPage;
		private Label lblFieldBookPage;
		private Label lblFieldBook;
		private GroupBox gbEntryDetails;
		private TextBox txtApprovedBy;
		private TextBox txtSurveyor;
		private Label lblApprovedBy;
		private Label lblSurveyor;
		private Label lblWorkplace;
		private Label lblType;
		private Label lblPeg;
		private TextBox txtPeg;
		private ComboBoxEdit ceRefPeg3;
		private ComboBoxEdit ceRefPeg2;
		private ComboBoxEdit ceRefPeg1;
		private ComboBoxEdit ceType;
		private ComboBoxEdit ceWorkplace;
		/// <summary>
		/// The job starts as a fresh object, so Calculate works even if the host never assigns Job.
		/// </summary>
		private FreeStationTrilateration job = new FreeStationTrilateration();

		public ucTrilateration()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.txtSurveyor.Text = "";
		}

		public FreeStationTrilateration Job
		{
			get { return this.job; }
			// Replacing the job rewrites every field from it, and locks the panel if the job is
			// already approved.
			set 
			{
				this.job = value; 
				this.HandleJobChanged();
			}
		}

		public bool CancelThread
		{
			get { return this.cancelThread; }
			set { this.cancelThread = value; }
		}

		/// <summary>
		/// InitializeComponent wires this handler to the button's Click event.
		/// </summary>
		private void btnCalc_Click(object sender, EventArgs e)
		{
			this.HandleCalculateClicked();
		}


		/// <summary>
		/// CheckPeg calls this right after recomputing newpeg, so the colour always reflects the ID
		/// just entered.
		/// </summary>
		private void HandleCalculateApprove()
		{
			// A job with no JobID has not been saved yet. Only then are comments editable and the
			// peg name colour-coded: black for a new ID, red for one already in the group.
			if (!this.job.JobID.HasValue) {
				this.txtPeg.ForeColor = this.newpeg ? Color.Black : Color.Red;
				this.txtSurveyorComments.ReadOnly = false;
			} else {
				this.txtSurveyorComments.ReadOnly = true;
			}
		}

		/// <summary>
		/// The Calculate button and the start of Save both call this. On invalid input no
		/// coordinates are updated and the old values stay on screen.
		/// </summary>
		private void HandleCalculateClicked()
		{
			// Fields are copied into the job before the tolerance check, so the check and the
			// shown coordinates always match the current entries.
			if (this.DataFromDialog()) {
				// The message is cleared before the check, so a message left over from an earlier
				// run cannot be appended again.
				this.job.TolerenceMessage = null;
				this.calcOk = this.job.AllWithinTolerance();
				// Coordinates are shown to three decimals, e.g. 1234.56789 shows as 1234.568.
				this.txtEasting.Text = Math.Round(this.job.NewPeg.X, 3).ToString();
				this.txtNorthing.Text = Math.Round(this.job.NewPeg.Y, 3).ToString();
				this.txtRl.Text = Math.Round(this.job.NewPeg.Z, 3).ToString();
				// The Contains test stops repeated Calculate clicks from adding the same message
				// twice. A null message becomes an empty search string, which Contains always
				// finds, so nothing is appended.
				if (!this.calcOk && !this.job.SurveyorComments.Contains(this.job.TolerenceMessage ?? "")) {
					// The tolerance message is appended to the job's stored comments, not to
					// whatever is currently typed in the box.
					this.txtSurveyorComments.Text = this.job.SurveyorComments + this.job.TolerenceMessage;
				}
			} else {
				this.calcOk = false;
				MessageBox.Show("Some Data is missing or incorrect");
			}
		}

		/// <summary>
		/// Every field is overwritten from the job except the peg-type combo, which this method
		/// never sets.
		/// </summary>
		private void HandleJobChanged()
		{
			this.txtApprovedBy.Text = this.job.Approved;
			this.txtDirectDistance1.Text = this.job.DistanceToPeg1Direct.ToString();
			this.txtDirectDistance2.Text = this.job.DistanceToPeg2Direct.ToString();
			this.txtDirectDistance3.Text = this.job.DistanceToPeg3Direct.ToString();
			this.txtFieldBook.Text = this.job.FieldBook;
			this.txtFieldBookPage.Text = this.job.FieldBookPage;
			this.txtPeg.Text = this.job.NewPeg.Name;
			// Values are rounded to three decimals here, the same as after a calculation.
			this.txtEasting.Text = Math.Round(this.job.NewPeg.SX, 3).ToString();
			this.txtNorthing.Text = Math.Round(this.job.NewPeg.SY, 3).ToString();
			this.txtRl.Text = Math.Round(this.job.NewPeg.Z, 3).ToString();
			this.txtSurveyorComments.Text = this.job.SurveyorComments;
			this.txtSurveyor.Text = this.job.Surveyor;
			this.txtTransDistance1.Text = this.job.DistanceToPeg1Trans.ToString();
			this.txtTransDistance2.Text = this.job.DistanceToPeg2Trans.ToString();
			this.txtTransDistance3.Text = this.job.DistanceToPeg3Trans.ToString();
			this.ceRefPeg1.Text = this.job.Peg1.Name;
			this.ceRefPeg2.Text = this.job.Peg2.Name;
			this.ceRefPeg3.Text = this.job.Peg3.Name;
			this.ceWorkplace.Text = this.job.Workplace;

			// Any non-blank approver name disables every group, so an approved job can only be
			// viewed.
			if (! String.IsNullOrWhiteSpace(this.job.Approved)) {
				this.gbTransDistances.Enabled = false; 
				this.gbFieldBook.Enabled = false;
				this.gbDirectDistances.Enabled = false;
				this.gbEntryDetails.Enabled = false;
				this.gpbCalcResults.Enabled = false;
				this.gbRefPegs.Enabled = false;
				this.gbComments.Enabled = false;
			}

		}

		private bool DataFromDialog()
		{
			// Blank or non-numeric entries fail here. The reference pegs are resolved afterwards
			// through the parent, and one that is not an approved peg fails too.
			double d1 = 0, d2 = 0, d3 = 0, t1 = 0, t2 = 0, t3 = 0;
			// The && chain stops at the first blank or unparsable box, so a value such as "abc"
			// makes the whole check false. Zero and negative distances still pass.
			bool dataOk = ! String.IsNullOrWhiteSpace(this.txtDirectDistance1.Text) && ! String.IsNullOrWhiteSpace(this.txtDirectDistance2.Text) &&
				! String.IsNullOrWhiteSpace(this.txtDirectDistance3.Text) && ! String.IsNullOrWhiteSpace(this.txtTransDistance1.Text) &&
				! String.IsNullOrWhiteSpace(this.txtTransDistance2.Text) && ! String.IsNullOrWhiteSpace(this.txtTransDistance3.Text) &&
				! String.IsNullOrWhiteSpace(txtPeg.Text) &&
				double.TryParse(this.txtDirectDistance1.Text, out d1) && double.TryParse(this.txtDirectDistance2.Text, out d2) &&
				double.TryParse(this.txtDirectDistance3.Text, out d3) && double.TryParse(this.txtTransDistance1.Text, out t1) &&
				double.TryParse(this.txtTransDistance2.Text, out t2) && double.TryParse(this.txtTransDistance3.Text, out t3);
	
			if (dataOk) {
				// The distances are written to the job before the peg lookups. A lookup that fails
				// afterwards therefore leaves the job holding the new distances but its earlier
				// reference pegs.
				this.job.DistanceToPeg1Direct = d1;
				this.job.DistanceToPeg2Direct = d2;
				this.job.DistanceToPeg3Direct = d3;
				this.job.DistanceToPeg1Trans = t1;
				this.job.DistanceToPeg2Trans = t2;
				this.job.DistanceToPeg3Trans = t3;

				MineModellerData.PegRow p1 = this.parent.LookupApprovedPeg(this.ceRefPeg1.Text);
				if (p1 == null) return false;
				// Each reference peg is rebuilt from the looked-up row, so the job stores the
				// row's PegID and X, Y, Z rather than the typed text.
				Peg peg = new Peg();
				peg.Name = p1.PegID;
				peg.Location = new SPoint3D(p1.X, p1.Y, p1.Z);
				this.job.Peg1 = peg;

				MineModellerData.PegRow p2 = this.parent.LookupApprovedPeg(this.ceRefPeg2.Text);
				if (p2 == null) return false;
				peg = new Peg();
				peg.Name = p2.PegID;
				peg.Location = new SPoint3D(p2.X, p2.Y, p2.Z);
				this.job.Peg2 = peg;

				MineModellerData.PegRow p3 = this.parent.LookupApprovedPeg(this.ceRefPeg3.Text);
				if (p3 == null) return false;
				peg = new Peg();
				peg.Name = p3.PegID;
				peg.Location = new SPoint3D(p3.X, p3.Y, p3.Z);
				this.job.Peg3 = peg;

				// The peg name is taken untrimmed here, whereas CheckPeg stores the trimmed text.
				this.job.NewPeg.Name = this.txtPeg.Text;
				this.job.SurveyorComments = this.txtSurveyorComments.Text;
				this.job.FieldBook = this.txtFieldBook.Text;
				this.job.FieldBookPage = this.txtFieldBookPage.Text;
				this.job.Workplace = this.ceWorkplace.Text;
				this.job.NewPeg.Workplace = this.ceWorkplace.Text;
				this.job.Surveyor = this.txtSurveyor.Text;
				// The approver comes from the box, which HandleJobChanged or Authorise fills.
				this.job.Approved = this.txtApprovedBy.Text;
				this.job.NewPeg.PegType = this.ceType.Text;
				// Reference peg 1 is recorded as the new peg's backsight.
				this.job.NewPeg.BacksightPegID = this.job.Peg1.Name;
			}

			return dataOk;
		}

		public bool CanClose()
		{
			// Becomes true only after a successful Save, so the host can tell whether the job was
			// stored.
			return this.isClosed;
		}

		/// <summary>
		/// This returns true without any check or cleanup, so the host may always close the panel.
		/// </summary>
		public bool Close()
		{
			return true;
		}

		public void Print()
		{
		}
		/// <summary>
		/// This reads parent.Data and parent.CurrentGroup, so it needs SetContainer to have run
		/// first.
		/// </summary>
		private void CheckPeg()
		{
			// The peg is new only when its trimmed ID is not found in the parent's current group.
			this.newpeg = this.parent.Data.Peg.FindByPegGroupCodePegID(this.parent.CurrentGroup, this.txtPeg.Text.Trim()) == null;
			// The trimmed name is also written to the job, so a later lookup by name matches the
			// ID that was just checked.
			if (this.job != null) this.job.NewPeg.Name = this.txtPeg.Text.Trim();

			this.HandleCalculateApprove();
		}
		/// <summary>
		/// Saving recalculates first, so a stale calcOk from an earlier Calculate is never used. A
		/// job that is already approved and authorised is refused outright.
		/// </summary>
		public bool Save()
		{
			if (this.authorised && ! string.IsNullOrWhiteSpace(this.job.Approved))
			{
				MessageBox.Show("This job is already approved and cannot be edited");
				return false;
			}
  
			this.HandleCalculateClicked();
			if ( this.calcOk)
			{
				try
				{
					PegServices svc = new PegServices(this.parent.Data, this.parent.GetDAL());
					// The list holds only the new peg, and the peg's own PegGroup is passed as its
					// group.
					svc.CreateOrUpdatePeg(new System.Collections.Generic.List<Peg>(new Peg[]{this.job.NewPeg}), this.job, this.job.NewPeg.PegGroup, true);
					// Approval runs only after the peg is created or updated, and only when
					// Authorise was called on this panel.
					if (this.isApprove)
					{
						svc.ApprovePeg(this.job, "");
					}
					// The shared list cache is cleared so the next panel rebuilds its approved-peg
					// and workplace lists, which may now include this peg.
					Cacheing.Cache.Clear();
				}
				catch(Exception ex)
				{
					// On failure the cache is not cleared and isClosed keeps its earlier value, so
					// CanClose still reports the previous state.
					MessageBox.Show("Peg not added: " + ex.Message);
					return false;
				}

			}
			else
			{
				MessageBox.Show("Job not filled in completely");
				// The assignment records that the job is not closed and returns false.
				return this.isClosed = false;
			}

			return this.isClosed = true;
		}

		public void SetContainer(IEditContainer parent)
		{
			this.parent = parent;
			// The wait cursor covers the row scans below and is reset after the peg types are
			// loaded.
			Cursor.Current = Cursors.WaitCursor;
			// The approved-peg list is built once and shared through Cacheing.Cache. Later panels
			// copy it with Assign instead of rescanning every peg row. Sorting is switched off
			// while adding and back on once the list is complete.
			if (!Cacheing.Cache.ContainsKey("TRILATAPPROVEDPEG"))
			{
				this.ceRefPeg1.Properties.Sorted = false;
				foreach(MineModellerData.PegRow p in parent.Data.Peg.Rows)
				{
					// Only rows that the parent reports as approved are listed, with their IDs
					// trimmed, so the combos offer exactly the names that LookupApprovedPeg can
					// resolve.
					if (this.parent.IsPegApproved(p)) this.ceRefPeg1.Properties.Items.Add(p.PegID.Trim());
				}
				this.ceRefPeg1.Properties.Sorted = true;
				// The cache keeps this combo's Properties object itself, and later panels copy
				// from it.
				Cacheing.Cache["TRILATAPPROVEDPEG"] = this.ceRefPeg1.Properties;
			}
			else
				this.ceRefPeg1.Properties.Assign(Cacheing.Cache["TRILATAPPROVEDPEG"] as RepositoryItem);
			// All three reference combos share peg 1's item list, so any approved peg can be
			// chosen in each slot.
			this.ceRefPeg2.Properties.Assign(this.ceRefPeg1.Properties);
			// Slot 3 copies the same list, so a peg may be chosen in more than one slot. Nothing
			// here prevents duplicates.
			this.ceRefPeg3.Properties.Assign(this.ceRefPeg1.Properties);
			if (!Cacheing.Cache.ContainsKey("TRILATWORKPLACE"))
			{
				this.ceWorkplace.Properties.Sorted = false;
				foreach(MineModellerData.WorkplaceRow w in parent.Data.Workplace.Rows)
				{
					// Every workplace row is listed without filtering, trimmed the same way as peg
					// IDs.
					this.ceWorkplace.Properties.Items.Add(w.WorkPlaceID.Trim());
				}
				this.ceWorkplace.Properties.Sorted = true;
				Cacheing.Cache["TRILATWORKPLACE"] = this.ceWorkplace.Properties;
			}
			else
				this.ceWorkplace.Properties.Assign(Cacheing.Cache["TRILATWORKPLACE"] as RepositoryItem);
			// Peg types are not cached and are reloaded for every panel.
			foreach (MineModellerData.PegTypeRow t in parent.Data.PegType.Rows)
				this.ceType.Properties.Items.Add(t.PegTypeCode.Trim());

			// The default cursor is restored only after all three lists are filled.
			Cursor.Current = Cursors.Default;
		}

		public bool Authorise()
		{
			// The approver is the current user from settings. Setting isApprove makes the next
			// Save also approve the job.
			this.job.Approved = MineModellerSettings.Default.CurrentName;
			this.txtApprovedBy.Text = this.job.Approved;
			// The chained assignment sets isApprove and calcOk to true and returns true.
			return this.isApprove = this.calcOk = true;
		}

		private void ucTrilateration_Load(object sender, EventArgs e)
		{
			// This reads settings through the parent, so SetContainer must have run before Load.
			this.txtSurveyor.ReadOnly = !this.parent.GetSettings().AllowSurveyorNameChange;
		}

        /// <summary>
        /// InitializeComponent wires this handler to the peg box's Leave event, so the
        /// new-or-existing check runs each time focus leaves it.
        /// </summary>
        private void txtPeg_Leave(object sender, EventArgs e)
        {
            this.CheckPeg();
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This builds the layout. It wires the Calculate click, the peg box Leave event and the
		/// control's Load event. The result boxes and the approver box start disabled, so they can
		/// only be filled by code.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbRefPegs = new System.Windows.Forms.GroupBox();
			this.ceRefPeg3 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ceRefPeg2 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ceRefPeg1 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblRefPeg3 = new System.Windows.Forms.Label();
			this.lblRefPeg2 = new System.Windows.Forms.Label();
			this.lblRefPeg1 = new System.Windows.Forms.Label();
			this.gbDirectDistances = new System.Windows.Forms.GroupBox();
			this.txtDirectDistance3 = new System.Windows.Forms.TextBox();
			this.txtDirectDistance2 = new System.Windows.Forms.TextBox();
			this.txtDirectDistance1 = new System.Windows.Forms.TextBox();
			this.gbTransDistances = new System.Windows.Forms.GroupBox();
			this.txtTransDistance3 = new System.Windows.Forms.TextBox();
			this.txtTransDistance2 = new System.Windows.Forms.TextBox();
			this.txtTransDistance1 = new System.Windows.Forms.TextBox();
			this.gpbCalcResults = new System.Windows.Forms.GroupBox();
			this.btnCalc = new System.Windows.Forms.Button();
			this.lblEasting = new System.Windows.Forms.Label();
			this.lblNorthing = new System.Windows.Forms.Label();
			this.lblRl = new System.Windows.Forms.Label();
			this.txtRl = new System.Windows.Forms.TextBox();
			this.txtNorthing = new System.Windows.Forms.TextBox();
			this.txtEasting = new System.Windows.Forms.TextBox();
			this.gbComments = new System.Windows.Forms.GroupBox();
			this.txtSurveyorComments = new System.Windows.Forms.TextBox();
			this.gbFieldBook = new System.Windows.Forms.GroupBox();
			this.txtFieldBook = new System.Windows.Forms.TextBox();
			this.txtFieldBookPage = new System.Windows.Forms.TextBox();
			this.lblFieldBookPage = new System.Windows.Forms.Label();
			this.lblFieldBook = new System.Windows.Forms.Label();
			this.gbEntryDetails = new System.Windows.Forms.GroupBox();
			this.ceType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ceWorkplace = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblType = new System.Windows.Forms.Label();
			this.lblPeg = new System.Windows.Forms.Label();
			this.txtPeg = new System.Windows.Forms.TextBox();
			this.txtApprovedBy = new System.Windows.Forms.TextBox();
			this.txtSurveyor = new System.Windows.Forms.TextBox();
			this.lblApprovedBy = new System.Windows.Forms.Label();
			this.lblSurveyor = new System.Windows.Forms.Label();
			this.lblWorkplace = new System.Windows.Forms.Label();
			this.gbRefPegs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceRefPeg3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceRefPeg2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceRefPeg1.Properties)).BeginInit();
			this.gbDirectDistances.SuspendLayout();
			this.gbTransDistances.SuspendLayout();
			this.gpbCalcResults.SuspendLayout();
			this.gbComments.SuspendLayout();
			this.gbFieldBook.SuspendLayout();
			this.gbEntryDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceWorkplace.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// gbRefPegs
			// 
			this.gbRefPegs.Controls.Add(this.ceRefPeg3);
			this.gbRefPegs.Controls.Add(this.ceRefPeg2);
			this.gbRefPegs.Controls.Add(this.ceRefPeg1);
			this.gbRefPegs.Controls.Add(this.lblRefPeg3);
			this.gbRefPegs.Controls.Add(this.lblRefPeg2);
			this.gbRefPegs.Controls.Add(this.lblRefPeg1);
			this.gbRefPegs.Location = new System.Drawing.Point(18, 178);
			this.gbRefPegs.Margin = new System.Windows.Forms.Padding(4);
			this.gbRefPegs.Name = "gbRefPegs";
			this.gbRefPegs.Padding = new System.Windows.Forms.Padding(4);
			this.gbRefPegs.Size = new System.Drawing.Size(329, 172);
			this.gbRefPegs.TabIndex = 6;
			this.gbRefPegs.TabStop = false;
			this.gbRefPegs.Text = "";
			// 
			// ceRefPeg3
			// 
			this.ceRefPeg3.Location = new System.Drawing.Point(101, 125);
			this.ceRefPeg3.Name = "ceRefPeg3";
			this.ceRefPeg3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ceRefPeg3.Size = new System.Drawing.Size(221, 38);
			this.ceRefPeg3.TabIndex = 14;
			// 
			// ceRefPeg2
			// 
			this.ceRefPeg2.Location = new System.Drawing.Point(101, 80);
			this.ceRefPeg2.Name = "ceRefPeg2";
			this.ceRefPeg2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ceRefPeg2.Size = new System.Drawing.Size(221, 38);
			this.ceRefPeg2.TabIndex = 13;
			// 
			// ceRefPeg1
			// 
			this.ceRefPeg1.Location = new System.Drawing.Point(99, 37);
			this.ceRefPeg1.Name = "ceRefPeg1";
			this.ceRefPeg1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ceRefPeg1.Size = new System.Drawing.Size(223, 38);
			this.ceRefPeg1.TabIndex = 12;
			// 
			// lblRefPeg3
			// 
			this.lblRefPeg3.AutoSize = true;
			this.lblRefPeg3.Location = new System.Drawing.Point(8, 132);
			this.lblRefPeg3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblRefPeg3.Name = "lblRefPeg3";
			this.lblRefPeg3.Size = new System.Drawing.Size(63, 25);
			this.lblRefPeg3.TabIndex = 11;
			this.lblRefPeg3.Text = "";
			// 
			// lblRefPeg2
			// 
			this.lblRefPeg2.AutoSize = true;
			this.lblRefPeg2.Location = new System.Drawing.Point(8, 87);
			this.lblRefPeg2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblRefPeg2.Name = "lblRefPeg2";
			this.lblRefPeg2.Size = new System.Drawing.Size(86, 25);
			this.lblRefPeg2.TabIndex = 9;
			this.lblRefPeg2.Text = "";
			// 
			// lblRefPeg1
			// 
			this.lblRefPeg1.AutoSize = true;
			this.lblRefPeg1.Location = new System.Drawing.Point(8, 44);
			this.lblRefPeg1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblRefPeg1.Name = "lblRefPeg1";
			this.lblRefPeg1.Size = new System.Drawing.Size(55, 25);
			this.lblRefPeg1.TabIndex = 7;
			this.lblRefPeg1.Text = "";
			// 
			// gbDirectDistances
			// 
			this.gbDirectDistances.Controls.Add(this.txtDirectDistance3);
			this.gbDirectDistances.Controls.Add(this.txtDirectDistance2);
			this.gbDirectDistances.Controls.Add(this.txtDirectDistance1);
			this.gbDirectDistances.Location = new System.Drawing.Point(355, 178);
			this.gbDirectDistances.Margin = new System.Windows.Forms.Padding(4);
			this.gbDirectDistances.Name = "gbDirectDistances";
			this.gbDirectDistances.Padding = new System.Windows.Forms.Padding(4);
			this.gbDirectDistances.Size = new System.Drawing.Size(258, 172);
			this.gbDirectDistances.TabIndex = 7;
			this.gbDirectDistances.TabStop = false;
			this.gbDirectDistances.Text = "";
			// 
			// txtDirectDistance3
			// 
			this.txtDirectDistance3.Location = new System.Drawing.Point(8, 124);
			this.txtDirectDistance3.Margin = new System.Windows.Forms.Padding(4);
			this.txtDirectDistance3.Name = "txtDirectDistance3";
			this.txtDirectDistance3.Size = new System.Drawing.Size(136, 29);
			this.txtDirectDistance3.TabIndex = 11;
			// 
			// txtDirectDistance2
			// 
			this.txtDirectDistance2.Location = new System.Drawing.Point(8, 80);
			this.txtDirectDistance2.Margin = new System.Windows.Forms.Padding(4);
			this.txtDirectDistance2.Name = "txtDirectDistance2";
			this.txtDirectDistance2.Size = new System.Drawing.Size(136, 29);
			this.txtDirectDistance2.TabIndex = 8;
			// 
			// txtDirectDistance1
			// 
			this.txtDirectDistance1.Location = new System.Drawing.Point(8, 39);
			this.txtDirectDistance1.Margin = new System.Windows.Forms.Padding(4);
			this.txtDirectDistance1.Name = "txtDirectDistance1";
			this.txtDirectDistance1.Size = new System.Drawing.Size(136, 29);
			this.txtDirectDistance1.TabIndex = 5;
			// 
			// gbTransDistances
			// 
			this.gbTransDistances.Controls.Add(this.txtTransDistance3);
			this.gbTransDistances.Controls.Add(this.txtTransDistance2);
			this.gbTransDistances.Controls.Add(this.txtTransDistance1);
			this.gbTransDistances.Location = new System.Drawing.Point(622, 178);
			this.gbTransDistances.Margin = new System.Windows.Forms.Padding(4);
			this.gbTransDistances.Name = "gbTransDistances";
			this.gbTransDistances.Padding = new System.Windows.Forms.Padding(4);
			this.gbTransDistances.Size = new System.Drawing.Size(261, 172);
			this.gbTransDistances.TabIndex = 8;
			this.gbTransDistances.TabStop = false;
			this.gbTransDistances.Text = "";
			// 
			// txtTransDistance3
			// 
			this.txtTransDistance3.Location = new System.Drawing.Point(8, 124);
			this.txtTransDistance3.Margin = new System.Windows.Forms.Padding(4);
			this.txtTransDistance3.Name = "txtTransDistance3";
			this.txtTransDistance3.Size = new System.Drawing.Size(136, 29);
			this.txtTransDistance3.TabIndex = 12;
			// 
			// txtTransDistance2
			// 
			this.txtTransDistance2.Location = new System.Drawing.Point(8, 80);
			this.txtTransDistance2.Margin = new System.Windows.Forms.Padding(4);
			this.txtTransDistance2.Name = "txtTransDistance2";
			this.txtTransDistance2.Size = new System.Drawing.Size(136, 29);
			this.txtTransDistance2.TabIndex = 9;
			// 
			// txtTransDistance1
			// 
			this.txtTransDistance1.Location = new System.Drawing.Point(8, 39);
			this.txtTransDistance1.Margin = new System.Windows.Forms.Padding(4);
			this.txtTransDistance1.Name = "txtTransDistance1";
			this.txtTransDistance1.Size = new System.Drawing.Size(136, 29);
			this.txtTransDistance1.TabIndex = 6;
			// 
			// gpbCalcResults
			// 
			this.gpbCalcResults.Controls.Add(this.btnCalc);
			this.gpbCalcResults.Controls.Add(this.lblEasting);
			this.gpbCalcResults.Controls.Add(this.lblNorthing);
			this.gpbCalcResults.Controls.Add(this.lblRl);
			this.gpbCalcResults.Controls.Add(this.txtRl);
			this.gpbCalcResults.Controls.Add(this.txtNorthing);
			this.gpbCalcResults.Controls.Add(this.txtEasting);
			this.gpbCalcResults.Location = new System.Drawing.Point(18, 360);
			this.gpbCalcResults.Margin = new System.Windows.Forms.Padding(4);
			this.gpbCalcResults.Name = "gpbCalcResults";
			this.gpbCalcResults.Padding = new System.Windows.Forms.Padding(4);
			this.gpbCalcResults.Size = new System.Drawing.Size(865, 82);
			this.gpbCalcResults.TabIndex = 9;
			this.gpbCalcResults.TabStop = false;
			this.gpbCalcResults.Text = "";
			// 
			// btnCalc
			// 
			this.btnCalc.Location = new System.Drawing.Point(742, 27);
			this.btnCalc.Margin = new System.Windows.Forms.Padding(4);
			this.btnCalc.Name = "btnCalc";
			this.btnCalc.Size = new System.Drawing.Size(109, 42);
			this.btnCalc.TabIndex = 16;
			this.btnCalc.Text = "";
			this.btnCalc.UseVisualStyleBackColor = true;
			this.btnCalc.Click += new System.EventHandler(this.btnCalc_Click);
			// 
			// lblEasting
			// 
			this.lblEasting.AutoSize = true;
			this.lblEasting.Location = new System.Drawing.Point(242, 36);
			this.lblEasting.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblEasting.Name = "lblEasting";
			this.lblEasting.Size = new System.Drawing.Size(32, 25);
			this.lblEasting.TabIndex = 6;
			this.lblEasting.Text = "";
			// 
			// lblNorthing
			// 
			this.lblNorthing.AutoSize = true;
			this.lblNorthing.Location = new System.Drawing.Point(16, 36);
			this.lblNorthing.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblNorthing.Name = "lblNorthing";
			this.lblNorthing.Size = new System.Drawing.Size(31, 25);
			this.lblNorthing.TabIndex = 5;
			this.lblNorthing.Text = "";
			// 
			// lblRl
			// 
			this.lblRl.AutoSize = true;
			this.lblRl.Location = new System.Drawing.Point(472, 36);
			this.lblRl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblRl.Name = "lblRl";
			this.lblRl.Size = new System.Drawing.Size(30, 25);
			this.lblRl.TabIndex = 4;
			this.lblRl.Text = "";
			// 
			// txtRl
			// 
			this.txtRl.Enabled = false;
			this.txtRl.Location = new System.Drawing.Point(507, 32);
			this.txtRl.Margin = new System.Windows.Forms.Padding(4);
			this.txtRl.Name = "txtRl";
			this.txtRl.Size = new System.Drawing.Size(177, 29);
			this.txtRl.TabIndex = 48;
			// 
			// txtNorthing
			// 
			this.txtNorthing.Enabled = false;
			this.txtNorthing.Location = new System.Drawing.Point(54, 32);
			this.txtNorthing.Margin = new System.Windows.Forms.Padding(4);
			this.txtNorthing.Name = "txtNorthing";
			this.txtNorthing.Size = new System.Drawing.Size(177, 29);
			this.txtNorthing.TabIndex = 46;
			// 
			// txtEasting
			// 
			this.txtEasting.Enabled = false;
			this.txtEasting.Location = new System.Drawing.Point(279, 32);
			this.txtEasting.Margin = new System.Windows.Forms.Padding(4);
			this.txtEasting.Name = "txtEasting";
			this.txtEasting.Size = new System.Drawing.Size(177, 29);
			this.txtEasting.TabIndex = 47;
			// 
			// gbComments
			// 
			this.gbComments.Controls.Add(this.txtSurveyorComments);
			this.gbComments.Location = new System.Drawing.Point(18, 549);
			this.gbComments.Margin = new System.Windows.Forms.Padding(4);
			this.gbComments.Name = "gbComments";
			this.gbComments.Padding = new System.Windows.Forms.Padding(4);
			this.gbComments.Size = new System.Drawing.Size(865, 237);
			this.gbComments.TabIndex = 10;
			this.gbComments.TabStop = false;
			this.gbComments.Text = "";
			// 
			// txtSurveyorComments
			// 
			this.txtSurveyorComments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtSurveyorComments.Location = new System.Drawing.Point(4, 26);
			this.txtSurveyorComments.Margin = new System.Windows.Forms.Padding(4);
			this.txtSurveyorComments.Multiline = true;
			this.txtSurveyorComments.Name = "txtSurveyorComments";
			this.txtSurveyorComments.Size = new System.Drawing.Size(857, 207);
			this.txtSurveyorComments.TabIndex = 15;
			// 
			// gbFieldBook
			// 
			this.gbFieldBook.Controls.Add(this.txtFieldBook);
			this.gbFieldBook.Controls.Add(this.txtFieldBookPage);
			this.gbFieldBook.Controls.Add(this.lblFieldBookPage);
			this.gbFieldBook.Controls.Add(this.lblFieldBook);
			this.gbFieldBook.Location = new System.Drawing.Point(22, 452);
			this.gbFieldBook.Margin = new System.Windows.Forms.Padding(4);
			this.gbFieldBook.Name = "gbFieldBook";
			this.gbFieldBook.Padding = new System.Windows.Forms.Padding(4);
			this.gbFieldBook.Size = new System.Drawing.Size(861, 88);
			this.gbFieldBook.TabIndex = 11;
			this.gbFieldBook.TabStop = false;
			this.gbFieldBook.Text = "";
			// 
			// txtFieldBook
			// 
			this.txtFieldBook.Location = new System.Drawing.Point(124, 40);
			this.txtFieldBook.Margin = new System.Windows.Forms.Padding(4);
			this.txtFieldBook.Name = "txtFieldBook";
			this.txtFieldBook.Size = new System.Drawing.Size(136, 29);
			this.txtFieldBook.TabIndex = 13;
			// 
			// txtFieldBookPage
			// 
			this.txtFieldBookPage.Location = new System.Drawing.Point(441, 40);
			this.txtFieldBookPage.Margin = new System.Windows.Forms.Padding(4);
			this.txtFieldBookPage.Name = "txtFieldBookPage";
			this.txtFieldBookPage.Size = new System.Drawing.Size(136, 29);
			this.txtFieldBookPage.TabIndex = 14;
			// 
			// lblFieldBookPage
			// 
			this.lblFieldBookPage.AutoSize = true;
			this.lblFieldBookPage.Location = new System.Drawing.Point(275, 40);
			this.lblFieldBookPage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblFieldBookPage.Name = "lblFieldBookPage";
			this.lblFieldBookPage.Size = new System.Drawing.Size(161, 25);
			this.lblFieldBookPage.TabIndex = 1;
			this.lblFieldBookPage.Text = "";
			// 
			// lblFieldBook
			// 
			this.lblFieldBook.AutoSize = true;
			this.lblFieldBook.Location = new System.Drawing.Point(8, 40);
			this.lblFieldBook.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblFieldBook.Name = "lblFieldBook";
			this.lblFieldBook.Size = new System.Drawing.Size(110, 25);
			this.lblFieldBook.TabIndex = 0;
			this.lblFieldBook.Text = "";
			// 
			// gbEntryDetails
			// 
			this.gbEntryDetails.Controls.Add(this.ceType);
			this.gbEntryDetails.Controls.Add(this.ceWorkplace);
			this.gbEntryDetails.Controls.Add(this.lblType);
			this.gbEntryDetails.Controls.Add(this.lblPeg);
			this.gbEntryDetails.Controls.Add(this.txtPeg);
			this.gbEntryDetails.Controls.Add(this.txtApprovedBy);
			this.gbEntryDetails.Controls.Add(this.txtSurveyor);
			this.gbEntryDetails.Controls.Add(this.lblApprovedBy);
			this.gbEntryDetails.Controls.Add(this.lblSurveyor);
			this.gbEntryDetails.Controls.Add(this.lblWorkplace);
			this.gbEntryDetails.Location = new System.Drawing.Point(19, 4);
			this.gbEntryDetails.Margin = new System.Windows.Forms.Padding(4);
			this.gbEntryDetails.Name = "gbEntryDetails";
			this.gbEntryDetails.Padding = new System.Windows.Forms.Padding(4);
			this.gbEntryDetails.Size = new System.Drawing.Size(861, 165);
			this.gbEntryDetails.TabIndex = 12;
			this.gbEntryDetails.TabStop = false;
			this.gbEntryDetails.Text = "";
			// 
			// ceType
			// 
			this.ceType.Location = new System.Drawing.Point(494, 22);
			this.ceType.Name = "ceType";
			this.ceType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ceType.Size = new System.Drawing.Size(245, 38);
			this.ceType.TabIndex = 47;
			// 
			// ceWorkplace
			// 
			this.ceWorkplace.Location = new System.Drawing.Point(124, 29);
			this.ceWorkplace.Name = "ceWorkplace";
			this.ceWorkplace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ceWorkplace.Size = new System.Drawing.Size(245, 38);
			this.ceWorkplace.TabIndex = 46;
			// 
			// lblType
			// 
			this.lblType.AutoSize = true;
			this.lblType.Location = new System.Drawing.Point(388, 30);
			this.lblType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(103, 25);
			this.lblType.TabIndex = 12;
			this.lblType.Text = "";
			// 
			// lblPeg
			// 
			this.lblPeg.AutoSize = true;
			this.lblPeg.Location = new System.Drawing.Point(23, 80);
			this.lblPeg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblPeg.Name = "lblPeg";
			this.lblPeg.Size = new System.Drawing.Size(97, 25);
			this.lblPeg.TabIndex = 11;
			this.lblPeg.Text = "";
			// 
			// txtPeg
			// 
			this.txtPeg.Location = new System.Drawing.Point(124, 76);
			this.txtPeg.Margin = new System.Windows.Forms.Padding(4);
			this.txtPeg.Name = "txtPeg";
			this.txtPeg.Size = new System.Drawing.Size(245, 29);
			this.txtPeg.TabIndex = 2;
			this.txtPeg.Leave += new System.EventHandler(this.txtPeg_Leave);
			// 
			// txtApprovedBy
			// 
			this.txtApprovedBy.Enabled = false;
			this.txtApprovedBy.Location = new System.Drawing.Point(494, 67);
			this.txtApprovedBy.Margin = new System.Windows.Forms.Padding(4);
			this.txtApprovedBy.Name = "txtApprovedBy";
			this.txtApprovedBy.Size = new System.Drawing.Size(245, 29);
			this.txtApprovedBy.TabIndex = 45;
			// 
			// txtSurveyor
			// 
			this.txtSurveyor.Enabled = true;
			this.txtSurveyor.Location = new System.Drawing.Point(124, 117);
			this.txtSurveyor.Margin = new System.Windows.Forms.Padding(4);
			this.txtSurveyor.Name = "txtSurveyor";
			this.txtSurveyor.Size = new System.Drawing.Size(245, 29);
			this.txtSurveyor.TabIndex = 44;
			// 
			// lblApprovedBy
			// 
			this.lblApprovedBy.AutoSize = true;
			this.lblApprovedBy.Location = new System.Drawing.Point(378, 72);
			this.lblApprovedBy.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblApprovedBy.Name = "lblApprovedBy";
			this.lblApprovedBy.Size = new System.Drawing.Size(112, 25);
			this.lblApprovedBy.TabIndex = 2;
			this.lblApprovedBy.Text = "";
			// 
			// lblSurveyor
			// 
			this.lblSurveyor.AutoSize = true;
			this.lblSurveyor.Location = new System.Drawing.Point(22, 120);
			this.lblSurveyor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblSurveyor.Name = "lblSurveyor";
			this.lblSurveyor.Size = new System.Drawing.Size(97, 25);
			this.lblSurveyor.TabIndex = 1;
			this.lblSurveyor.Text = "";
			// 
			// lblWorkplace
			// 
			this.lblWorkplace.AutoSize = true;
			this.lblWorkplace.Location = new System.Drawing.Point(8, 38);
			this.lblWorkplace.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblWorkplace.Name = "lblWorkplace";
			this.lblWorkplace.Size = new System.Drawing.Size(112, 25);
			this.lblWorkplace.TabIndex = 0;
			this.lblWorkplace.Text = "";
			// 
			// ucTrilateration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbEntryDetails);
			this.Controls.Add(this.gbFieldBook);
			this.Controls.Add(this.gbComments);
			this.Controls.Add(this.gpbCalcResults);
			this.Controls.Add(this.gbTransDistances);
			this.Controls.Add(this.gbDirectDistances);
			this.Controls.Add(this.gbRefPegs);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "ucTrilateration";
			this.Size = new System.Drawing.Size(898, 801);
			this.Load += new System.EventHandler(this.ucTrilateration_Load);
			this.gbRefPegs.ResumeLayout(false);
			this.gbRefPegs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceRefPeg3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceRefPeg2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceRefPeg1.Properties)).EndInit();
			this.gbDirectDistances.ResumeLayout(false);
			this.gbDirectDistances.PerformLayout();
			this.gbTransDistances.ResumeLayout(false);
			this.gbTransDistances.PerformLayout();
			this.gpbCalcResults.ResumeLayout(false);
			this.gpbCalcResults.PerformLayout();
			this.gbComments.ResumeLayout(false);
			this.gbComments.PerformLayout();
			this.gbFieldBook.ResumeLayout(false);
			this.gbFieldBook.PerformLayout();
			this.gbEntryDetails.ResumeLayout(false);
			this.gbEntryDetails.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceWorkplace.Properties)).EndInit();
			this.ResumeLayout(false);
		}
    }
}

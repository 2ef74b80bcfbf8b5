using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using DevExpress.Utils.Layout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using BrireLix.Instruments;
using BrireLix.Instruments.InstrumentIQLink;
using BrireLix.Spatial;
using BrireLix.Survey.MineModeller.Properties;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller;

public class ucDoubleSetupButton : UserControl, IEditorDocument
{
	/// <summary>
	/// Host that supplies the data set, settings, admin checks, peg lookups and the graphics view.
	/// Assigned only through SetContainer.
	/// </summary>
	private IEditContainer container;

	/// <summary>
	/// Job currently shown. The handlers read and write it directly, and UpdateControls and
	/// ReadControls treat null as nothing to show or read.
	/// </summary>
	private DoubleSetupButtonJob job;

	/// <summary>
	/// Last job saved from this control. PrintJob falls back to it when the current job has no
	/// computed new peg location.
	/// </summary>
	private DoubleSetupButtonJob previousJob;

	/// <summary>
	/// Set by UpdateControls while it fills the peg combos, so the two SelectedIndexChanged
	/// handlers ignore the changes it causes.
	/// </summary>
	private bool loading;

	/// <summary>
	/// Result of the last CheckNewPeg. False means the typed name already exists in the current
	/// group, which turns the name red and makes Save ask for a resurvey.
	/// </summary>
	private bool isNewPeg;

	/// <summary>
	/// Set by UpdateState while it copies job.ReverseBase into the check box, so
	/// chkReverseBase_CheckStateChanged does not treat that as a user change.
	/// </summary>
	private bool updatingReverseBase;

	/// <summary>
	/// Disposed in Dispose when it is not null.
	/// </summary>
	private IContainer components;

	private TextBox txtApproved;

	private DateTimePicker dtpDate;

	private Label lblDate;

	private TextBox txtSurveyor;

	private Label lblSurveyor;

	private Label lblTitle;

	private Button btnSave;

	private Button btnZoom;

	private Button btnClose;

	private Label lblNewPeg;

	private TextBox txtNewPeg;

	private Label lblSetupPeg;

	private ComboBoxEdit cboSetupPeg;

	private ComboBoxEdit cboBacksightPeg;

	private Label lblBacksightPeg;

	private TableLayoutPanel tlpVerticalAngles;

	private DegreeTextBox dtbButton1LeftVA;

	private DegreeTextBox dtbButton2LeftVA;

	private DegreeTextBox dtbButton1RightVA;

	private DegreeTextBox dtbButton2RightVA;

	private DegreeTextBox dtbButton1DiffVA;

	private DegreeTextBox dtbButton2DiffVA;

	private DegreeTextBox dtbButton1MeanVA;

	private DegreeTextBox dtbButton2MeanVA;

	private Label lblVaLeft;

	private Label lblVaRight;

	private Label lblVaDiff;

	private Label lblVaMean;

	private Label lblButton1VA;

	private Label lblButton2VA;

	private TableLayoutPanel tlpHorizontalAngles;

	private Label lblArc1Back;

	private Label lblArc1New;

	private Label lblArc2Back;

	private Label lblArc2New;

	private Label lblHaAngle;

	private Label lblHaArcMean;

	private Label lblHaMean;

	private Label lblHaLeft;

	private Label lblHaRight;

	private DegreeTextBox dtbArcRightMean;

	private DegreeTextBox dtbArcLeftMean;

	private DegreeTextBox dtbArc2RightAngle;

	private DegreeTextBox dtbArc2LeftAngle;

	private DegreeTextBox dtbArc1RightAngle;

	private DegreeTextBox dtbArc1LeftAngle;

	private DegreeTextBox dtbArc2RightToNew;

	private DegreeTextBox dtbArc2LeftToNew;

	private DegreeTextBox dtbArc1RightToNew;

	private DegreeTextBox dtbArc1LeftToNew;

	private DegreeTextBox dtbArc2RightToBack;

	private DegreeTextBox dtbArc2LeftToBack;

	private DegreeTextBox dtbArc1LeftToBack;

	private DegreeTextBox dtbArc1RightToBack;

	private DegreeTextBox dtbArcDifference;

	private DegreeTextBox dtbArcMean;

	private Label lblArc1;

	private Label lblArc2;

	private Label lblHorizontalAngles;

	private Label lblVerticalAngles;

	private Label lblArcDifference;

	private TableLayoutPanel tlpDistances;

	private Label lblDistMeanVA;

	private Label lblDistInstHt;

	private Label lblDistBobHt;

	private Label lblDistSD;

	private Label lblDistHD;

	private Label lblDistVD;

	private NumericTextBox ntbNewToSetupVD;

	private NumericTextBox ntbSetupToNewVD;

	private NumericTextBox ntbNewToSetupHD;

	private NumericTextBox ntbSetupToNewHD;

	private DegreeTextBox dtbDistButton1VA;

	private DegreeTextBox dtbDistButton2VA;

	private NumericTextBox ntbSetupToNewInstHt;

	private NumericTextBox ntbNewToSetupInstHt;

	private NumericTextBox ntbSetupToNewBobHt;

	private NumericTextBox ntbNewToSetupBobHt;

	private NumericTextBox ntbSetupToNewSD;

	private NumericTextBox ntbNewToSetupSD;

	private NumericTextBox ntbMeanHD;

	private NumericTextBox ntbMeanVD;

	private Label lblDistMean;

	private Label lblButton1Distances;

	private Label lblButton2Distances;

	private TableLayoutPanel tlpCoordinates;

	private Label lblSetupCoordinates;

	private Label lblCoordX;

	private Label lblCoordY;

	private Label lblCoordZ;

	private Label lblCoordFloor;

	private NumericTextBox ntbSetupX;

	private NumericTextBox ntbSetupY;

	private NumericTextBox ntbSetupZ;

	private NumericTextBox ntbSetupFloor;

	private NumericTextBox ntbNewX;

	private NumericTextBox ntbNewY;

	private NumericTextBox ntbNewZ;

	private NumericTextBox ntbNewFloor;

	private Label lblBackBearing;

	private DegreeTextBox dtbBackBearing;

	private Label lblForwardBearing;

	private DegreeTextBox dtbForwardBearing;

	private Label lblNewCoordinates;

	private Label lblRoofHeight;

	private NumericTextBox ntbRoofHeight;

	private Label lblWorkplace;

	private ComboBoxEdit cboWorkplace;

	private ComboBoxEdit cboPegType;

	private Label lblPegType;

	private Button btnApprove;

	private TextBox txtFieldBookPage;

	private Label lblFieldBookPage;

	private TextBox txtFieldBook;

	private Label lblFieldBook;

	private DegreeTextBox dtbBackCheckLeftVA;

	private DegreeTextBox dtbBackCheckRightVA;

	private DegreeTextBox dtbBackCheckMeanVA;

	private Label lblBackCheckLeft;

	private Label lblBackCheckRight;

	private Label lblBackCheckMean;

	private Label lblBackCheck;

	private Label lblBackCheckVA;

	private TableLayoutPanel tlpBackCheck;

	private NumericTextBox ntbBackCheckDBElevation;

	private NumericTextBox ntbBackCheckElevation;

	private NumericTextBox ntbBackCheckDBHD;

	private NumericTextBox ntbBackCheckHD;

	private Label lblBackCheckInstHt;

	private Label lblBackCheckBobHt;

	private Label lblBackCheckSD;

	private Label lblBackCheckHD;

	private Label lblBackCheckElevation;

	private NumericTextBox ntbBackCheckInstHt;

	private NumericTextBox ntbBackCheckBobHt;

	private NumericTextBox ntbBackCheckSD;

	private Label lblBackCheckDatabase;

	private NumericTextBox ntbBackCheckElevationDelta;

	private NumericTextBox ntbBackCheckHDDelta;

	private Label lblBackCheckDelta;

	private Button btnPrint;

	private Button btnStartLink;

	private Button btnGetReadings;

	private ucGrade gradeControl;

	private ucGrade gradeControlSpare;

	private RichTextBox rtbSurveyorComments;

	private CheckBox chkReverseBase;

	private Button btnReadings;

	private Panel pnlButtons;

	private TableLayoutPanel tlpHeader;

	private TableLayoutPanel tlpButtons;

	private TableLayoutPanel tlpComments;

	private TablePanel tablePanelMain;

	private Label lblComments;

	private Label lblCoordinates;

	private Label lblDistances;

	private Button btnUnlock;

	private Label lblNewComments;

	private RichTextBox rtbNewComments;

	/// <summary>
	/// Exact control types that SetInputsEnabled switches. A control of any other type, other than
	/// a Label, is searched for children instead.
	/// </summary>
	private List<Type> enabledTypes = new List<Type> { typeof(DegreeTextBox), typeof(TextBox), typeof(NumericTextBox), typeof(ComboBoxEdit), typeof(DateTimePicker), typeof(CheckBox) };

	/// <summary>
	/// Types SetInputsEnabled leaves alone and does not search.
	/// </summary>
	private List<Type> skippedTypes = new List<Type> { typeof(Label) };

	/// <summary>
	/// Only the controls are built here. The host, lists and job are attached later through
	/// SetContainer and Job.
	/// </summary>
	public ucDoubleSetupButton()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Setting this switches the job between double and single setup and relabels the button
	/// columns. btnGetReadings reads it to choose where the button 2 readings come from, and
	/// btnSave copies it to the next job.
	/// </summary>
	public bool IsDoubleSetup
	{
		get
		{
			// With no job this reads false. The setter needs a job to exist.
			return job?.IsDoubleSetup ?? false;
		}
		set
		{
			job.IsDoubleSetup = value;
			UpdateButtonTitles();
		}
	}

	/// <summary>
	/// Chooses the pair of button labels from the job's mode. With no job, the labels keep their
	/// current text.
	/// </summary>
	private void UpdateButtonTitles()
	{
		if (job != null)
		{
			if (job.IsDoubleSetup)
			{
				Button1Title = StringTable.Get(-1571729269);
				Button2Title = StringTable.Get(-1571729258);
			}
			else
			{
				Button1Title = StringTable.Get(-1571729243);
				Button2Title = StringTable.Get(-1571729228);
			}
		}
	}

	/// <summary>
	/// ReadControls copies this label into job.Description, so the title is also what is stored and
	/// what PrintJob puts in the document name.
	/// </summary>
	public string Title
	{
		get
		{
			return lblTitle.Text;
		}
		set
		{
			lblTitle.Text = value;
		}
	}

	/// <summary>
	/// The same text heads the button 1 column of the vertical angles and the button 1 row of the
	/// distances. The getter reads only the vertical angle label.
	/// </summary>
	public string Button1Title
	{
		get
		{
			return lblButton1VA.Text;
		}
		set
		{
			lblButton1VA.Text = value;
			lblButton1Distances.Text = value;
		}
	}

	public string Button2Title
	{
		get
		{
			return lblButton2VA.Text;
		}
		set
		{
			lblButton2VA.Text = value;
			lblButton2Distances.Text = value;
		}
	}

	/// <summary>
	/// Runs once the control is shown. It reads the host's settings, so SetContainer must have been
	/// called before.
	/// </summary>
	private void ucDoubleSetupButton_Load(object _, EventArgs __)
	{
		txtNewPeg.Focus();
		// Surveyor and readings editing depend on the settings. Readings stay editable for admins
		// even when restricted.
		txtSurveyor.ReadOnly = !container.GetSettings().AllowSurveyorNameChange;
		SetReadingsEnabled(!container.GetSettings().OnlyAdminsCanChangeReadings || container.IsAdmin(null));
	}

	/// <summary>
	/// The host is told to drop this editor through SetCurrentEditor(null). The control itself does
	/// not close or dispose here.
	/// </summary>
	private void btnClose_Click(object _, EventArgs __)
	{
		// Confirmation is asked only for an unsaved job that already has a name, a setup peg and a
		// backsight peg. Any answer but Yes keeps the panel open.
		if (!job.JobID.HasValue && job.NewPeg.Name != string.Empty && job.BackSightPeg != null && job.SetupPeg != null && MessageBox.Show(StringTable.Get(-1571722227), StringTable.Get(-1571728569), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
		{
			return;
		}
		if (container != null)
		{
			container.SetCurrentEditor(null);
		}
		// The chosen peg type is remembered and preselected the next time the panel opens.
		Settings.GetInstance().LastDoubleButtonSetupPegType = (cboPegType.SelectedItem ?? string.Empty).ToString();
		// The remembered peg type is saved together with the other settings at once.
		Settings.GetInstance().Save();
	}

	/// <summary>
	/// Passing null only clears the host. Otherwise the peg, workplace and peg type combos are
	/// filled from the host's data, and CheckNewPeg runs against the new data.
	/// </summary>
	public void SetContainer(IEditContainer ic)
	{
		container = ic;
		if (ic == null)
		{
			return;
		}
		// The wait cursor covers the list building and is reset at the end of the method. An
		// exception in between leaves it set.
		Cursor.Current = Cursors.WaitCursor;
		// The approved-peg list is built once and shared through the cache. The backsight combo
		// always copies the setup combo's items, so both offer the same pegs.
		if (!Cacheing.Cache.ContainsKey(StringTable.Get(-1571684365)))
		{
			// Sorting is switched off while items are added and switched back on afterwards, so
			// the list is sorted once rather than on every add.
			cboSetupPeg.Properties.Sorted = false;
			foreach (MineModellerData.PegRow item in ic.Data.Peg)
			{
				if (container.IsPegApproved(item))
				{
					cboSetupPeg.Properties.Items.Add(item.PegID.Trim());
				}
			}
			cboSetupPeg.Properties.Sorted = true;
			// The combo's own Properties object is stored. Later controls copy its items with
			// Assign rather than walking the data again.
			Cacheing.Cache[StringTable.Get(-1571684365)] = cboSetupPeg.Properties;
		}
		else
		{
			((RepositoryItem)cboSetupPeg.Properties).Assign(Cacheing.Cache[StringTable.Get(-1571684365)] as RepositoryItem);
		}
		((RepositoryItem)cboBacksightPeg.Properties).Assign((RepositoryItem)cboSetupPeg.Properties);
		if (!Cacheing.Cache.ContainsKey(StringTable.Get(-1571684477)))
		{
			cboWorkplace.Properties.Sorted = false;
			foreach (MineModellerData.WorkplaceRow workplace in ic.Data.Workplace)
			{
				cboWorkplace.Properties.Items.Add(workplace.WorkPlaceID.Trim());
			}
			cboWorkplace.Properties.Sorted = true;
			Cacheing.Cache[StringTable.Get(-1571684477)] = cboWorkplace.Properties;
		}
		else
		{
			((RepositoryItem)cboWorkplace.Properties).Assign(Cacheing.Cache[StringTable.Get(-1571684477)] as RepositoryItem);
		}
		// Runs after the lists are filled. It needs container.Data and updates the Save button and
		// the new peg name colour.
		CheckNewPeg();
		// Peg types are not cached and are read from the data on each call.
		foreach (MineModellerData.PegTypeRow pegType in ic.Data.PegType)
		{
			cboPegType.Properties.Items.Add(pegType.PegTypeCode.Trim());
		}
		// Preselects the peg type kept by btnClose from the last session.
		cboPegType.SelectedItem = Settings.GetInstance().LastDoubleButtonSetupPegType;
		Cursor.Current = Cursors.Default;
	}

	/// <summary>
	/// Order matters. ReadControls first loads the form into the job, then validation, the resurvey
	/// and tolerance prompts, the store, and finally the switch to a fresh job for the next leg.
	/// </summary>
	private void btnSave_Click(object _, EventArgs __)
	{
		ReadControls();
		// The new peg is always placed in the host's current group, the same group CheckNewPeg
		// searched.
		job.NewPeg.PegGroup = container.CurrentGroup;
		if (!ValidateJob())
		{
			return;
		}
		// A peg name already in the current group means a resurvey. It needs confirmation and,
		// when the setting demands, an admin.
		if (!isNewPeg)
		{
			if (MessageBox.Show(this, StringTable.Get(-1571728559) + job.NewPeg.Name + StringTable.Get(-1571702300), string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
			{
				return;
			}
			if (container.GetSettings().OnlyAdminCanResurvey && !container.TryAdmin(null))
			{
				return;
			}
		}
		// approve stays true only when every check is in tolerance. An out-of-tolerance peg the
		// user chooses to keep is saved but left unapproved.
		bool approve = true;
		if (!job.AllWithinTolerance())
		{
			if (MessageBox.Show(StringTable.Get(-1571728616), string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
			{
				return;
			}
			approve = false;
		}
		try
		{
			// The peg is stored first and approved second, so a peg that fails the tolerance check
			// is still stored but has no approval.
			PegServices pegServices = new PegServices(container.Data, container.GetDAL());
			pegServices.CreateOrUpdatePeg(new List<Peg> { job.NewPeg }, job, job.NewPeg.PegGroup, true);
			if (approve)
			{
				pegServices.ApprovePeg(job, frmLogin.CurrentFullUserName());
			}
			// Clearing the cache forces the peg and workplace lists to be rebuilt on the next
			// SetContainer, so the new peg appears as a choice.
			Cacheing.Cache.Clear();
		}
		catch (Exception ex)
		{
			MessageBox.Show(StringTable.Get(-1571687889) + ex.Message);
			return;
		}
		// Tolerances, field book and page carry over unchanged to the next leg.
		ErrorTolerances tolerances = job.Tolerances;
		string fieldBook = job.FieldBook;
		string fieldBookPage = job.FieldBookPage;
		// The saved job becomes previousJob so that Print can still report it after the form is
		// cleared.
		previousJob = job;
		// A fresh job starts with an empty new peg. Only the values copied below carry forward
		// from the saved job.
		job = new DoubleSetupButtonJob();
		job.Tolerances = tolerances;
		job.FieldBook = fieldBook;
		job.FieldBookPage = fieldBookPage;
		job.IsDoubleSetup = previousJob.IsDoubleSetup;
		// The traverse moves forward one leg. The peg just saved becomes the setup, and the old
		// setup becomes the backsight. Clone keeps the new job from sharing pegs with the saved
		// one.
		job.SetupPeg = previousJob.NewPeg.Clone();
		job.BackSightPeg = previousJob.SetupPeg.Clone();
		// In a double setup, the button 2 readings already taken from the new peg back to the old
		// setup are reused as the back check of the next leg.
		if (job.IsDoubleSetup)
		{
			job.BackCheckSD = previousJob.NewTosetupSD;
			job.BackCheckLeftVA = previousJob.Button2LeftVA;
			job.BackCheckRightVA = previousJob.Button2RightVA;
			job.BackCheckBtnHeight = previousJob.NewToSetupBobHt;
			job.SetupToNewInstHt = previousJob.SetupToNewInstHt;
		}
		// A full refresh, so the cleared reading boxes and the shifted setup and backsight pegs
		// appear on the form.
		UpdateControls(calculatedOnly: false);
	}

	/// <summary>
	/// Zooms the host's active view to the job's bounds, padded so the pegs are not on the view
	/// edge.
	/// </summary>
	private void btnZoom_Click(object _, EventArgs __)
	{
		BoundingBox bounds = job.Bounds;
		// A box of zero size would stay zero under ExpandByFactor. A single point is therefore
		// first grown by 10 on every side, and then by 30 percent.
		if (bounds.Width() == 0.0 && bounds.Height() == 0.0 && bounds.Depth() == 0.0)
		{
			bounds = bounds.Expand(10.0);
		}
		bounds = bounds.ExpandByFactor(0.3);
		// The view receives the lower and upper corners of the padded box as six separate
		// coordinates.
		container.Graphics.ZoomTo(Settings.GetInstance().ActiveView, bounds.Lower.X, bounds.Lower.Y, bounds.Lower.Z, bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
	}

	/// <summary>
	/// Host callback. It always allows closing and does nothing else.
	/// </summary>
	public bool Close()
	{
		return true;
	}

	/// <summary>
	/// Host callback. It stores nothing and reports success; jobs are stored only by btnSave_Click.
	/// </summary>
	public bool Save()
	{
		return true;
	}

	/// <summary>
	/// Host callback. Closing is never refused here, even with unsaved readings.
	/// </summary>
	public bool CanClose()
	{
		return true;
	}

	/// <summary>
	/// Host print request. It runs the same path as the Print button.
	/// </summary>
	public void Print()
	{
		PrintJob();
	}

	/// <summary>
	/// Switches every control carrying the readings Tag, starting from this control.
	/// </summary>
	private void SetReadingsEnabled(bool en)
	{
		SetTaggedEnabled(this, en);
	}

	/// <summary>
	/// Only controls whose Tag matches the readings marker are switched. The method recurses
	/// through every container to reach them.
	/// </summary>
	private void SetTaggedEnabled(Control co, bool en)
	{
		if (co.Tag?.ToString() == StringTable.Get(-1571703660))
		{
			co.Enabled = en;
		}
		// Children are visited whether or not the parent matched, so tagged boxes inside the
		// nested layout tables are reached.
		foreach (Control control in co.Controls)
		{
			SetTaggedEnabled(control, en);
		}
	}

	/// <summary>
	/// Assigning a job redraws the button titles and every box, including the typed readings, from
	/// the new job.
	/// </summary>
	public DoubleSetupButtonJob Job
	{
		get
		{
			return job;
		}
		set
		{
			job = value;
			UpdateButtonTitles();
			UpdateControls(calculatedOnly: false);
		}
	}

	/// <summary>
	/// Checks run in a fixed order. The first failure shows its message, focuses the control where
	/// there is one and stops, so the user fixes one problem at a time.
	/// </summary>
	private bool ValidateJob()
	{
		// With no job there is nothing to check, so validation passes.
		if (job == null)
		{
			return true;
		}
		// Arc 2 right-face values are not required, since imports may omit them.
		if (!job.Arc1LeftToBack.HasValue || !job.Arc1LeftToNew.HasValue || !job.Arc1RightToBack.HasValue || !job.Arc1RightToNew.HasValue || !job.Arc2LeftToBack.HasValue || !job.Arc2LeftToNew.HasValue)
		{
			MessageBox.Show(StringTable.Get(-1571728482));
			return false;
		}
		if (!job.Button2LeftVA.HasValue || !job.Button2RightVA.HasValue || !job.Button1LeftVA.HasValue || !job.Button1RightVA.HasValue)
		{
			MessageBox.Show(StringTable.Get(-1571728826));
			return false;
		}
		if (!job.SetupToNewBobHt.HasValue || !job.SetupToNewInstHt.HasValue || !job.SetupToNewSD.HasValue || !job.NewToSetupBobHt.HasValue || !job.NewToSetupInstHt.HasValue || !job.NewTosetupSD.HasValue)
		{
			MessageBox.Show(StringTable.Get(-1571728774));
			return false;
		}
		// A name of only spaces counts as empty.
		if (job.NewPeg.Name.Trim() == string.Empty)
		{
			MessageBox.Show(StringTable.Get(-1571728695));
			txtNewPeg.Focus();
			return false;
		}
		// NewPegLocation is computed by the job from the readings, so this fails when the readings
		// were not enough to place the peg.
		if (!job.NewPegLocation.HasValue)
		{
			MessageBox.Show(StringTable.Get(-1571728664));
			return false;
		}
		// A workplace may be left blank only when the settings allow any workplace.
		if (cboWorkplace.SelectedIndex == -1 && !container.GetSettings().AllowAnyWorkplaces)
		{
			MessageBox.Show(StringTable.Get(-1571684780));
			cboWorkplace.Focus();
			return false;
		}
		// The peg type is always required. No setting relaxes it.
		if (cboPegType.SelectedIndex == -1)
		{
			MessageBox.Show(StringTable.Get(-1571684829));
			cboPegType.Focus();
			return false;
		}
		if (string.IsNullOrWhiteSpace(job.SurveyorNewComments))
		{
			MessageBox.Show(StringTable.Get(-1571728743));
			rtbNewComments.Focus();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Copies every input into the job and returns true in both paths. Derived values are not read
	/// here, because the job computes them.
	/// </summary>
	private bool ReadControls()
	{
		if (job == null)
		{
			return true;
		}
		job.Surveyor = txtSurveyor.Text;
		// The job's computed location is pushed into the peg only when it exists, so a peg keeps
		// its old location until the readings are complete.
		if (job.NewPegLocation.HasValue)
		{
			job.NewPeg.Location = job.NewPegLocation.Value;
		}
		// NewFloor is read from the job itself, not from ntbNewFloor, which is read-only.
		job.NewPeg.FloorElevation = job.NewFloor;
		if (cboWorkplace.SelectedItem != null)
		{
			job.NewPeg.Workplace = cboWorkplace.SelectedItem.ToString();
			job.Workplace = cboWorkplace.SelectedItem.ToString();
		}
		if (cboPegType.SelectedItem != null)
		{
			job.NewPeg.PegType = cboPegType.SelectedItem.ToString();
		}
		// The title label, not a separate input, becomes the stored description.
		job.Description = lblTitle.Text;
		job.Arc1LeftToBack = dtbArc1LeftToBack.GetValue();
		job.Arc1LeftToNew = dtbArc1LeftToNew.GetValue();
		job.Arc1RightToBack = dtbArc1RightToBack.GetValue();
		job.Arc1RightToNew = dtbArc1RightToNew.GetValue();
		job.Arc2LeftToBack = dtbArc2LeftToBack.GetValue();
		job.Arc2LeftToNew = dtbArc2LeftToNew.GetValue();
		job.Arc2RightToBack = dtbArc2RightToBack.GetValue();
		job.Arc2RightToNew = dtbArc2RightToNew.GetValue();
		job.Button2LeftVA = dtbButton2LeftVA.GetValue();
		job.Button2RightVA = dtbButton2RightVA.GetValue();
		job.Button1LeftVA = dtbButton1LeftVA.GetValue();
		job.Button1RightVA = dtbButton1RightVA.GetValue();
		job.SetupToNewBobHt = ntbSetupToNewBobHt.ReadValue();
		job.SetupToNewInstHt = ntbSetupToNewInstHt.ReadValue();
		job.SetupToNewSD = ntbSetupToNewSD.ReadValue();
		job.NewToSetupBobHt = ntbNewToSetupBobHt.ReadValue();
		job.NewToSetupInstHt = ntbNewToSetupInstHt.ReadValue();
		job.NewTosetupSD = ntbNewToSetupSD.ReadValue();
		job.RoofHeight = ntbRoofHeight.ReadValue();
		job.FieldBook = txtFieldBook.Text;
		job.FieldBookPage = txtFieldBookPage.Text;
		job.BackCheckBtnHeight = ntbBackCheckBobHt.ReadValue();
		// Both instrument height boxes write SetupToNewInstHt, and this later line wins.
		// InstrumentHeight_Sync keeps the two boxes equal.
		job.SetupToNewInstHt = ntbBackCheckInstHt.ReadValue();
		job.BackCheckLeftVA = dtbBackCheckLeftVA.GetValue();
		job.BackCheckRightVA = dtbBackCheckRightVA.GetValue();
		job.BackCheckSD = ntbBackCheckSD.ReadValue();
		// The name is stored as typed here. CheckNewPeg stores the trimmed form.
		job.NewPeg.Name = txtNewPeg.Text;
		// The grade elevation entered in the grade control goes to the new peg.
		job.NewPeg.GradeElevation = gradeControl.NewGradeElevation;
		// An empty box is stored as an empty string, never null, so ValidateJob can test it with
		// IsNullOrWhiteSpace.
		if (!string.IsNullOrEmpty(rtbSurveyorComments.Text))
		{
			job.SurveyorComments = rtbSurveyorComments.Text;
		}
		else
		{
			job.SurveyorComments = string.Empty;
		}
		if (!string.IsNullOrEmpty(rtbNewComments.Text))
		{
			job.SurveyorNewComments = rtbNewComments.Text;
		}
		else
		{
			job.SurveyorNewComments = string.Empty;
		}
		// The settings are saved on every call, which includes every Value_Leave, so the last
		// field book and page survive a restart.
		Settings.GetInstance().LastFieldBook = job.FieldBook;
		Settings.GetInstance().LastFieldBookPage = job.FieldBookPage;
		Settings.GetInstance().Save();
		return true;
	}

	/// <summary>
	/// With calculatedOnly false every box is rewritten from the job; with it true the header
	/// combos and typed readings are kept and only derived and display values change.
	/// </summary>
	private void UpdateControls(bool calculatedOnly)
	{
		if (job == null)
		{
			return;
		}
		if (!calculatedOnly)
		{
			// While loading is set, the combo SelectedIndexChanged handlers return at once.
			// Filling the combos here therefore does not trigger peg lookups or recalculation.
			loading = true;
			// Job returns the same field as job. The setter is not called here.
			if (Job.BackSightPeg == null)
			{
				cboBacksightPeg.SelectedIndex = -1;
				cboBacksightPeg.Text = string.Empty;
			}
			else
			{
				cboBacksightPeg.Text = job.BackSightPeg.Name.Trim();
			}
			// The peg name is written before CheckNewPeg runs, so a caller that wants isNewPeg
			// updated must call CheckNewPeg afterwards, as btnGetReadings does.
			txtNewPeg.Text = job.NewPeg.Name;
			try
			{
				// Dates outside the picker's range fall back to now, because the picker would
				// reject them. The catch covers the same case.
				if (job.DateCreated > dtpDate.MinDate && job.DateCreated < dtpDate.MaxDate)
				{
					dtpDate.Value = job.DateCreated;
				}
				else
				{
					dtpDate.Value = DateTime.Now;
				}
			}
			catch
			{
				dtpDate.Value = DateTime.Now;
			}
			cboWorkplace.Text = job.Workplace;
			if (job.SetupPeg == null)
			{
				cboSetupPeg.SelectedIndex = -1;
				cboSetupPeg.Text = string.Empty;
			}
			else
			{
				cboSetupPeg.Text = job.SetupPeg.Name;
			}
			cboPegType.Text = job.NewPeg.PegType;
			loading = false;
		}
		// Surveyor, approval, field book and comments are rewritten in both modes.
		txtSurveyor.Text = job.Surveyor;
		txtApproved.Text = job.Approved;
		try
		{
			// This also runs in both modes. An out-of-range date throws, the exception is ignored,
			// and the picker keeps what it showed.
			dtpDate.Value = job.DateCreated;
		}
		catch
		{
		}
		txtFieldBook.Text = job.FieldBook;
		txtFieldBookPage.Text = Job.FieldBookPage;
		rtbSurveyorComments.Text = job.SurveyorComments ?? string.Empty;
		rtbNewComments.Text = job.SurveyorNewComments ?? string.Empty;
		// Each Arc…Angle box is derived and rewritten every time. The To… boxes next to it are
		// typed and written only on a full refresh.
		dtbArc1LeftAngle.SetValue(job.Arc1LeftAngle);
		// With calculatedOnly, the boxes the surveyor types into are left untouched. Only derived
		// values are rewritten, so a field being edited is never reset.
		if (!calculatedOnly)
		{
			dtbArc1LeftToBack.SetValue(job.Arc1LeftToBack);
		}
		if (!calculatedOnly)
		{
			dtbArc1LeftToNew.SetValue(job.Arc1LeftToNew);
		}
		dtbArc1RightAngle.SetValue(job.Arc1RightAngle);
		if (!calculatedOnly)
		{
			dtbArc1RightToBack.SetValue(job.Arc1RightToBack);
		}
		if (!calculatedOnly)
		{
			dtbArc1RightToNew.SetValue(job.Arc1RightToNew);
		}
		dtbArc2LeftAngle.SetValue(job.Arc2LeftAngle);
		if (!calculatedOnly)
		{
			dtbArc2LeftToBack.SetValue(job.Arc2LeftToBack);
		}
		if (!calculatedOnly)
		{
			dtbArc2LeftToNew.SetValue(job.Arc2LeftToNew);
		}
		dtbArc2RightAngle.SetValue(job.Arc2RightAngle);
		if (!calculatedOnly)
		{
			dtbArc2RightToBack.SetValue(job.Arc2RightToBack);
		}
		if (!calculatedOnly)
		{
			dtbArc2RightToNew.SetValue(job.Arc2RightToNew);
		}
		dtbArcDifference.SetValue(job.ArcDifferenceAngle);
		dtbArcMean.SetValue(job.ArcMeanAngle);
		dtbBackBearing.SetValue(job.BackBearing);
		dtbButton2DiffVA.SetValue(job.Button2Diff);
		if (!calculatedOnly)
		{
			dtbButton2LeftVA.SetValue(job.Button2LeftVA);
		}
		dtbButton2MeanVA.SetValue(job.Button2Mean);
		if (!calculatedOnly)
		{
			dtbButton2RightVA.SetValue(job.Button2RightVA);
		}
		// The distance table repeats the button mean vertical angles beside the slope distances
		// they reduce.
		dtbDistButton1VA.SetValue(job.Button1Mean);
		dtbDistButton2VA.SetValue(job.Button2Mean);
		dtbForwardBearing.SetValue(job.ForwardBearing);
		dtbButton1DiffVA.SetValue(job.Button1Diff);
		if (!calculatedOnly)
		{
			dtbButton1LeftVA.SetValue(job.Button1LeftVA);
		}
		dtbButton1MeanVA.SetValue(job.Button1Mean);
		if (!calculatedOnly)
		{
			dtbButton1RightVA.SetValue(job.Button1RightVA);
		}
		dtbArcLeftMean.SetValue(job.ArcLeftMeanAngle);
		dtbArcRightMean.SetValue(job.ArcRightMeanAngle);
		if (!calculatedOnly)
		{
			ntbSetupToNewBobHt.WriteValue(job.SetupToNewBobHt);
		}
		ntbSetupToNewHD.WriteValue(job.SetupToNewHDCorrected);
		if (!calculatedOnly)
		{
			ntbSetupToNewInstHt.WriteValue(job.SetupToNewInstHt);
		}
		if (!calculatedOnly)
		{
			ntbSetupToNewSD.WriteValue(job.SetupToNewSD);
		}
		ntbSetupToNewVD.WriteValue(job.SetupToNewVD);
		if (!calculatedOnly)
		{
			ntbNewToSetupBobHt.WriteValue(job.NewToSetupBobHt);
		}
		ntbNewToSetupHD.WriteValue(job.NewToSetupHDCorrected);
		if (!calculatedOnly)
		{
			ntbNewToSetupInstHt.WriteValue(job.NewToSetupInstHt);
		}
		if (!calculatedOnly)
		{
			ntbNewToSetupSD.WriteValue(job.NewTosetupSD);
		}
		ntbNewToSetupVD.WriteValue(job.NewToSetupVD);
		ntbMeanHD.WriteValue(job.MeanHDCorrected);
		ntbMeanVD.WriteValue(job.MeanVD);
		if (!calculatedOnly)
		{
			ntbNewFloor.WriteValue(job.NewFloor);
		}
		// Until the job can place the new peg, X, Y and Z are blank, and UpdateState then keeps
		// Save disabled.
		SPoint3D? location = job.NewPegLocationSurveyCoordinates;
		if (!location.HasValue)
		{
			ntbNewX.WriteValue(null);
			ntbNewY.WriteValue(null);
			ntbNewZ.WriteValue(null);
		}
		else
		{
			SPoint3D value = location.Value;
			ntbNewX.WriteValue(value.X);
			ntbNewY.WriteValue(value.Y);
			ntbNewZ.WriteValue(value.Z);
		}
		if (!calculatedOnly)
		{
			ntbRoofHeight.WriteValue(job.RoofHeight);
		}
		// Floor is rewritten in both modes, since it comes from the job.
		ntbNewFloor.WriteValue(job.NewFloor);
		if (job.SetupPeg != null)
		{
			if (!calculatedOnly)
			{
				// Setup coordinates come from the peg's SX and SY, but Z comes from its location.
				ntbSetupFloor.WriteValue(job.SetupPeg.FloorElevation);
			}
			if (!calculatedOnly)
			{
				ntbSetupX.WriteValue(job.SetupPeg.SX);
			}
			if (!calculatedOnly)
			{
				ntbSetupY.WriteValue(job.SetupPeg.SY);
			}
			if (!calculatedOnly)
			{
				ntbSetupZ.WriteValue(job.SetupPeg.Location.Z);
			}
		}
		else
		{
			if (!calculatedOnly)
			{
				ntbSetupFloor.WriteValue(null);
			}
			if (!calculatedOnly)
			{
				ntbSetupX.WriteValue(null);
			}
			if (!calculatedOnly)
			{
				ntbSetupY.WriteValue(null);
			}
			if (!calculatedOnly)
			{
				ntbSetupZ.WriteValue(null);
			}
		}
		// The back-check readings are typed values, so they are refreshed only on a full update,
		// like the other readings.
		if (!calculatedOnly)
		{
			ntbBackCheckBobHt.WriteValue(job.BackCheckBtnHeight);
			ntbBackCheckInstHt.WriteValue(job.SetupToNewInstHt);
			dtbBackCheckLeftVA.SetValue(job.BackCheckLeftVA);
			dtbBackCheckRightVA.SetValue(job.BackCheckRightVA);
			ntbBackCheckSD.WriteValue(job.BackCheckSD);
		}
		// The values stored in the data, the observed values and their deltas are always rewritten
		// from the job.
		ntbBackCheckDBElevation.WriteValue(job.BackCheckDBElevation);
		ntbBackCheckDBHD.WriteValue(job.BackCheckDBHD);
		ntbBackCheckHD.WriteValue(job.BackCheckHDCorrected);
		ntbBackCheckElevation.WriteValue(job.BackCheckElevation);
		ntbBackCheckElevationDelta.WriteValue(job.BackCheckElevationDelta);
		ntbBackCheckHDDelta.WriteValue(job.BackCheckHDCorrectedDelta);
		dtbBackCheckMeanVA.SetValue(job.BackCheckMeanVA);
		// Red marks a derived value outside tolerance. The two one-way horizontal distances share
		// one check.
		SetToleranceColour(dtbArcDifference, job.HAWithinTolerance());
		SetToleranceColour(ntbSetupToNewHD, job.HDWithinTolerance());
		SetToleranceColour(ntbNewToSetupHD, job.HDWithinTolerance());
		SetToleranceColour(dtbButton2DiffVA, job.VA2WithinTolerance());
		SetToleranceColour(dtbButton1DiffVA, job.VA1WithinTolerance());
		SetToleranceColour(ntbBackCheckElevationDelta, job.BackCheckelevationWithinTolerance());
		SetToleranceColour(ntbBackCheckHDDelta, job.BackCheckHDWithinTolerance());
		// The grade control receives the setup peg's grade elevation and the mean corrected
		// horizontal distance, and is cleared when there is no setup peg.
		if (job.SetupPeg != null)
		{
			gradeControl.SetupGradeElevation = job.SetupPeg.GradeElevation;
			gradeControl.HD = job.MeanHDCorrected;
		}
		else
		{
			gradeControl.SetupGradeElevation = null;
		}
		if (job.NewPeg != null)
		{
			gradeControl.NewGradeElevation = job.NewPeg.GradeElevation;
		}
		// Must run last. It reads ntbNewX, which was just written above, to decide whether Save is
		// allowed.
		UpdateState();
	}

	/// <summary>
	/// The background is WhiteSmoke when in tolerance and Red when out.
	/// </summary>
	private void SetToleranceColour(Control td, bool withinTolerance)
	{
		td.BackColor = (withinTolerance ? Color.WhiteSmoke : Color.Red);
	}

	/// <summary>
	/// Wired to the Leave event of the reading boxes. A full form read followed by a derived-only
	/// refresh keeps the derived values current while the user tabs through.
	/// </summary>
	private void Value_Leave(object _, EventArgs __)
	{
		ReadControls();
		UpdateControls(calculatedOnly: true);
	}

	/// <summary>
	/// Types are matched exactly, so a subclass of a listed type is recursed into rather than
	/// disabled. Labels are skipped entirely. Re-enabling also resets the colours that tolerance
	/// marking may have changed.
	/// </summary>
	private void SetInputsEnabled(Control co, bool en)
	{
		foreach (Control control in co.Controls)
		{
			Type item = control.GetType();
			if (enabledTypes.Contains(item))
			{
				control.Enabled = en;
				if (en)
				{
					// Enabled inputs go back to white with the default text colour, which undoes a
					// red tolerance background.
					control.BackColor = Color.White;
					control.ForeColor = SystemColors.WindowText;
				}
			}
			else if (!skippedTypes.Contains(item))
			{
				SetInputsEnabled(control, en);
			}
		}
	}

	/// <summary>
	/// Sets the base options from the settings, mirrors ReverseBase into the check box, and either
	/// arms Save and the instrument link or locks everything for a stored job.
	/// </summary>
	private void UpdateState()
	{
		if (container != null)
		{
			// The backsight combo can be edited only when the setting is Join. The reverse-base
			// box is enabled for every setting except Base.
			AppSettings.BaseType allowedBase = container.GetSettings().AllowedBase;
			cboBacksightPeg.Enabled = allowedBase == AppSettings.BaseType.Join;
			chkReverseBase.Enabled = allowedBase != AppSettings.BaseType.Base;
			// The flag keeps chkReverseBase_CheckStateChanged from reacting while the box mirrors
			// job.ReverseBase.
			updatingReverseBase = true;
			// ReverseBase is tri-state: true is checked, false is unchecked, and null shows as
			// indeterminate.
			if (job.ReverseBase == true)
			{
				chkReverseBase.CheckState = CheckState.Checked;
			}
			else if (job.ReverseBase == false)
			{
				chkReverseBase.CheckState = CheckState.Unchecked;
			}
			else
			{
				chkReverseBase.CheckState = CheckState.Indeterminate;
			}
			updatingReverseBase = false;
		}
		// A job with a JobID is already stored. All inputs are locked, and Save and the instrument
		// link are disabled.
		if (!job.JobID.HasValue)
		{
			// The new peg name turns red when it already exists in the current group.
			txtNewPeg.ForeColor = (isNewPeg ? Color.Black : Color.Red);
			// Save is allowed only once a new X coordinate has been computed.
			btnSave.Enabled = ntbNewX.ReadValue().HasValue;
			// Both instrument buttons stay enabled for any unsaved job, whatever its readings.
			btnStartLink.Enabled = true;
			btnGetReadings.Enabled = true;
		}
		else if (job.JobID.HasValue)
		{
			// SetInputsEnabled reaches all the listed input types, not only the ones with the
			// readings Tag.
			SetInputsEnabled(this, en: false);
			btnSave.Enabled = false;
			btnStartLink.Enabled = false;
			btnGetReadings.Enabled = false;
		}
	}

	/// <summary>
	/// A user pick of a setup peg loads it from the approved pegs and, where recorded, its
	/// backsight, then refreshes derived values only.
	/// </summary>
	private void cboSetupPeg_SelectedIndexChanged(object _, EventArgs __)
	{
		if (loading)
		{
			return;
		}
		if (cboSetupPeg.SelectedIndex >= 0)
		{
			// Items were trimmed when the list was built. Trimming again makes the compare with
			// the job's peg name match.
			string setupPegName = cboSetupPeg.SelectedItem.ToString().Trim();
			// A lookup happens only when the chosen name differs from the current setup peg, so
			// reselecting the same peg keeps the job as it is.
			if (job.SetupPeg == null || setupPegName != job.SetupPeg.Name.Trim())
			{
				MineModellerData.PegRow pegRow = container.LookupApprovedPeg(setupPegName);
				Peg setupPeg = PegServices.PegFromPegRow(pegRow);
				job.SetupPeg = setupPeg;
				// The new peg will record the setup peg as the peg it was sighted from.
				job.NewPeg.BacksightPegID = setupPeg.Name;
				ntbSetupX.WriteValue(setupPeg.SX);
				ntbSetupY.WriteValue(setupPeg.SY);
				ntbSetupZ.WriteValue(pegRow.Z);
				// A setup peg with a recorded backsight pre-fills the backsight combo from that
				// peg.
				if (!pegRow.IsBackSightPegIDNull())
				{
					MineModellerData.PegRow backSightRow = container.LookupApprovedPeg(pegRow.BackSightPegID);
					if (backSightRow != null)
					{
						Peg backSightPeg = new Peg();
						backSightPeg.Name = backSightRow.PegID;
						backSightPeg.Location = new SPoint3D(backSightRow.X, backSightRow.Y, backSightRow.Z);
						job.BackSightPeg = backSightPeg;
						cboBacksightPeg.Text = backSightPeg.Name.Trim();
					}
				}
				// A derived-only refresh, so readings already typed stay in place against the new
				// setup.
				UpdateControls(calculatedOnly: true);
			}
		}
		else
		{
			// Clearing the setup choice also clears the backsight, on the form and in the job.
			job.BackSightPeg = null;
			cboBacksightPeg.Text = string.Empty;
			UpdateControls(calculatedOnly: true);
		}
	}

	/// <summary>
	/// Lets the user swap which neighbour is the backsight. Checked searches the current group for
	/// a peg sighted from the setup, unchecked restores the setup peg's own recorded backsight, and
	/// indeterminate changes nothing.
	/// </summary>
	private void chkReverseBase_CheckStateChanged(object _, EventArgs __)
	{
		if (updatingReverseBase)
		{
			return;
		}
		if (chkReverseBase.CheckState == CheckState.Checked)
		{
			if (job.SetupPeg != null)
			{
				foreach (MineModellerData.PegRow item in container.Data.Peg)
				{
					// The backsight becomes a peg in the current group whose own backsight is the
					// setup peg. When several match, the last one found wins.
					if (!item.IsBackSightPegIDNull() && item.BackSightPegID.Trim() == job.SetupPeg.Name.Trim() && item.PegGroupCode.Trim() == container.CurrentGroup)
					{
						cboBacksightPeg.Text = item.PegID.Trim();
					}
				}
			}
		}
		else if (chkReverseBase.CheckState == CheckState.Unchecked && job.SetupPeg != null)
		{
			// Uses the BacksightPegID held on the job's setup peg object.
			cboBacksightPeg.Text = job.SetupPeg.BacksightPegID.Trim();
		}
	}

	/// <summary>
	/// The chosen name is looked up among approved pegs. A name that is not found leaves
	/// job.BackSightPeg as it was, but derived values are still refreshed.
	/// </summary>
	private void cboBacksightPeg_SelectedIndexChanged(object _, EventArgs __)
	{
		if (loading)
		{
			return;
		}
		if (cboBacksightPeg.SelectedIndex >= 0)
		{
			string pegid = cboBacksightPeg.SelectedItem.ToString();
			MineModellerData.PegRow pegRow = container.LookupApprovedPeg(pegid);
			if (pegRow != null)
			{
				Peg peg = new Peg();
				peg.Name = pegRow.PegID;
				peg.Location = new SPoint3D(pegRow.X, pegRow.Y, pegRow.Z);
				if (!pegRow.IsBackSightPegIDNull())
				{
					peg.BacksightPegID = pegRow.BackSightPegID.Trim();
				}
				// Only name, location and recorded backsight are copied. Floor and grade elevation
				// stay unset for a backsight.
				job.BackSightPeg = peg;
			}
			UpdateControls(calculatedOnly: true);
		}
	}

	/// <summary>
	/// Re-checks the name each time focus leaves the new peg box.
	/// </summary>
	private void txtNewPeg_Leave(object _, EventArgs __)
	{
		CheckNewPeg();
	}

	/// <summary>
	/// Sets isNewPeg from the typed name, copies the trimmed name into the job and refreshes the
	/// Save state and name colour. For example, " P12 " is stored and searched as "P12".
	/// </summary>
	private void CheckNewPeg()
	{
		// The peg counts as new when no peg with this trimmed name exists in the current group.
		isNewPeg = container.Data.Peg.FindByPegGroupCodePegID(container.CurrentGroup, txtNewPeg.Text.Trim()) == null;
		if (job != null)
		{
			job.NewPeg.Name = txtNewPeg.Text.Trim();
		}
		// UpdateState runs even when job is null here and reads job.JobID, so callers need a job
		// when this runs.
		UpdateState();
	}

	/// <summary>
	/// If the current Windows user is already an admin, nothing happens here. Otherwise a login is
	/// asked, and only an admin login enables the tagged reading inputs.
	/// </summary>
	private void btnUnlock_Click(object _, EventArgs __)
	{
		WindowsIdentity current = WindowsIdentity.GetCurrent();
		if (!container.IsAdmin(current))
		{
			frmLogin loginForm = new frmLogin();
			if (loginForm.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			if (container.IsAdmin(loginForm.Identity))
			{
				SetReadingsEnabled(en: true);
			}
			else
			{
				MessageBox.Show(StringTable.Get(-1571730098));
			}
		}
	}

	/// <summary>
	/// Approves a stored job after confirmation, with an admin identity taken from Windows or from
	/// repeated logins.
	/// </summary>
	private void btnApprove_Click(object _, EventArgs __)
	{
		// Only a stored job, one with a JobID, can be approved.
		if (!job.JobID.HasValue)
		{
			MessageBox.Show(StringTable.Get(-1571730056));
			return;
		}
		if (MessageBox.Show(StringTable.Get(-1571730144), string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
		{
			return;
		}
		// The logged-on Windows user is tried first, and the login form appears only when that
		// user is not an admin.
		WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
		// The login prompt repeats until an admin identity is given or the user cancels.
		while (!container.IsAdmin(windowsIdentity))
		{
			frmLogin loginForm = new frmLogin();
			if (loginForm.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			windowsIdentity = loginForm.Identity;
		}
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			// The form is read first, so any edits made since the load go into the approval.
			ReadControls();
			new PegServices(container.Data, container.GetDAL()).ApprovePeg(job, frmLogin.FullUserName(windowsIdentity));
			Cacheing.Cache.Clear();
			MessageBox.Show(StringTable.Get(-1571729939));
			// A full refresh shows the new approval text. Since the job has a JobID, UpdateState
			// keeps the inputs locked.
			UpdateControls(calculatedOnly: false);
		}
		catch (Exception ex)
		{
			MessageBox.Show(StringTable.Get(-1571730036) + ex.Message);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}

	/// <summary>
	/// Setup-to-new is wired through Validated and the back check through TextChanged. Focus
	/// decides which way the copy runs, so the text box being edited is the source and the two
	/// never overwrite each other in a loop.
	/// </summary>
	private void InstrumentHeight_Sync(object _, EventArgs __)
	{
		// Focus tells which box the user typed in. When focus is elsewhere, for example when the
		// set-up box validates after focus has left it, the copy runs from the set-up box.
		if (ntbBackCheckInstHt.Focused)
		{
			ntbSetupToNewInstHt.Text = ntbBackCheckInstHt.Text;
		}
		else
		{
			ntbBackCheckInstHt.Text = ntbSetupToNewInstHt.Text;
		}
	}

	private void btnPrint_Click(object _, EventArgs __)
	{
		PrintJob();
	}

	/// <summary>
	/// ReadControls runs first, so the document reflects what is on screen even if it was not
	/// saved.
	/// </summary>
	private void PrintJob()
	{
		ReadControls();
		try
		{
			// The current job is printed when its new peg location is known.
			DoubleSetupButtonJob doubleSetupButtonJob = job;
			if (!doubleSetupButtonJob.NewPegLocation.HasValue)
			{
				// When the current form has no computed location, the report uses the job saved
				// last. With neither, nothing prints.
				if (previousJob != null)
				{
					doubleSetupButtonJob = previousJob;
				}
				else
				{
					MessageBox.Show(StringTable.Get(-1571730002));
					return;
				}
			}
			// The document title is the job description followed by the new peg name.
			IEditContainerFunctions.PrintJobAsWordDoc(doubleSetupButtonJob, container, StringTable.Get(-1571695683), doubleSetupButtonJob.Description + StringTable.Get(-1571692474) + doubleSetupButtonJob.NewPeg.Name, this);
		}
		catch (Exception ex)
		{
			MessageBox.Show(StringTable.Get(-1571730321) + ex.Message);
		}
	}

	/// <summary>
	/// Starts the instrument link. Failures are shown to the user and not raised further.
	/// </summary>
	private void btnStartLink_Click(object _, EventArgs __)
	{
		try
		{
			ExternalInterface.Start();
		}
		catch (Exception ex)
		{
			MessageBox.Show(StringTable.Get(-1571730313) + ex.Message);
		}
	}

	/// <summary>
	/// Imports one station from the instrument: setup and backsight from the station and its first
	/// sight, the new peg from its second sight, then arcs, vertical angles, heights and distances.
	/// </summary>
	private void btnGetReadings_Click(object _, EventArgs __)
	{
		// A null set means no readings are available from the link.
		MeasurementSet measurementSet = ExternalInterface.Get();
		if (measurementSet == null)
		{
			MessageBox.Show(StringTable.Get(-1571700363));
			return;
		}
		// The current index must point inside the set before it is used.
		if (measurementSet.CurrentIndex < 0 || measurementSet.CurrentIndex >= measurementSet.Count)
		{
			MessageBox.Show(StringTable.Get(-1571700256));
			return;
		}
		// The station at CurrentIndex is taken as the setup.
		StationMeasurements stationMeasurements = measurementSet[measurementSet.CurrentIndex];
		// Fewer than six measurements cannot fill the left and right readings to both the
		// backsight and the new peg, so the import is refused.
		if (stationMeasurements.MeasureMents.Count < 6)
		{
			MessageBox.Show(StringTable.Get(-1571730391));
			return;
		}
		// Admins skip this prompt. For everyone else it appears only when the setting is on and
		// the current set was edited after capture, and only an admin login lets the import
		// continue.
		if (!container.IsAdmin(null) && container.GetSettings().OnlyAdminsCanChangeReadings && measurementSet.CurrentSetChanged())
		{
			if (MessageBox.Show(StringTable.Get(-1571730181), StringTable.Get(-1571729660), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
			{
				return;
			}
			frmLogin loginForm = new frmLogin();
			if (loginForm.ShowDialog(this) == DialogResult.OK)
			{
				if (!container.IsAdmin(loginForm.Identity))
				{
					MessageBox.Show(StringTable.Get(-1571729626));
					return;
				}
			}
			else
			{
				return;
			}
		}
		// The station name is taken as the setup peg. In a double setup it is also the target
		// searched for from the new peg's station.
		string stationName = stationMeasurements.StationName;
		MineModellerData.PegRow pegRow = container.LookupApprovedPeg(stationName);
		// An unknown setup station only warns. The import continues and keeps the job's existing
		// setup peg.
		if (pegRow != null)
		{
			Peg setupPeg = new Peg
			{
				Name = pegRow.PegID,
				Location = new SPoint3D(pegRow.X, pegRow.Y, pegRow.Z)
			};
			if (!pegRow.IsFloorElevationNull())
			{
				setupPeg.FloorElevation = pegRow.FloorElevation;
			}
			if (!pegRow.IsGradeElevationNull())
			{
				setupPeg.GradeElevation = pegRow.GradeElevation;
			}
			job.SetupPeg = setupPeg;
			job.NewPeg.BacksightPegID = setupPeg.Name;
			ntbSetupX.WriteValue(pegRow.X);
			ntbSetupY.WriteValue(pegRow.Y);
			ntbSetupZ.WriteValue(pegRow.Z);
		}
		else
		{
			MessageBox.Show(StringTable.Get(-1571729452) + stationName + StringTable.Get(-1571729429));
		}
		// The workplace comes from the station's location text, whether or not it is in the
		// workplace list.
		job.Workplace = stationMeasurements.Location;
		job.DateCreated = stationMeasurements.Date;
		// A date before the year 2000 is treated as unset and replaced with the current time.
		if (job.DateCreated.Year < 2000)
		{
			job.DateCreated = DateTime.Now;
		}
		job.FieldBook = stationMeasurements.FieldBook;
		job.FieldBookPage = stationMeasurements.FieldBookPage;
		// The first sight is taken as the backsight and the second as the new peg.
		string backSightName = stationMeasurements.FirstSight();
		pegRow = container.LookupApprovedPeg(backSightName);
		if (pegRow != null)
		{
			Peg backSightPeg = new Peg
			{
				Name = pegRow.PegID,
				Location = new SPoint3D(pegRow.X, pegRow.Y, pegRow.Z)
			};
			job.BackSightPeg = backSightPeg;
		}
		else
		{
			MessageBox.Show(StringTable.Get(-1571729452) + backSightName + StringTable.Get(-1571729429));
		}
		// The job's new peg name is replaced before the sight lists below are built from it.
		job.NewPeg.Name = stationMeasurements.SecondSight();
		// The boolean chooses which face list is used as left and which as right for each target.
		// Index 0 is the first round and index 1 the second.
		Measurement[] backLeft = stationMeasurements.MeasurementsFor(backSightName, true);
		Measurement[] backRight = stationMeasurements.MeasurementsFor(backSightName, false);
		Measurement[] newLeft = stationMeasurements.MeasurementsFor(job.NewPeg.Name, true);
		Measurement[] newRight = stationMeasurements.MeasurementsFor(job.NewPeg.Name, false);
		// On this path the fields set above stay changed in the job, but no refresh runs, so the
		// form does not yet show them.
		if (backLeft.Length == 0 || backRight.Length == 0 || newLeft.Length == 0 || newRight.Length == 0)
		{
			MessageBox.Show(StringTable.Get(-1571729416));
		}
		else
		{
			// Instrument and reflector heights are multiplied by -1 when the matching setting asks
			// for it. For example, 1.450 becomes -1.450.
			job.SetupToNewInstHt = stationMeasurements.InstrumentHeight * (double)(Settings.GetInstance().ChangeInstrumentHeightSign ? (-1) : 1);
			job.NewToSetupInstHt = stationMeasurements.InstrumentHeight * (double)(Settings.GetInstance().ChangeInstrumentHeightSign ? (-1) : 1);
			// The back check uses the first round to the backsight: both face vertical angles, and
			// the left face slope distance and reflector height.
			job.BackCheckLeftVA = backLeft[0].VA;
			job.BackCheckRightVA = backRight[0].VA;
			job.BackCheckSD = backLeft[0].SD;
			job.BackCheckBtnHeight = backLeft[0].ReflectorHeight * (double)(Settings.GetInstance().ChangeReflectorHeightSign ? (-1) : 1);
			// Arc 1 comes from the first round of each face to the backsight and to the new peg.
			job.Arc1LeftToBack = backLeft[0].HA;
			job.Arc1LeftToNew = newLeft[0].HA;
			job.Button1LeftVA = newLeft[0].VA;
			job.Arc1RightToBack = backRight[0].HA;
			job.Arc1RightToNew = newRight[0].HA;
			job.Button1RightVA = newRight[0].VA;
			// The second arc is optional on import. Its fields are filled only when both the back
			// and new sights have a second round on the same face.
			if (backLeft.Length > 1 && newLeft.Length > 1)
			{
				job.Arc2LeftToBack = backLeft[1].HA;
				job.Arc2LeftToNew = newLeft[1].HA;
			}
			if (backRight.Length > 1 && newRight.Length > 1)
			{
				job.Arc2RightToBack = backRight[1].HA;
				job.Arc2RightToNew = newRight[1].HA;
			}
			// The first left round to the new peg supplies the set-up-to-new slope distance and
			// reflector height in both modes.
			job.SetupToNewSD = newLeft[0].SD;
			job.SetupToNewBobHt = newLeft[0].ReflectorHeight * (double)(Settings.GetInstance().ChangeReflectorHeightSign ? (-1) : 1);
			// In a single setup both buttons come from this one station. The first round to the
			// new peg is button 1 and the second round is button 2, so at least two new-peg
			// measurements are required.
			if (!job.IsDoubleSetup)
			{
				// With fewer than two left rounds the import stops, and the job keeps the values
				// already set but is not refreshed.
				if (newLeft.Length < 2)
				{
					MessageBox.Show(StringTable.Get(-1571729479));
					return;
				}
				// The second left round to the new peg becomes button 2, and the second right
				// round is used only when it exists.
				job.Button2LeftVA = newLeft[1].VA;
				if (backRight.Length > 1)
				{
					job.Arc2RightToBack = backRight[1].HA;
				}
				if (newRight.Length > 1)
				{
					job.Button2RightVA = newRight[1].VA;
				}
				job.SetupToNewBobHt = newLeft[0].ReflectorHeight * (double)(Settings.GetInstance().ChangeReflectorHeightSign ? (-1) : 1);
				// A reflector height of zero on the measurement counts as unrecorded. The
				// station-level reflector height is used instead, when there is one.
				if (job.SetupToNewBobHt == 0.0 && stationMeasurements.ReflectorHeight.HasValue)
				{
					job.SetupToNewBobHt = stationMeasurements.ReflectorHeight.Value * (double)(Settings.GetInstance().ChangeReflectorHeightSign ? (-1) : 1);
				}
				// The second new peg round supplies the button 2 reflector height and slope
				// distance, with the same sign rule as above.
				job.NewToSetupBobHt = newLeft[1].ReflectorHeight * (double)(Settings.GetInstance().ChangeReflectorHeightSign ? (-1) : 1);
				job.SetupToNewSD = newLeft[0].SD;
				job.NewTosetupSD = newLeft[1].SD;
			}
			else
			{
				// These values are zeroed first. If the later station lookup aborts below, no
				// stale readings from an earlier job remain.
				job.Button2LeftVA = 0.0;
				job.Button2RightVA = 0.0;
				job.NewToSetupBobHt = 0.0;
				job.NewTosetupSD = 0.0;
				// A double setup needs a later station set up over the new peg. If the current
				// station is the last one, there is nothing to search, so the import stops here.
				if (measurementSet.CurrentIndex == measurementSet.Count - 1)
				{
					MessageBox.Show(StringTable.Get(-1571729806));
					return;
				}
				// Skip keeps the current station in the search. The search starts from the current
				// station, so only a station named after the new peg matches. The first such
				// station supplies the button 2 readings back to the setup peg.
				StationMeasurements newPegStation = measurementSet.Skip(measurementSet.CurrentIndex).FirstOrDefault(IsNewPegStation);
				if (newPegStation == null)
				{
					MessageBox.Show(StringTable.Get(-1571729703));
					return;
				}
				// Button 2 readings are the new peg station's sights back to the setup station
				// name.
				Measurement[] setupLeft = newPegStation.MeasurementsFor(stationName, true);
				Measurement[] setupRight = newPegStation.MeasurementsFor(stationName, false);
				if (setupLeft.Length == 0 || setupRight.Length == 0)
				{
					MessageBox.Show(StringTable.Get(-1571729735));
					return;
				}
				job.Button2LeftVA = setupLeft[0].VA;
				job.Button2RightVA = setupRight[0].VA;
				job.NewToSetupBobHt = setupLeft[0].ReflectorHeight * (double)(Settings.GetInstance().ChangeReflectorHeightSign ? (-1) : 1);
				job.NewTosetupSD = setupLeft[0].SD;
				// The new-to-setup instrument height comes from the later station, not from the
				// current one.
				double instrumentHeight = newPegStation.InstrumentHeight;
				job.NewToSetupInstHt = instrumentHeight * (double)(Settings.GetInstance().ChangeInstrumentHeightSign ? (-1) : 1);
			}
			// Raw readings are attached only when the index falls within the original list. Sets
			// added after capture have no original to keep.
			if (measurementSet.CurrentIndex < measurementSet.OriginalList.Count)
			{
				job.Readings = measurementSet.OriginalList[measurementSet.CurrentIndex];
			}
			// A full refresh shows the imported readings. CheckNewPeg then re-tests the imported
			// name against the current group.
			UpdateControls(calculatedOnly: false);
			CheckNewPeg();
		}
	}

	/// <summary>
	/// Shows the raw readings attached to the job by the last import, modally over this control.
	/// </summary>
	private void btnReadings_Click(object _, EventArgs __)
	{
		frmReadings frmReadings = new frmReadings();
		frmReadings.Readings = job.Readings;
		frmReadings.ShowDialog(this);
	}

	/// <summary>
	/// Standard dispose. The child controls are released by the base class.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout: a header table at the top, the button panel docked at the bottom, and a
	/// scrolling main panel holding back check, vertical angles, horizontal angles, distances,
	/// coordinates, grade and comments in rows 0 to 6. Reading inputs carry the readings Tag that
	/// SetTaggedEnabled matches and call Value_Leave on Leave. Derived boxes are read-only with no
	/// tab stop, and the two instrument height boxes are wired to InstrumentHeight_Sync.
	/// </summary>
	private void InitializeComponent()
	{
		txtApproved = new TextBox();
		dtpDate = new DateTimePicker();
		lblDate = new Label();
		txtSurveyor = new TextBox();
		lblSurveyor = new Label();
		lblTitle = new Label();
		btnSave = new Button();
		btnZoom = new Button();
		btnClose = new Button();
		lblNewPeg = new Label();
		txtNewPeg = new TextBox();
		lblSetupPeg = new Label();
		cboSetupPeg = new ComboBoxEdit();
		cboBacksightPeg = new ComboBoxEdit();
		lblBacksightPeg = new Label();
		tlpVerticalAngles = new TableLayoutPanel();
		dtbButton1LeftVA = new DegreeTextBox();
		dtbButton2LeftVA = new DegreeTextBox();
		dtbButton1RightVA = new DegreeTextBox();
		dtbButton1DiffVA = new DegreeTextBox();
		dtbButton2DiffVA = new DegreeTextBox();
		dtbButton1MeanVA = new DegreeTextBox();
		dtbButton2MeanVA = new DegreeTextBox();
		lblVaLeft = new Label();
		lblVaRight = new Label();
		lblVaDiff = new Label();
		lblVaMean = new Label();
		lblButton1VA = new Label();
		lblButton2VA = new Label();
		lblVerticalAngles = new Label();
		dtbButton2RightVA = new DegreeTextBox();
		tlpHorizontalAngles = new TableLayoutPanel();
		dtbArcDifference = new DegreeTextBox();
		dtbArcRightMean = new DegreeTextBox();
		dtbArcLeftMean = new DegreeTextBox();
		dtbArc2RightAngle = new DegreeTextBox();
		dtbArc2LeftAngle = new DegreeTextBox();
		dtbArc1RightAngle = new DegreeTextBox();
		dtbArc1LeftAngle = new DegreeTextBox();
		dtbArc2RightToNew = new DegreeTextBox();
		dtbArc2LeftToNew = new DegreeTextBox();
		dtbArc1RightToNew = new DegreeTextBox();
		dtbArc1LeftToNew = new DegreeTextBox();
		dtbArc2RightToBack = new DegreeTextBox();
		dtbArc2LeftToBack = new DegreeTextBox();
		lblArc1Back = new Label();
		lblArc1New = new Label();
		lblArc2Back = new Label();
		lblArc2New = new Label();
		lblHaAngle = new Label();
		lblHaArcMean = new Label();
		lblHaMean = new Label();
		lblHaLeft = new Label();
		lblHaRight = new Label();
		dtbArc1LeftToBack = new DegreeTextBox();
		dtbArc1RightToBack = new DegreeTextBox();
		dtbArcMean = new DegreeTextBox();
		lblArc1 = new Label();
		lblArc2 = new Label();
		lblHorizontalAngles = new Label();
		lblArcDifference = new Label();
		tlpDistances = new TableLayoutPanel();
		ntbMeanHD = new NumericTextBox();
		ntbMeanVD = new NumericTextBox();
		ntbNewToSetupVD = new NumericTextBox();
		ntbSetupToNewVD = new NumericTextBox();
		ntbNewToSetupHD = new NumericTextBox();
		ntbSetupToNewHD = new NumericTextBox();
		lblDistMeanVA = new Label();
		lblDistInstHt = new Label();
		lblDistBobHt = new Label();
		lblDistSD = new Label();
		lblDistHD = new Label();
		lblDistVD = new Label();
		dtbDistButton1VA = new DegreeTextBox();
		dtbDistButton2VA = new DegreeTextBox();
		ntbSetupToNewInstHt = new NumericTextBox();
		ntbNewToSetupInstHt = new NumericTextBox();
		ntbSetupToNewBobHt = new NumericTextBox();
		ntbNewToSetupBobHt = new NumericTextBox();
		ntbSetupToNewSD = new NumericTextBox();
		ntbNewToSetupSD = new NumericTextBox();
		lblDistMean = new Label();
		lblButton2Distances = new Label();
		lblButton1Distances = new Label();
		lblDistances = new Label();
		tlpBackCheck = new TableLayoutPanel();
		lblBackCheckMean = new Label();
		lblBackCheckRight = new Label();
		lblBackCheckLeft = new Label();
		dtbBackCheckMeanVA = new DegreeTextBox();
		dtbBackCheckRightVA = new DegreeTextBox();
		dtbBackCheckLeftVA = new DegreeTextBox();
		ntbBackCheckElevationDelta = new NumericTextBox();
		ntbBackCheckHDDelta = new NumericTextBox();
		ntbBackCheckDBElevation = new NumericTextBox();
		ntbBackCheckElevation = new NumericTextBox();
		ntbBackCheckDBHD = new NumericTextBox();
		ntbBackCheckHD = new NumericTextBox();
		lblBackCheckInstHt = new Label();
		lblBackCheckBobHt = new Label();
		lblBackCheckSD = new Label();
		lblBackCheckHD = new Label();
		lblBackCheckElevation = new Label();
		ntbBackCheckInstHt = new NumericTextBox();
		ntbBackCheckSD = new NumericTextBox();
		lblBackCheckDatabase = new Label();
		lblBackCheckDelta = new Label();
		ntbBackCheckBobHt = new NumericTextBox();
		lblBackCheckVA = new Label();
		lblBackCheck = new Label();
		tlpCoordinates = new TableLayoutPanel();
		lblSetupCoordinates = new Label();
		lblCoordX = new Label();
		lblCoordY = new Label();
		lblCoordZ = new Label();
		lblCoordFloor = new Label();
		ntbSetupX = new NumericTextBox();
		ntbSetupY = new NumericTextBox();
		ntbSetupZ = new NumericTextBox();
		ntbSetupFloor = new NumericTextBox();
		ntbNewX = new NumericTextBox();
		ntbNewY = new NumericTextBox();
		ntbNewZ = new NumericTextBox();
		ntbNewFloor = new NumericTextBox();
		lblBackBearing = new Label();
		dtbBackBearing = new DegreeTextBox();
		lblForwardBearing = new Label();
		dtbForwardBearing = new DegreeTextBox();
		lblNewCoordinates = new Label();
		lblRoofHeight = new Label();
		ntbRoofHeight = new NumericTextBox();
		lblCoordinates = new Label();
		gradeControl = new ucGrade();
		tlpComments = new TableLayoutPanel();
		rtbSurveyorComments = new RichTextBox();
		lblFieldBook = new Label();
		txtFieldBook = new TextBox();
		lblFieldBookPage = new Label();
		txtFieldBookPage = new TextBox();
		lblComments = new Label();
		lblWorkplace = new Label();
		cboWorkplace = new ComboBoxEdit();
		cboPegType = new ComboBoxEdit();
		lblPegType = new Label();
		btnApprove = new Button();
		btnPrint = new Button();
		btnStartLink = new Button();
		btnGetReadings = new Button();
		chkReverseBase = new CheckBox();
		btnReadings = new Button();
		pnlButtons = new Panel();
		tlpButtons = new TableLayoutPanel();
		btnUnlock = new Button();
		tlpHeader = new TableLayoutPanel();
		gradeControlSpare = new ucGrade();
		tablePanelMain = new TablePanel();
		lblNewComments = new Label();
		rtbNewComments = new RichTextBox();
		((ISupportInitialize)cboSetupPeg.Properties).BeginInit();
		((ISupportInitialize)cboBacksightPeg.Properties).BeginInit();
		tlpVerticalAngles.SuspendLayout();
		tlpHorizontalAngles.SuspendLayout();
		tlpDistances.SuspendLayout();
		tlpBackCheck.SuspendLayout();
		tlpCoordinates.SuspendLayout();
		tlpComments.SuspendLayout();
		((ISupportInitialize)cboWorkplace.Properties).BeginInit();
		((ISupportInitialize)cboPegType.Properties).BeginInit();
		pnlButtons.SuspendLayout();
		tlpButtons.SuspendLayout();
		tlpHeader.SuspendLayout();
		((ISupportInitialize)tablePanelMain).BeginInit();
		tablePanelMain.SuspendLayout();
		SuspendLayout();
		txtApproved.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		txtApproved.Location = new Point(661, 1);
		txtApproved.Margin = new Padding(1);
		txtApproved.Name = StringTable.Get(-1571731073);
		txtApproved.ReadOnly = true;
		txtApproved.Size = new Size(339, 20);
		txtApproved.TabIndex = 17;
		txtApproved.TabStop = false;
		dtpDate.Dock = DockStyle.Fill;
		dtpDate.Location = new Point(601, 29);
		dtpDate.Margin = new Padding(1);
		dtpDate.Name = StringTable.Get(-1571686144);
		dtpDate.Size = new Size(198, 20);
		dtpDate.TabIndex = 6;
		lblDate.AutoSize = true;
		lblDate.Location = new Point(401, 28);
		lblDate.Margin = new Padding(1, 0, 1, 0);
		lblDate.Name = StringTable.Get(-1571686067);
		lblDate.Size = new Size(33, 13);
		lblDate.TabIndex = 5;
		lblDate.Text = StringTable.Get(-1571686049);
		txtSurveyor.Dock = DockStyle.Fill;
		txtSurveyor.Location = new Point(201, 29);
		txtSurveyor.Margin = new Padding(1);
		txtSurveyor.Name = StringTable.Get(-1571684673);
		txtSurveyor.ReadOnly = true;
		txtSurveyor.Size = new Size(198, 20);
		txtSurveyor.TabIndex = 4;
		txtSurveyor.TabStop = false;
		txtSurveyor.WordWrap = false;
		lblSurveyor.AutoSize = true;
		lblSurveyor.Location = new Point(1, 28);
		lblSurveyor.Margin = new Padding(1, 0, 1, 0);
		lblSurveyor.Name = StringTable.Get(-1571684622);
		lblSurveyor.Size = new Size(52, 13);
		lblSurveyor.TabIndex = 3;
		lblSurveyor.Text = StringTable.Get(-1571684732);
		lblTitle.AutoSize = true;
		lblTitle.Font = new Font(StringTable.Get(-1571686377), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
		lblTitle.Location = new Point(1, 0);
		lblTitle.Margin = new Padding(1, 0, 1, 0);
		lblTitle.Name = StringTable.Get(-1571686342);
		lblTitle.Size = new Size(139, 13);
		lblTitle.TabIndex = 0;
		lblTitle.Text = StringTable.Get(-1571731187);
		btnSave.AutoSize = true;
		btnSave.Image = ImageResources.GetBitmap78();
		btnSave.Location = new Point(1, 1);
		btnSave.Margin = new Padding(1);
		btnSave.Name = StringTable.Get(-1571686172);
		btnSave.Size = new Size(58, 48);
		btnSave.TabIndex = 19;
		btnSave.Text = StringTable.Get(-1571686154);
		btnSave.TextImageRelation = TextImageRelation.ImageBeforeText;
		btnSave.UseVisualStyleBackColor = true;
		btnSave.Click += new EventHandler(btnSave_Click);
		btnZoom.AutoSize = true;
		btnZoom.Image = ImageResources.GetBitmap89();
		btnZoom.Location = new Point(111, 1);
		btnZoom.Margin = new Padding(1);
		btnZoom.Name = StringTable.Get(-1571686256);
		btnZoom.Size = new Size(60, 48);
		btnZoom.TabIndex = 20;
		btnZoom.Text = StringTable.Get(-1571686238);
		btnZoom.TextImageRelation = TextImageRelation.ImageBeforeText;
		btnZoom.UseVisualStyleBackColor = true;
		btnZoom.Click += new EventHandler(btnZoom_Click);
		btnClose.AutoSize = true;
		btnClose.Image = ImageResources.GetBitmap34();
		btnClose.Location = new Point(331, 1);
		btnClose.Margin = new Padding(1);
		btnClose.Name = StringTable.Get(-1571686259);
		btnClose.Size = new Size(59, 48);
		btnClose.TabIndex = 21;
		btnClose.Text = StringTable.Get(-1571686244);
		btnClose.TextImageRelation = TextImageRelation.ImageBeforeText;
		btnClose.UseVisualStyleBackColor = true;
		btnClose.Click += new EventHandler(btnClose_Click);
		lblNewPeg.AutoSize = true;
		lblNewPeg.Location = new Point(201, 0);
		lblNewPeg.Margin = new Padding(1, 0, 1, 0);
		lblNewPeg.Name = StringTable.Get(-1571691424);
		lblNewPeg.Size = new Size(54, 13);
		lblNewPeg.TabIndex = 1;
		lblNewPeg.Text = StringTable.Get(-1571688953);
		txtNewPeg.AcceptsReturn = true;
		txtNewPeg.Dock = DockStyle.Fill;
		txtNewPeg.Location = new Point(401, 1);
		txtNewPeg.Margin = new Padding(1);
		txtNewPeg.Name = StringTable.Get(-1571731184);
		txtNewPeg.Size = new Size(198, 20);
		txtNewPeg.TabIndex = 2;
		txtNewPeg.Tag = StringTable.Get(-1571703660);
		txtNewPeg.Leave += new EventHandler(txtNewPeg_Leave);
		lblSetupPeg.AutoSize = true;
		lblSetupPeg.Location = new Point(1, 50);
		lblSetupPeg.Margin = new Padding(1, 0, 1, 0);
		lblSetupPeg.Name = StringTable.Get(-1571686088);
		lblSetupPeg.Size = new Size(60, 13);
		lblSetupPeg.TabIndex = 7;
		lblSetupPeg.Text = StringTable.Get(-1571685939);
		cboSetupPeg.Dock = DockStyle.Fill;
		cboSetupPeg.Location = new Point(201, 51);
		cboSetupPeg.Margin = new Padding(1);
		cboSetupPeg.Name = StringTable.Get(-1571685891);
		((RepositoryItemButtonEdit)cboSetupPeg.Properties).Buttons.AddRange(new EditorButton[1]
		{
			new EditorButton(ButtonPredefines.Combo)
		});
		cboSetupPeg.Size = new Size(198, 20);
		cboSetupPeg.TabIndex = 8;
		cboSetupPeg.Tag = StringTable.Get(-1571703660);
		cboSetupPeg.SelectedIndexChanged += new EventHandler(cboSetupPeg_SelectedIndexChanged);
		cboBacksightPeg.Dock = DockStyle.Fill;
		cboBacksightPeg.Location = new Point(601, 51);
		cboBacksightPeg.Margin = new Padding(1);
		cboBacksightPeg.Name = StringTable.Get(-1571686310);
		((RepositoryItemButtonEdit)cboBacksightPeg.Properties).Buttons.AddRange(new EditorButton[1]
		{
			new EditorButton(ButtonPredefines.Combo)
		});
		cboBacksightPeg.Size = new Size(198, 20);
		cboBacksightPeg.TabIndex = 10;
		cboBacksightPeg.Tag = StringTable.Get(-1571703660);
		cboBacksightPeg.SelectedIndexChanged += new EventHandler(cboBacksightPeg_SelectedIndexChanged);
		lblBacksightPeg.AutoSize = true;
		lblBacksightPeg.Location = new Point(401, 50);
		lblBacksightPeg.Margin = new Padding(1, 0, 1, 0);
		lblBacksightPeg.Name = StringTable.Get(-1571685990);
		lblBacksightPeg.Size = new Size(57, 13);
		lblBacksightPeg.TabIndex = 9;
		lblBacksightPeg.Text = StringTable.Get(-1571708221);
		tlpVerticalAngles.AutoSize = true;
		tablePanelMain.SetColumn(tlpVerticalAngles, 0);
		tlpVerticalAngles.ColumnCount = 3;
		tlpVerticalAngles.ColumnStyles.Add(new ColumnStyle());
		tlpVerticalAngles.ColumnStyles.Add(new ColumnStyle());
		tlpVerticalAngles.ColumnStyles.Add(new ColumnStyle());
		tlpVerticalAngles.Controls.Add(dtbButton1LeftVA, 1, 2);
		tlpVerticalAngles.Controls.Add(dtbButton2LeftVA, 2, 2);
		tlpVerticalAngles.Controls.Add(dtbButton1RightVA, 1, 3);
		tlpVerticalAngles.Controls.Add(dtbButton1DiffVA, 1, 4);
		tlpVerticalAngles.Controls.Add(dtbButton2DiffVA, 2, 4);
		tlpVerticalAngles.Controls.Add(dtbButton1MeanVA, 1, 5);
		tlpVerticalAngles.Controls.Add(dtbButton2MeanVA, 2, 5);
		tlpVerticalAngles.Controls.Add(lblVaLeft, 0, 2);
		tlpVerticalAngles.Controls.Add(lblVaRight, 0, 3);
		tlpVerticalAngles.Controls.Add(lblVaDiff, 0, 4);
		tlpVerticalAngles.Controls.Add(lblVaMean, 0, 5);
		tlpVerticalAngles.Controls.Add(lblButton1VA, 1, 1);
		tlpVerticalAngles.Controls.Add(lblButton2VA, 2, 1);
		tlpVerticalAngles.Controls.Add(lblVerticalAngles, 0, 0);
		tlpVerticalAngles.Controls.Add(dtbButton2RightVA, 2, 3);
		tlpVerticalAngles.Location = new Point(1, 100);
		tlpVerticalAngles.Margin = new Padding(1);
		tlpVerticalAngles.Name = StringTable.Get(-1571731168);
		tablePanelMain.SetRow(tlpVerticalAngles, 1);
		tlpVerticalAngles.RowCount = 6;
		tlpVerticalAngles.RowStyles.Add(new RowStyle());
		tlpVerticalAngles.RowStyles.Add(new RowStyle());
		tlpVerticalAngles.RowStyles.Add(new RowStyle());
		tlpVerticalAngles.RowStyles.Add(new RowStyle());
		tlpVerticalAngles.RowStyles.Add(new RowStyle());
		tlpVerticalAngles.RowStyles.Add(new RowStyle());
		tlpVerticalAngles.Size = new Size(232, 118);
		tlpVerticalAngles.TabIndex = 0;
		dtbButton1LeftVA.SetAllowNegative(true);
		dtbButton1LeftVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbButton1LeftVA.Location = new Point(40, 27);
		dtbButton1LeftVA.Margin = new Padding(1);
		dtbButton1LeftVA.Name = StringTable.Get(-1571730994);
		dtbButton1LeftVA.Size = new Size(99, 21);
		dtbButton1LeftVA.TabIndex = 4;
		dtbButton1LeftVA.Tag = StringTable.Get(-1571703660);
		dtbButton1LeftVA.Text = StringTable.Get(-1571687151);
		dtbButton1LeftVA.SetUseDms(true);
		dtbButton1LeftVA.SetValue(0.0);
		dtbButton1LeftVA.Leave += new EventHandler(Value_Leave);
		dtbButton2LeftVA.SetAllowNegative(true);
		dtbButton2LeftVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbButton2LeftVA.Location = new Point(141, 27);
		dtbButton2LeftVA.Margin = new Padding(1);
		dtbButton2LeftVA.Name = StringTable.Get(-1571730982);
		dtbButton2LeftVA.Size = new Size(90, 21);
		dtbButton2LeftVA.TabIndex = 6;
		dtbButton2LeftVA.Tag = StringTable.Get(-1571703660);
		dtbButton2LeftVA.Text = StringTable.Get(-1571687151);
		dtbButton2LeftVA.SetUseDms(true);
		dtbButton2LeftVA.SetValue(0.0);
		dtbButton2LeftVA.Leave += new EventHandler(Value_Leave);
		dtbButton1RightVA.SetAllowNegative(true);
		dtbButton1RightVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbButton1RightVA.Location = new Point(40, 50);
		dtbButton1RightVA.Margin = new Padding(1);
		dtbButton1RightVA.Name = StringTable.Get(-1571730970);
		dtbButton1RightVA.Size = new Size(99, 21);
		dtbButton1RightVA.TabIndex = 5;
		dtbButton1RightVA.Tag = StringTable.Get(-1571703660);
		dtbButton1RightVA.Text = StringTable.Get(-1571687151);
		dtbButton1RightVA.SetUseDms(true);
		dtbButton1RightVA.SetValue(0.0);
		dtbButton1RightVA.Leave += new EventHandler(Value_Leave);
		dtbButton1DiffVA.SetAllowNegative(true);
		dtbButton1DiffVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbButton1DiffVA.Location = new Point(40, 73);
		dtbButton1DiffVA.Margin = new Padding(1);
		dtbButton1DiffVA.Name = StringTable.Get(-1571730957);
		dtbButton1DiffVA.ReadOnly = true;
		dtbButton1DiffVA.Size = new Size(99, 21);
		dtbButton1DiffVA.TabIndex = 10;
		dtbButton1DiffVA.TabStop = false;
		dtbButton1DiffVA.Text = StringTable.Get(-1571687151);
		dtbButton1DiffVA.SetUseDms(true);
		dtbButton1DiffVA.SetValue(0.0);
		dtbButton2DiffVA.SetAllowNegative(true);
		dtbButton2DiffVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbButton2DiffVA.Location = new Point(141, 73);
		dtbButton2DiffVA.Margin = new Padding(1);
		dtbButton2DiffVA.Name = StringTable.Get(-1571731041);
		dtbButton2DiffVA.ReadOnly = true;
		dtbButton2DiffVA.Size = new Size(90, 21);
		dtbButton2DiffVA.TabIndex = 11;
		dtbButton2DiffVA.TabStop = false;
		dtbButton2DiffVA.Text = StringTable.Get(-1571687151);
		dtbButton2DiffVA.SetUseDms(true);
		dtbButton2DiffVA.SetValue(0.0);
		dtbButton1MeanVA.SetAllowNegative(true);
		dtbButton1MeanVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbButton1MeanVA.Location = new Point(40, 96);
		dtbButton1MeanVA.Margin = new Padding(1);
		dtbButton1MeanVA.Name = StringTable.Get(-1571731029);
		dtbButton1MeanVA.ReadOnly = true;
		dtbButton1MeanVA.Size = new Size(99, 21);
		dtbButton1MeanVA.TabIndex = 13;
		dtbButton1MeanVA.TabStop = false;
		dtbButton1MeanVA.Text = StringTable.Get(-1571687151);
		dtbButton1MeanVA.SetUseDms(true);
		dtbButton1MeanVA.SetValue(0.0);
		dtbButton2MeanVA.SetAllowNegative(true);
		dtbButton2MeanVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbButton2MeanVA.Location = new Point(141, 96);
		dtbButton2MeanVA.Margin = new Padding(1);
		dtbButton2MeanVA.Name = StringTable.Get(-1571731017);
		dtbButton2MeanVA.ReadOnly = true;
		dtbButton2MeanVA.Size = new Size(90, 21);
		dtbButton2MeanVA.TabIndex = 14;
		dtbButton2MeanVA.TabStop = false;
		dtbButton2MeanVA.Text = StringTable.Get(-1571687151);
		dtbButton2MeanVA.SetUseDms(true);
		dtbButton2MeanVA.SetValue(0.0);
		lblVaLeft.AutoSize = true;
		lblVaLeft.Dock = DockStyle.Fill;
		lblVaLeft.Location = new Point(1, 26);
		lblVaLeft.Margin = new Padding(1, 0, 1, 0);
		lblVaLeft.Name = StringTable.Get(-1571696820);
		lblVaLeft.Size = new Size(37, 23);
		lblVaLeft.TabIndex = 3;
		lblVaLeft.Text = StringTable.Get(-1571686932);
		lblVaLeft.TextAlign = ContentAlignment.MiddleRight;
		lblVaRight.AutoSize = true;
		lblVaRight.Dock = DockStyle.Fill;
		lblVaRight.Location = new Point(1, 49);
		lblVaRight.Margin = new Padding(1, 0, 1, 0);
		lblVaRight.Name = StringTable.Get(-1571696872);
		lblVaRight.Size = new Size(37, 23);
		lblVaRight.TabIndex = 6;
		lblVaRight.Text = StringTable.Get(-1571686926);
		lblVaRight.TextAlign = ContentAlignment.MiddleRight;
		lblVaDiff.AutoSize = true;
		lblVaDiff.Dock = DockStyle.Fill;
		lblVaDiff.Location = new Point(1, 72);
		lblVaDiff.Margin = new Padding(1, 0, 1, 0);
		lblVaDiff.Name = StringTable.Get(-1571699725);
		lblVaDiff.Size = new Size(37, 23);
		lblVaDiff.TabIndex = 9;
		lblVaDiff.Text = StringTable.Get(-1571731389);
		lblVaDiff.TextAlign = ContentAlignment.MiddleRight;
		lblVaMean.AutoSize = true;
		lblVaMean.Dock = DockStyle.Fill;
		lblVaMean.Location = new Point(1, 95);
		lblVaMean.Margin = new Padding(1, 0, 1, 0);
		lblVaMean.Name = StringTable.Get(-1571700190);
		lblVaMean.Size = new Size(37, 23);
		lblVaMean.TabIndex = 12;
		lblVaMean.Text = StringTable.Get(-1571687015);
		lblVaMean.TextAlign = ContentAlignment.MiddleRight;
		lblButton1VA.AutoSize = true;
		lblButton1VA.Dock = DockStyle.Fill;
		lblButton1VA.Location = new Point(40, 13);
		lblButton1VA.Margin = new Padding(1, 0, 1, 0);
		lblButton1VA.Name = StringTable.Get(-1571731369);
		lblButton1VA.Size = new Size(99, 13);
		lblButton1VA.TabIndex = 1;
		lblButton1VA.Text = StringTable.Get(-1571731358);
		lblButton1VA.TextAlign = ContentAlignment.MiddleLeft;
		lblButton2VA.AutoSize = true;
		lblButton2VA.Dock = DockStyle.Fill;
		lblButton2VA.Location = new Point(141, 13);
		lblButton2VA.Margin = new Padding(1, 0, 1, 0);
		lblButton2VA.Name = StringTable.Get(-1571731441);
		lblButton2VA.Size = new Size(90, 13);
		lblButton2VA.TabIndex = 2;
		lblButton2VA.Text = StringTable.Get(-1571731430);
		lblButton2VA.TextAlign = ContentAlignment.MiddleLeft;
		lblVerticalAngles.AutoSize = true;
		tlpVerticalAngles.SetColumnSpan(lblVerticalAngles, 2);
		lblVerticalAngles.Dock = DockStyle.Fill;
		lblVerticalAngles.Font = new Font(StringTable.Get(-1571686377), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
		lblVerticalAngles.Location = new Point(1, 0);
		lblVerticalAngles.Margin = new Padding(1, 0, 1, 0);
		lblVerticalAngles.Name = StringTable.Get(-1571691365);
		lblVerticalAngles.Size = new Size(138, 13);
		lblVerticalAngles.TabIndex = 0;
		lblVerticalAngles.Text = StringTable.Get(-1571686977);
		lblVerticalAngles.TextAlign = ContentAlignment.MiddleLeft;
		dtbButton2RightVA.SetAllowNegative(true);
		dtbButton2RightVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbButton2RightVA.Location = new Point(141, 50);
		dtbButton2RightVA.Margin = new Padding(1);
		dtbButton2RightVA.Name = StringTable.Get(-1571731419);
		dtbButton2RightVA.Size = new Size(90, 21);
		dtbButton2RightVA.TabIndex = 7;
		dtbButton2RightVA.Tag = StringTable.Get(-1571703660);
		dtbButton2RightVA.Text = StringTable.Get(-1571687151);
		dtbButton2RightVA.SetUseDms(true);
		dtbButton2RightVA.SetValue(0.0);
		dtbButton2RightVA.Leave += new EventHandler(Value_Leave);
		tlpHorizontalAngles.AutoSize = true;
		tablePanelMain.SetColumn(tlpHorizontalAngles, 0);
		tlpHorizontalAngles.ColumnCount = 5;
		tlpHorizontalAngles.ColumnStyles.Add(new ColumnStyle());
		tlpHorizontalAngles.ColumnStyles.Add(new ColumnStyle());
		tlpHorizontalAngles.ColumnStyles.Add(new ColumnStyle());
		tlpHorizontalAngles.ColumnStyles.Add(new ColumnStyle());
		tlpHorizontalAngles.ColumnStyles.Add(new ColumnStyle());
		tlpHorizontalAngles.Controls.Add(dtbArcDifference, 3, 7);
		tlpHorizontalAngles.Controls.Add(dtbArcRightMean, 2, 6);
		tlpHorizontalAngles.Controls.Add(dtbArcLeftMean, 1, 6);
		tlpHorizontalAngles.Controls.Add(dtbArc2RightAngle, 4, 5);
		tlpHorizontalAngles.Controls.Add(dtbArc2LeftAngle, 3, 5);
		tlpHorizontalAngles.Controls.Add(dtbArc1RightAngle, 2, 5);
		tlpHorizontalAngles.Controls.Add(dtbArc1LeftAngle, 1, 5);
		tlpHorizontalAngles.Controls.Add(dtbArc2RightToNew, 4, 4);
		tlpHorizontalAngles.Controls.Add(dtbArc2LeftToNew, 3, 4);
		tlpHorizontalAngles.Controls.Add(dtbArc1RightToNew, 2, 4);
		tlpHorizontalAngles.Controls.Add(dtbArc1LeftToNew, 1, 4);
		tlpHorizontalAngles.Controls.Add(dtbArc2RightToBack, 4, 3);
		tlpHorizontalAngles.Controls.Add(dtbArc2LeftToBack, 3, 3);
		tlpHorizontalAngles.Controls.Add(lblArc1Back, 1, 2);
		tlpHorizontalAngles.Controls.Add(lblArc1New, 2, 2);
		tlpHorizontalAngles.Controls.Add(lblArc2Back, 3, 2);
		tlpHorizontalAngles.Controls.Add(lblArc2New, 4, 2);
		tlpHorizontalAngles.Controls.Add(lblHaAngle, 0, 5);
		tlpHorizontalAngles.Controls.Add(lblHaArcMean, 0, 6);
		tlpHorizontalAngles.Controls.Add(lblHaMean, 0, 7);
		tlpHorizontalAngles.Controls.Add(lblHaLeft, 0, 3);
		tlpHorizontalAngles.Controls.Add(lblHaRight, 0, 4);
		tlpHorizontalAngles.Controls.Add(dtbArc1LeftToBack, 1, 3);
		tlpHorizontalAngles.Controls.Add(dtbArc1RightToBack, 2, 3);
		tlpHorizontalAngles.Controls.Add(dtbArcMean, 1, 7);
		tlpHorizontalAngles.Controls.Add(lblArc1, 1, 1);
		tlpHorizontalAngles.Controls.Add(lblArc2, 3, 1);
		tlpHorizontalAngles.Controls.Add(lblHorizontalAngles, 0, 0);
		tlpHorizontalAngles.Controls.Add(lblArcDifference, 2, 7);
		tlpHorizontalAngles.Location = new Point(1, 221);
		tlpHorizontalAngles.Margin = new Padding(1);
		tlpHorizontalAngles.Name = StringTable.Get(-1571731250);
		tablePanelMain.SetRow(tlpHorizontalAngles, 2);
		tlpHorizontalAngles.RowCount = 8;
		tlpHorizontalAngles.RowStyles.Add(new RowStyle());
		tlpHorizontalAngles.RowStyles.Add(new RowStyle());
		tlpHorizontalAngles.RowStyles.Add(new RowStyle());
		tlpHorizontalAngles.RowStyles.Add(new RowStyle());
		tlpHorizontalAngles.RowStyles.Add(new RowStyle());
		tlpHorizontalAngles.RowStyles.Add(new RowStyle());
		tlpHorizontalAngles.RowStyles.Add(new RowStyle());
		tlpHorizontalAngles.RowStyles.Add(new RowStyle());
		tlpHorizontalAngles.Size = new Size(372, 154);
		tlpHorizontalAngles.TabIndex = 14;
		dtbArcDifference.SetAllowNegative(true);
		dtbArcDifference.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArcDifference.Location = new Point(222, 132);
		dtbArcDifference.Margin = new Padding(1);
		dtbArcDifference.Name = StringTable.Get(-1571731238);
		dtbArcDifference.ReadOnly = true;
		dtbArcDifference.Size = new Size(73, 21);
		dtbArcDifference.TabIndex = 28;
		dtbArcDifference.TabStop = false;
		dtbArcDifference.Text = StringTable.Get(-1571687151);
		dtbArcDifference.SetUseDms(true);
		dtbArcDifference.SetValue(0.0);
		dtbArcRightMean.SetAllowNegative(true);
		dtbArcRightMean.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArcRightMean.Location = new Point(141, 109);
		dtbArcRightMean.Margin = new Padding(1);
		dtbArcRightMean.Name = StringTable.Get(-1571731227);
		dtbArcRightMean.ReadOnly = true;
		dtbArcRightMean.Size = new Size(79, 21);
		dtbArcRightMean.TabIndex = 24;
		dtbArcRightMean.TabStop = false;
		dtbArcRightMean.Text = StringTable.Get(-1571687151);
		dtbArcRightMean.SetUseDms(true);
		dtbArcRightMean.SetValue(0.0);
		dtbArcLeftMean.SetAllowNegative(true);
		dtbArcLeftMean.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArcLeftMean.Location = new Point(66, 109);
		dtbArcLeftMean.Margin = new Padding(1);
		dtbArcLeftMean.Name = StringTable.Get(-1571731316);
		dtbArcLeftMean.ReadOnly = true;
		dtbArcLeftMean.Size = new Size(73, 21);
		dtbArcLeftMean.TabIndex = 23;
		dtbArcLeftMean.TabStop = false;
		dtbArcLeftMean.Text = StringTable.Get(-1571687151);
		dtbArcLeftMean.SetUseDms(true);
		dtbArcLeftMean.SetValue(0.0);
		dtbArc2RightAngle.SetAllowNegative(true);
		dtbArc2RightAngle.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc2RightAngle.Location = new Point(297, 86);
		dtbArc2RightAngle.Margin = new Padding(1);
		dtbArc2RightAngle.Name = StringTable.Get(-1571731306);
		dtbArc2RightAngle.ReadOnly = true;
		dtbArc2RightAngle.Size = new Size(74, 21);
		dtbArc2RightAngle.TabIndex = 21;
		dtbArc2RightAngle.TabStop = false;
		dtbArc2RightAngle.Text = StringTable.Get(-1571687151);
		dtbArc2RightAngle.SetUseDms(true);
		dtbArc2RightAngle.SetValue(0.0);
		dtbArc2LeftAngle.SetAllowNegative(true);
		dtbArc2LeftAngle.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc2LeftAngle.Location = new Point(222, 86);
		dtbArc2LeftAngle.Margin = new Padding(1);
		dtbArc2LeftAngle.Name = StringTable.Get(-1571731266);
		dtbArc2LeftAngle.ReadOnly = true;
		dtbArc2LeftAngle.Size = new Size(73, 21);
		dtbArc2LeftAngle.TabIndex = 20;
		dtbArc2LeftAngle.TabStop = false;
		dtbArc2LeftAngle.Text = StringTable.Get(-1571687151);
		dtbArc2LeftAngle.SetUseDms(true);
		dtbArc2LeftAngle.SetValue(0.0);
		dtbArc1RightAngle.SetAllowNegative(true);
		dtbArc1RightAngle.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc1RightAngle.Location = new Point(141, 86);
		dtbArc1RightAngle.Margin = new Padding(1);
		dtbArc1RightAngle.Name = StringTable.Get(-1571730615);
		dtbArc1RightAngle.ReadOnly = true;
		dtbArc1RightAngle.Size = new Size(79, 21);
		dtbArc1RightAngle.TabIndex = 19;
		dtbArc1RightAngle.TabStop = false;
		dtbArc1RightAngle.Text = StringTable.Get(-1571687151);
		dtbArc1RightAngle.SetUseDms(true);
		dtbArc1RightAngle.SetValue(0.0);
		dtbArc1LeftAngle.SetAllowNegative(true);
		dtbArc1LeftAngle.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc1LeftAngle.Location = new Point(66, 86);
		dtbArc1LeftAngle.Margin = new Padding(1);
		dtbArc1LeftAngle.Name = StringTable.Get(-1571730607);
		dtbArc1LeftAngle.ReadOnly = true;
		dtbArc1LeftAngle.Size = new Size(73, 21);
		dtbArc1LeftAngle.TabIndex = 18;
		dtbArc1LeftAngle.TabStop = false;
		dtbArc1LeftAngle.Text = StringTable.Get(-1571687151);
		dtbArc1LeftAngle.SetUseDms(true);
		dtbArc1LeftAngle.SetValue(0.0);
		dtbArc2RightToNew.SetAllowNegative(true);
		dtbArc2RightToNew.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc2RightToNew.Location = new Point(297, 63);
		dtbArc2RightToNew.Margin = new Padding(1);
		dtbArc2RightToNew.Name = StringTable.Get(-1571730568);
		dtbArc2RightToNew.Size = new Size(74, 21);
		dtbArc2RightToNew.TabIndex = 7;
		dtbArc2RightToNew.Tag = StringTable.Get(-1571703660);
		dtbArc2RightToNew.Text = StringTable.Get(-1571687151);
		dtbArc2RightToNew.SetUseDms(true);
		dtbArc2RightToNew.SetValue(0.0);
		dtbArc2RightToNew.Leave += new EventHandler(Value_Leave);
		dtbArc2LeftToNew.SetAllowNegative(true);
		dtbArc2LeftToNew.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc2LeftToNew.Location = new Point(222, 63);
		dtbArc2LeftToNew.Margin = new Padding(1);
		dtbArc2LeftToNew.Name = StringTable.Get(-1571730686);
		dtbArc2LeftToNew.Size = new Size(73, 21);
		dtbArc2LeftToNew.TabIndex = 6;
		dtbArc2LeftToNew.Tag = StringTable.Get(-1571703660);
		dtbArc2LeftToNew.Text = StringTable.Get(-1571687151);
		dtbArc2LeftToNew.SetUseDms(true);
		dtbArc2LeftToNew.SetValue(0.0);
		dtbArc2LeftToNew.Leave += new EventHandler(Value_Leave);
		dtbArc1RightToNew.SetAllowNegative(true);
		dtbArc1RightToNew.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc1RightToNew.Location = new Point(141, 63);
		dtbArc1RightToNew.Margin = new Padding(1);
		dtbArc1RightToNew.Name = StringTable.Get(-1571730641);
		dtbArc1RightToNew.Size = new Size(79, 21);
		dtbArc1RightToNew.TabIndex = 5;
		dtbArc1RightToNew.Tag = StringTable.Get(-1571703660);
		dtbArc1RightToNew.Text = StringTable.Get(-1571687151);
		dtbArc1RightToNew.SetUseDms(true);
		dtbArc1RightToNew.SetValue(0.0);
		dtbArc1RightToNew.Leave += new EventHandler(Value_Leave);
		dtbArc1LeftToNew.SetAllowNegative(true);
		dtbArc1LeftToNew.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc1LeftToNew.Location = new Point(66, 63);
		dtbArc1LeftToNew.Margin = new Padding(1);
		dtbArc1LeftToNew.Name = StringTable.Get(-1571730631);
		dtbArc1LeftToNew.Size = new Size(73, 21);
		dtbArc1LeftToNew.TabIndex = 4;
		dtbArc1LeftToNew.Tag = StringTable.Get(-1571703660);
		dtbArc1LeftToNew.Text = StringTable.Get(-1571687151);
		dtbArc1LeftToNew.SetUseDms(true);
		dtbArc1LeftToNew.SetValue(0.0);
		dtbArc1LeftToNew.Leave += new EventHandler(Value_Leave);
		dtbArc2RightToBack.SetAllowNegative(true);
		dtbArc2RightToBack.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc2RightToBack.Location = new Point(297, 40);
		dtbArc2RightToBack.Margin = new Padding(1);
		dtbArc2RightToBack.Name = StringTable.Get(-1571730494);
		dtbArc2RightToBack.Size = new Size(74, 21);
		dtbArc2RightToBack.TabIndex = 3;
		dtbArc2RightToBack.Tag = StringTable.Get(-1571703660);
		dtbArc2RightToBack.Text = StringTable.Get(-1571687151);
		dtbArc2RightToBack.SetUseDms(true);
		dtbArc2RightToBack.SetValue(0.0);
		dtbArc2RightToBack.Leave += new EventHandler(Value_Leave);
		dtbArc2LeftToBack.SetAllowNegative(true);
		dtbArc2LeftToBack.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc2LeftToBack.Location = new Point(222, 40);
		dtbArc2LeftToBack.Margin = new Padding(1);
		dtbArc2LeftToBack.Name = StringTable.Get(-1571730451);
		dtbArc2LeftToBack.Size = new Size(73, 21);
		dtbArc2LeftToBack.TabIndex = 2;
		dtbArc2LeftToBack.Tag = StringTable.Get(-1571703660);
		dtbArc2LeftToBack.Text = StringTable.Get(-1571687151);
		dtbArc2LeftToBack.SetUseDms(true);
		dtbArc2LeftToBack.SetValue(0.0);
		dtbArc2LeftToBack.Leave += new EventHandler(Value_Leave);
		lblArc1Back.AutoSize = true;
		lblArc1Back.Dock = DockStyle.Fill;
		lblArc1Back.Location = new Point(66, 26);
		lblArc1Back.Margin = new Padding(1, 0, 1, 0);
		lblArc1Back.Name = StringTable.Get(-1571715553);
		lblArc1Back.Size = new Size(73, 13);
		lblArc1Back.TabIndex = 3;
		lblArc1Back.Text = StringTable.Get(-1571730441);
		lblArc1Back.TextAlign = ContentAlignment.MiddleLeft;
		lblArc1New.AutoSize = true;
		lblArc1New.Dock = DockStyle.Fill;
		lblArc1New.Location = new Point(141, 26);
		lblArc1New.Margin = new Padding(1, 0, 1, 0);
		lblArc1New.Name = StringTable.Get(-1571715571);
		lblArc1New.Size = new Size(79, 13);
		lblArc1New.TabIndex = 4;
		lblArc1New.Text = StringTable.Get(-1571730550);
		lblArc1New.TextAlign = ContentAlignment.MiddleLeft;
		lblArc2Back.AutoSize = true;
		lblArc2Back.Dock = DockStyle.Fill;
		lblArc2Back.Location = new Point(222, 26);
		lblArc2Back.Margin = new Padding(1, 0, 1, 0);
		lblArc2Back.Name = StringTable.Get(-1571715492);
		lblArc2Back.Size = new Size(73, 13);
		lblArc2Back.TabIndex = 5;
		lblArc2Back.Text = StringTable.Get(-1571730441);
		lblArc2Back.TextAlign = ContentAlignment.MiddleLeft;
		lblArc2New.AutoSize = true;
		lblArc2New.Dock = DockStyle.Fill;
		lblArc2New.Location = new Point(297, 26);
		lblArc2New.Margin = new Padding(1, 0, 1, 0);
		lblArc2New.Name = StringTable.Get(-1571715484);
		lblArc2New.Size = new Size(74, 13);
		lblArc2New.TabIndex = 6;
		lblArc2New.Text = StringTable.Get(-1571730550);
		lblArc2New.TextAlign = ContentAlignment.MiddleLeft;
		lblHaAngle.AutoSize = true;
		lblHaAngle.Dock = DockStyle.Fill;
		lblHaAngle.Location = new Point(1, 85);
		lblHaAngle.Margin = new Padding(1, 0, 1, 0);
		lblHaAngle.Name = StringTable.Get(-1571715138);
		lblHaAngle.Size = new Size(63, 23);
		lblHaAngle.TabIndex = 17;
		lblHaAngle.Text = StringTable.Get(-1571730530);
		lblHaAngle.TextAlign = ContentAlignment.MiddleRight;
		lblHaArcMean.AutoSize = true;
		lblHaArcMean.Dock = DockStyle.Fill;
		lblHaArcMean.Location = new Point(1, 108);
		lblHaArcMean.Margin = new Padding(1, 0, 1, 0);
		lblHaArcMean.Name = StringTable.Get(-1571730516);
		lblHaArcMean.Size = new Size(63, 23);
		lblHaArcMean.TabIndex = 22;
		lblHaArcMean.Text = StringTable.Get(-1571730498);
		lblHaArcMean.TextAlign = ContentAlignment.MiddleRight;
		lblHaMean.AutoSize = true;
		lblHaMean.Dock = DockStyle.Fill;
		lblHaMean.Location = new Point(1, 131);
		lblHaMean.Margin = new Padding(1, 0, 1, 0);
		lblHaMean.Name = StringTable.Get(-1571730865);
		lblHaMean.Size = new Size(63, 23);
		lblHaMean.TabIndex = 25;
		lblHaMean.Text = StringTable.Get(-1571730879);
		lblHaMean.TextAlign = ContentAlignment.MiddleRight;
		lblHaLeft.AutoSize = true;
		lblHaLeft.Dock = DockStyle.Fill;
		lblHaLeft.Location = new Point(1, 39);
		lblHaLeft.Margin = new Padding(1, 0, 1, 0);
		lblHaLeft.Name = StringTable.Get(-1571730863);
		lblHaLeft.Size = new Size(63, 23);
		lblHaLeft.TabIndex = 7;
		lblHaLeft.Text = StringTable.Get(-1571730845);
		lblHaLeft.TextAlign = ContentAlignment.MiddleRight;
		lblHaRight.AutoSize = true;
		lblHaRight.Dock = DockStyle.Fill;
		lblHaRight.Location = new Point(1, 62);
		lblHaRight.Margin = new Padding(1, 0, 1, 0);
		lblHaRight.Name = StringTable.Get(-1571730825);
		lblHaRight.Size = new Size(63, 23);
		lblHaRight.TabIndex = 12;
		lblHaRight.Text = StringTable.Get(-1571730935);
		lblHaRight.TextAlign = ContentAlignment.MiddleRight;
		dtbArc1LeftToBack.SetAllowNegative(true);
		dtbArc1LeftToBack.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc1LeftToBack.Location = new Point(66, 40);
		dtbArc1LeftToBack.Margin = new Padding(1);
		dtbArc1LeftToBack.Name = StringTable.Get(-1571730916);
		dtbArc1LeftToBack.Size = new Size(73, 21);
		dtbArc1LeftToBack.TabIndex = 0;
		dtbArc1LeftToBack.Tag = StringTable.Get(-1571703660);
		dtbArc1LeftToBack.Text = StringTable.Get(-1571687151);
		dtbArc1LeftToBack.SetUseDms(true);
		dtbArc1LeftToBack.SetValue(0.0);
		dtbArc1LeftToBack.Leave += new EventHandler(Value_Leave);
		dtbArc1RightToBack.SetAllowNegative(true);
		dtbArc1RightToBack.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArc1RightToBack.Location = new Point(141, 40);
		dtbArc1RightToBack.Margin = new Padding(1);
		dtbArc1RightToBack.Name = StringTable.Get(-1571730906);
		dtbArc1RightToBack.Size = new Size(79, 21);
		dtbArc1RightToBack.TabIndex = 1;
		dtbArc1RightToBack.Tag = StringTable.Get(-1571703660);
		dtbArc1RightToBack.Text = StringTable.Get(-1571687151);
		dtbArc1RightToBack.SetUseDms(true);
		dtbArc1RightToBack.SetValue(0.0);
		dtbArc1RightToBack.Leave += new EventHandler(Value_Leave);
		dtbArcMean.SetAllowNegative(true);
		dtbArcMean.SetNumberFormat(StringTable.Get(-1571687153));
		dtbArcMean.Location = new Point(66, 132);
		dtbArcMean.Margin = new Padding(1);
		dtbArcMean.Name = StringTable.Get(-1571730895);
		dtbArcMean.ReadOnly = true;
		dtbArcMean.Size = new Size(73, 21);
		dtbArcMean.TabIndex = 26;
		dtbArcMean.TabStop = false;
		dtbArcMean.Text = StringTable.Get(-1571687151);
		dtbArcMean.SetUseDms(true);
		dtbArcMean.SetValue(0.0);
		lblArc1.AutoSize = true;
		tlpHorizontalAngles.SetColumnSpan(lblArc1, 2);
		lblArc1.Dock = DockStyle.Fill;
		lblArc1.Location = new Point(66, 13);
		lblArc1.Margin = new Padding(1, 0, 1, 0);
		lblArc1.Name = StringTable.Get(-1571730722);
		lblArc1.Size = new Size(154, 13);
		lblArc1.TabIndex = 1;
		lblArc1.Text = StringTable.Get(-1571730736);
		lblArc1.TextAlign = ContentAlignment.MiddleCenter;
		lblArc2.AutoSize = true;
		tlpHorizontalAngles.SetColumnSpan(lblArc2, 2);
		lblArc2.Dock = DockStyle.Fill;
		lblArc2.Location = new Point(222, 13);
		lblArc2.Margin = new Padding(1, 0, 1, 0);
		lblArc2.Name = StringTable.Get(-1571730716);
		lblArc2.Size = new Size(149, 13);
		lblArc2.TabIndex = 2;
		lblArc2.Text = StringTable.Get(-1571730698);
		lblArc2.TextAlign = ContentAlignment.MiddleCenter;
		lblHorizontalAngles.AutoSize = true;
		tlpHorizontalAngles.SetColumnSpan(lblHorizontalAngles, 4);
		lblHorizontalAngles.Dock = DockStyle.Fill;
		lblHorizontalAngles.Font = new Font(StringTable.Get(-1571686377), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
		lblHorizontalAngles.Location = new Point(1, 0);
		lblHorizontalAngles.Margin = new Padding(1, 0, 1, 0);
		lblHorizontalAngles.Name = StringTable.Get(-1571730806);
		lblHorizontalAngles.Size = new Size(294, 13);
		lblHorizontalAngles.TabIndex = 0;
		lblHorizontalAngles.Text = StringTable.Get(-1571689026);
		lblHorizontalAngles.TextAlign = ContentAlignment.MiddleLeft;
		lblArcDifference.AutoSize = true;
		lblArcDifference.Dock = DockStyle.Fill;
		lblArcDifference.Location = new Point(141, 131);
		lblArcDifference.Margin = new Padding(1, 0, 1, 0);
		lblArcDifference.Name = StringTable.Get(-1571730788);
		lblArcDifference.Size = new Size(79, 23);
		lblArcDifference.TabIndex = 27;
		lblArcDifference.Text = StringTable.Get(-1571687096);
		lblArcDifference.TextAlign = ContentAlignment.MiddleLeft;
		tlpDistances.AutoSize = true;
		tablePanelMain.SetColumn(tlpDistances, 0);
		tlpDistances.ColumnCount = 7;
		tlpDistances.ColumnStyles.Add(new ColumnStyle());
		tlpDistances.ColumnStyles.Add(new ColumnStyle());
		tlpDistances.ColumnStyles.Add(new ColumnStyle());
		tlpDistances.ColumnStyles.Add(new ColumnStyle());
		tlpDistances.ColumnStyles.Add(new ColumnStyle());
		tlpDistances.ColumnStyles.Add(new ColumnStyle());
		tlpDistances.ColumnStyles.Add(new ColumnStyle());
		tlpDistances.Controls.Add(ntbMeanHD, 5, 3);
		tlpDistances.Controls.Add(ntbMeanVD, 6, 3);
		tlpDistances.Controls.Add(ntbNewToSetupVD, 6, 2);
		tlpDistances.Controls.Add(ntbSetupToNewVD, 6, 1);
		tlpDistances.Controls.Add(ntbNewToSetupHD, 5, 2);
		tlpDistances.Controls.Add(ntbSetupToNewHD, 5, 1);
		tlpDistances.Controls.Add(lblDistMeanVA, 1, 0);
		tlpDistances.Controls.Add(lblDistInstHt, 2, 0);
		tlpDistances.Controls.Add(lblDistBobHt, 3, 0);
		tlpDistances.Controls.Add(lblDistSD, 4, 0);
		tlpDistances.Controls.Add(lblDistHD, 5, 0);
		tlpDistances.Controls.Add(lblDistVD, 6, 0);
		tlpDistances.Controls.Add(dtbDistButton1VA, 1, 1);
		tlpDistances.Controls.Add(dtbDistButton2VA, 1, 2);
		tlpDistances.Controls.Add(ntbSetupToNewInstHt, 2, 1);
		tlpDistances.Controls.Add(ntbNewToSetupInstHt, 2, 2);
		tlpDistances.Controls.Add(ntbSetupToNewBobHt, 3, 1);
		tlpDistances.Controls.Add(ntbNewToSetupBobHt, 3, 2);
		tlpDistances.Controls.Add(ntbSetupToNewSD, 4, 1);
		tlpDistances.Controls.Add(ntbNewToSetupSD, 4, 2);
		tlpDistances.Controls.Add(lblDistMean, 4, 3);
		tlpDistances.Controls.Add(lblButton2Distances, 0, 2);
		tlpDistances.Controls.Add(lblButton1Distances, 0, 1);
		tlpDistances.Controls.Add(lblDistances, 0, 0);
		tlpDistances.Location = new Point(1, 378);
		tlpDistances.Margin = new Padding(1);
		tlpDistances.Name = StringTable.Get(-1571730770);
		tablePanelMain.SetRow(tlpDistances, 3);
		tlpDistances.RowCount = 5;
		tlpDistances.RowStyles.Add(new RowStyle());
		tlpDistances.RowStyles.Add(new RowStyle());
		tlpDistances.RowStyles.Add(new RowStyle());
		tlpDistances.RowStyles.Add(new RowStyle());
		tlpDistances.RowStyles.Add(new RowStyle());
		tlpDistances.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
		tlpDistances.Size = new Size(644, 82);
		tlpDistances.TabIndex = 18;
		ntbMeanHD.SetAutoSelect(true);
		ntbMeanHD.SetDecimalPlaces(3);
		ntbMeanHD.Location = new Point(479, 60);
		ntbMeanHD.Margin = new Padding(1);
		ntbMeanHD.SetMaxValue(0.0);
		ntbMeanHD.SetMinValue(0.0);
		ntbMeanHD.Name = StringTable.Get(-1571730755);
		ntbMeanHD.ReadOnly = true;
		ntbMeanHD.Size = new Size(80, 21);
		ntbMeanHD.TabIndex = 25;
		ntbMeanHD.TabStop = false;
		ntbMeanHD.WriteValue(null);
		ntbMeanVD.SetAutoSelect(true);
		ntbMeanVD.SetDecimalPlaces(3);
		ntbMeanVD.Location = new Point(561, 60);
		ntbMeanVD.Margin = new Padding(1);
		ntbMeanVD.SetMaxValue(0.0);
		ntbMeanVD.SetMinValue(0.0);
		ntbMeanVD.Name = StringTable.Get(-1571732152);
		ntbMeanVD.ReadOnly = true;
		ntbMeanVD.Size = new Size(68, 21);
		ntbMeanVD.TabIndex = 26;
		ntbMeanVD.TabStop = false;
		ntbMeanVD.WriteValue(null);
		ntbNewToSetupVD.SetAutoSelect(true);
		ntbNewToSetupVD.SetDecimalPlaces(3);
		ntbNewToSetupVD.Location = new Point(561, 37);
		ntbNewToSetupVD.Margin = new Padding(1);
		ntbNewToSetupVD.SetMaxValue(0.0);
		ntbNewToSetupVD.SetMinValue(0.0);
		ntbNewToSetupVD.Name = StringTable.Get(-1571732137);
		ntbNewToSetupVD.ReadOnly = true;
		ntbNewToSetupVD.Size = new Size(82, 21);
		ntbNewToSetupVD.TabIndex = 23;
		ntbNewToSetupVD.TabStop = false;
		ntbNewToSetupVD.WriteValue(null);
		ntbSetupToNewVD.SetAutoSelect(true);
		ntbSetupToNewVD.SetDecimalPlaces(3);
		ntbSetupToNewVD.Location = new Point(561, 14);
		ntbSetupToNewVD.Margin = new Padding(1);
		ntbSetupToNewVD.SetMaxValue(0.0);
		ntbSetupToNewVD.SetMinValue(0.0);
		ntbSetupToNewVD.Name = StringTable.Get(-1571732121);
		ntbSetupToNewVD.ReadOnly = true;
		ntbSetupToNewVD.Size = new Size(82, 21);
		ntbSetupToNewVD.TabIndex = 15;
		ntbSetupToNewVD.TabStop = false;
		ntbSetupToNewVD.WriteValue(null);
		ntbNewToSetupHD.SetAutoSelect(true);
		ntbNewToSetupHD.SetDecimalPlaces(3);
		ntbNewToSetupHD.Location = new Point(479, 37);
		ntbNewToSetupHD.Margin = new Padding(1);
		ntbNewToSetupHD.SetMaxValue(0.0);
		ntbNewToSetupHD.SetMinValue(0.0);
		ntbNewToSetupHD.Name = StringTable.Get(-1571732105);
		ntbNewToSetupHD.ReadOnly = true;
		ntbNewToSetupHD.Size = new Size(80, 21);
		ntbNewToSetupHD.TabIndex = 22;
		ntbNewToSetupHD.TabStop = false;
		ntbNewToSetupHD.WriteValue(null);
		ntbSetupToNewHD.SetAutoSelect(true);
		ntbSetupToNewHD.SetDecimalPlaces(3);
		ntbSetupToNewHD.Location = new Point(479, 14);
		ntbSetupToNewHD.Margin = new Padding(1);
		ntbSetupToNewHD.SetMaxValue(0.0);
		ntbSetupToNewHD.SetMinValue(0.0);
		ntbSetupToNewHD.Name = StringTable.Get(-1571732217);
		ntbSetupToNewHD.ReadOnly = true;
		ntbSetupToNewHD.Size = new Size(80, 21);
		ntbSetupToNewHD.TabIndex = 14;
		ntbSetupToNewHD.TabStop = false;
		ntbSetupToNewHD.WriteValue(null);
		lblDistMeanVA.AutoSize = true;
		lblDistMeanVA.Dock = DockStyle.Fill;
		lblDistMeanVA.Location = new Point(75, 0);
		lblDistMeanVA.Margin = new Padding(1, 0, 1, 0);
		lblDistMeanVA.Name = StringTable.Get(-1571732201);
		lblDistMeanVA.Size = new Size(95, 13);
		lblDistMeanVA.TabIndex = 2;
		lblDistMeanVA.Text = StringTable.Get(-1571732183);
		lblDistMeanVA.TextAlign = ContentAlignment.MiddleLeft;
		lblDistInstHt.AutoSize = true;
		lblDistInstHt.Dock = DockStyle.Fill;
		lblDistInstHt.Location = new Point(172, 0);
		lblDistInstHt.Margin = new Padding(1, 0, 1, 0);
		lblDistInstHt.Name = StringTable.Get(-1571732170);
		lblDistInstHt.Size = new Size(108, 13);
		lblDistInstHt.TabIndex = 3;
		lblDistInstHt.Text = StringTable.Get(-1571685762);
		lblDistInstHt.TextAlign = ContentAlignment.MiddleLeft;
		lblDistBobHt.AutoSize = true;
		lblDistBobHt.Dock = DockStyle.Fill;
		lblDistBobHt.Location = new Point(282, 0);
		lblDistBobHt.Margin = new Padding(1, 0, 1, 0);
		lblDistBobHt.Name = StringTable.Get(-1571732024);
		lblDistBobHt.Size = new Size(99, 13);
		lblDistBobHt.TabIndex = 4;
		lblDistBobHt.Text = StringTable.Get(-1571685885);
		lblDistBobHt.TextAlign = ContentAlignment.MiddleLeft;
		lblDistSD.AutoSize = true;
		lblDistSD.Dock = DockStyle.Fill;
		lblDistSD.Location = new Point(383, 0);
		lblDistSD.Margin = new Padding(1, 0, 1, 0);
		lblDistSD.Name = StringTable.Get(-1571732006);
		lblDistSD.Size = new Size(94, 13);
		lblDistSD.TabIndex = 5;
		lblDistSD.Text = StringTable.Get(-1571685850);
		lblDistSD.TextAlign = ContentAlignment.MiddleLeft;
		lblDistHD.AutoSize = true;
		lblDistHD.Dock = DockStyle.Fill;
		lblDistHD.Location = new Point(479, 0);
		lblDistHD.Margin = new Padding(1, 0, 1, 0);
		lblDistHD.Name = StringTable.Get(-1571731988);
		lblDistHD.Size = new Size(80, 13);
		lblDistHD.TabIndex = 6;
		lblDistHD.Text = StringTable.Get(-1571685687);
		lblDistHD.TextAlign = ContentAlignment.MiddleLeft;
		lblDistVD.AutoSize = true;
		lblDistVD.Dock = DockStyle.Fill;
		lblDistVD.Location = new Point(561, 0);
		lblDistVD.Margin = new Padding(1, 0, 1, 0);
		lblDistVD.Name = StringTable.Get(-1571731970);
		lblDistVD.Size = new Size(82, 13);
		lblDistVD.TabIndex = 7;
		lblDistVD.Text = StringTable.Get(-1571731984);
		lblDistVD.TextAlign = ContentAlignment.MiddleLeft;
		dtbDistButton1VA.SetAllowNegative(true);
		dtbDistButton1VA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbDistButton1VA.Location = new Point(75, 14);
		dtbDistButton1VA.Margin = new Padding(1);
		dtbDistButton1VA.Name = StringTable.Get(-1571732066);
		dtbDistButton1VA.ReadOnly = true;
		dtbDistButton1VA.Size = new Size(95, 21);
		dtbDistButton1VA.TabIndex = 10;
		dtbDistButton1VA.TabStop = false;
		dtbDistButton1VA.SetUseDms(true);
		dtbDistButton1VA.SetValue(null);
		dtbDistButton2VA.SetAllowNegative(true);
		dtbDistButton2VA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbDistButton2VA.Dock = DockStyle.Fill;
		dtbDistButton2VA.Location = new Point(75, 37);
		dtbDistButton2VA.Margin = new Padding(1);
		dtbDistButton2VA.Name = StringTable.Get(-1571732050);
		dtbDistButton2VA.ReadOnly = true;
		dtbDistButton2VA.Size = new Size(95, 21);
		dtbDistButton2VA.TabIndex = 18;
		dtbDistButton2VA.TabStop = false;
		dtbDistButton2VA.SetUseDms(true);
		dtbDistButton2VA.SetValue(null);
		ntbSetupToNewInstHt.SetAutoSelect(true);
		ntbSetupToNewInstHt.SetDecimalPlaces(3);
		ntbSetupToNewInstHt.Dock = DockStyle.Fill;
		ntbSetupToNewInstHt.Location = new Point(172, 14);
		ntbSetupToNewInstHt.Margin = new Padding(1);
		ntbSetupToNewInstHt.SetMaxValue(0.0);
		ntbSetupToNewInstHt.SetMinValue(0.0);
		ntbSetupToNewInstHt.Name = StringTable.Get(-1571732034);
		ntbSetupToNewInstHt.Size = new Size(108, 21);
		ntbSetupToNewInstHt.TabIndex = 0;
		ntbSetupToNewInstHt.Tag = StringTable.Get(-1571703660);
		ntbSetupToNewInstHt.WriteValue(null);
		ntbSetupToNewInstHt.Leave += new EventHandler(Value_Leave);
		ntbSetupToNewInstHt.Validated += new EventHandler(InstrumentHeight_Sync);
		ntbNewToSetupInstHt.SetAutoSelect(true);
		ntbNewToSetupInstHt.SetDecimalPlaces(3);
		ntbNewToSetupInstHt.Dock = DockStyle.Fill;
		ntbNewToSetupInstHt.Location = new Point(172, 37);
		ntbNewToSetupInstHt.Margin = new Padding(1);
		ntbNewToSetupInstHt.SetMaxValue(0.0);
		ntbNewToSetupInstHt.SetMinValue(0.0);
		ntbNewToSetupInstHt.Name = StringTable.Get(-1571732403);
		ntbNewToSetupInstHt.Size = new Size(108, 21);
		ntbNewToSetupInstHt.TabIndex = 3;
		ntbNewToSetupInstHt.Tag = StringTable.Get(-1571703660);
		ntbNewToSetupInstHt.WriteValue(null);
		ntbNewToSetupInstHt.Leave += new EventHandler(Value_Leave);
		ntbSetupToNewBobHt.SetAutoSelect(true);
		ntbSetupToNewBobHt.SetDecimalPlaces(3);
		ntbSetupToNewBobHt.Dock = DockStyle.Fill;
		ntbSetupToNewBobHt.Location = new Point(282, 14);
		ntbSetupToNewBobHt.Margin = new Padding(1);
		ntbSetupToNewBobHt.SetMaxValue(0.0);
		ntbSetupToNewBobHt.SetMinValue(0.0);
		ntbSetupToNewBobHt.Name = StringTable.Get(-1571732392);
		ntbSetupToNewBobHt.Size = new Size(99, 21);
		ntbSetupToNewBobHt.TabIndex = 1;
		ntbSetupToNewBobHt.Tag = StringTable.Get(-1571703660);
		ntbSetupToNewBobHt.WriteValue(null);
		ntbSetupToNewBobHt.Leave += new EventHandler(Value_Leave);
		ntbNewToSetupBobHt.SetAutoSelect(true);
		ntbNewToSetupBobHt.SetDecimalPlaces(3);
		ntbNewToSetupBobHt.Dock = DockStyle.Fill;
		ntbNewToSetupBobHt.Location = new Point(282, 37);
		ntbNewToSetupBobHt.Margin = new Padding(1);
		ntbNewToSetupBobHt.SetMaxValue(0.0);
		ntbNewToSetupBobHt.SetMinValue(0.0);
		ntbNewToSetupBobHt.Name = StringTable.Get(-1571732378);
		ntbNewToSetupBobHt.Size = new Size(99, 21);
		ntbNewToSetupBobHt.TabIndex = 4;
		ntbNewToSetupBobHt.Tag = StringTable.Get(-1571703660);
		ntbNewToSetupBobHt.WriteValue(null);
		ntbNewToSetupBobHt.Leave += new EventHandler(Value_Leave);
		ntbSetupToNewSD.SetAutoSelect(true);
		ntbSetupToNewSD.SetDecimalPlaces(3);
		ntbSetupToNewSD.Location = new Point(383, 14);
		ntbSetupToNewSD.Margin = new Padding(1);
		ntbSetupToNewSD.SetMaxValue(0.0);
		ntbSetupToNewSD.SetMinValue(0.0);
		ntbSetupToNewSD.Name = StringTable.Get(-1571732364);
		ntbSetupToNewSD.Size = new Size(94, 21);
		ntbSetupToNewSD.TabIndex = 2;
		ntbSetupToNewSD.Tag = StringTable.Get(-1571703660);
		ntbSetupToNewSD.WriteValue(null);
		ntbSetupToNewSD.Leave += new EventHandler(Value_Leave);
		ntbNewToSetupSD.SetAutoSelect(true);
		ntbNewToSetupSD.SetDecimalPlaces(3);
		ntbNewToSetupSD.Location = new Point(383, 37);
		ntbNewToSetupSD.Margin = new Padding(1);
		ntbNewToSetupSD.SetMaxValue(0.0);
		ntbNewToSetupSD.SetMinValue(0.0);
		ntbNewToSetupSD.Name = StringTable.Get(-1571732476);
		ntbNewToSetupSD.Size = new Size(94, 21);
		ntbNewToSetupSD.TabIndex = 5;
		ntbNewToSetupSD.Tag = StringTable.Get(-1571703660);
		ntbNewToSetupSD.WriteValue(null);
		ntbNewToSetupSD.Leave += new EventHandler(Value_Leave);
		lblDistMean.AutoSize = true;
		lblDistMean.Dock = DockStyle.Fill;
		lblDistMean.Location = new Point(383, 59);
		lblDistMean.Margin = new Padding(1, 0, 1, 0);
		lblDistMean.Name = StringTable.Get(-1571732460);
		lblDistMean.Size = new Size(94, 23);
		lblDistMean.TabIndex = 24;
		lblDistMean.Text = StringTable.Get(-1571687015);
		lblDistMean.TextAlign = ContentAlignment.MiddleLeft;
		lblButton2Distances.AutoSize = true;
		lblButton2Distances.Dock = DockStyle.Fill;
		lblButton2Distances.Location = new Point(1, 36);
		lblButton2Distances.Margin = new Padding(1, 0, 1, 0);
		lblButton2Distances.Name = StringTable.Get(-1571732442);
		lblButton2Distances.Size = new Size(72, 23);
		lblButton2Distances.TabIndex = 28;
		lblButton2Distances.Text = StringTable.Get(-1571732429);
		lblButton2Distances.TextAlign = ContentAlignment.MiddleLeft;
		lblButton1Distances.AutoSize = true;
		lblButton1Distances.Dock = DockStyle.Fill;
		lblButton1Distances.Location = new Point(1, 13);
		lblButton1Distances.Margin = new Padding(1, 0, 1, 0);
		lblButton1Distances.Name = StringTable.Get(-1571732258);
		lblButton1Distances.Size = new Size(72, 23);
		lblButton1Distances.TabIndex = 27;
		lblButton1Distances.Text = StringTable.Get(-1571732245);
		lblButton1Distances.TextAlign = ContentAlignment.MiddleLeft;
		lblDistances.AutoSize = true;
		lblDistances.Font = new Font(StringTable.Get(-1571723192), 8.142858f, FontStyle.Bold);
		lblDistances.Location = new Point(3, 0);
		lblDistances.Name = StringTable.Get(-1571732234);
		lblDistances.Size = new Size(62, 13);
		lblDistances.TabIndex = 29;
		lblDistances.Text = StringTable.Get(-1571732344);
		tlpBackCheck.AutoSize = true;
		tlpBackCheck.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		tablePanelMain.SetColumn(tlpBackCheck, 0);
		tlpBackCheck.ColumnCount = 7;
		tlpBackCheck.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28571f));
		tlpBackCheck.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28571f));
		tlpBackCheck.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28571f));
		tlpBackCheck.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28571f));
		tlpBackCheck.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28571f));
		tlpBackCheck.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28571f));
		tlpBackCheck.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28571f));
		tlpBackCheck.Controls.Add(lblBackCheckMean, 0, 4);
		tlpBackCheck.Controls.Add(lblBackCheckRight, 0, 3);
		tlpBackCheck.Controls.Add(lblBackCheckLeft, 0, 2);
		tlpBackCheck.Controls.Add(dtbBackCheckMeanVA, 1, 4);
		tlpBackCheck.Controls.Add(dtbBackCheckRightVA, 1, 3);
		tlpBackCheck.Controls.Add(dtbBackCheckLeftVA, 1, 2);
		tlpBackCheck.Controls.Add(ntbBackCheckElevationDelta, 6, 4);
		tlpBackCheck.Controls.Add(ntbBackCheckHDDelta, 5, 4);
		tlpBackCheck.Controls.Add(ntbBackCheckDBElevation, 6, 3);
		tlpBackCheck.Controls.Add(ntbBackCheckElevation, 6, 2);
		tlpBackCheck.Controls.Add(ntbBackCheckDBHD, 5, 3);
		tlpBackCheck.Controls.Add(ntbBackCheckHD, 5, 2);
		tlpBackCheck.Controls.Add(lblBackCheckInstHt, 2, 1);
		tlpBackCheck.Controls.Add(lblBackCheckBobHt, 3, 1);
		tlpBackCheck.Controls.Add(lblBackCheckSD, 4, 1);
		tlpBackCheck.Controls.Add(lblBackCheckHD, 5, 1);
		tlpBackCheck.Controls.Add(lblBackCheckElevation, 6, 1);
		tlpBackCheck.Controls.Add(ntbBackCheckInstHt, 2, 2);
		tlpBackCheck.Controls.Add(ntbBackCheckSD, 4, 2);
		tlpBackCheck.Controls.Add(lblBackCheckDatabase, 3, 3);
		tlpBackCheck.Controls.Add(lblBackCheckDelta, 4, 4);
		tlpBackCheck.Controls.Add(ntbBackCheckBobHt, 3, 2);
		tlpBackCheck.Controls.Add(lblBackCheckVA, 0, 1);
		tlpBackCheck.Controls.Add(lblBackCheck, 0, 0);
		tlpBackCheck.GrowStyle = TableLayoutPanelGrowStyle.AddColumns;
		tlpBackCheck.Location = new Point(1, 2);
		tlpBackCheck.Margin = new Padding(1);
		tlpBackCheck.Name = StringTable.Get(-1571732328);
		tablePanelMain.SetRow(tlpBackCheck, 0);
		tlpBackCheck.RowCount = 6;
		tlpBackCheck.RowStyles.Add(new RowStyle());
		tlpBackCheck.RowStyles.Add(new RowStyle());
		tlpBackCheck.RowStyles.Add(new RowStyle());
		tlpBackCheck.RowStyles.Add(new RowStyle());
		tlpBackCheck.RowStyles.Add(new RowStyle());
		tlpBackCheck.RowStyles.Add(new RowStyle());
		tlpBackCheck.Size = new Size(833, 95);
		tlpBackCheck.TabIndex = 19;
		lblBackCheckMean.AutoSize = true;
		lblBackCheckMean.Location = new Point(1, 72);
		lblBackCheckMean.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckMean.Name = StringTable.Get(-1571687033);
		lblBackCheckMean.Size = new Size(37, 13);
		lblBackCheckMean.TabIndex = 6;
		lblBackCheckMean.Text = StringTable.Get(-1571687015);
		lblBackCheckMean.TextAlign = ContentAlignment.MiddleRight;
		lblBackCheckRight.AutoSize = true;
		lblBackCheckRight.Location = new Point(1, 49);
		lblBackCheckRight.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckRight.Name = StringTable.Get(-1571686944);
		lblBackCheckRight.Size = new Size(36, 13);
		lblBackCheckRight.TabIndex = 4;
		lblBackCheckRight.Text = StringTable.Get(-1571686926);
		lblBackCheckRight.TextAlign = ContentAlignment.MiddleRight;
		lblBackCheckLeft.AutoSize = true;
		lblBackCheckLeft.Location = new Point(1, 26);
		lblBackCheckLeft.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckLeft.Name = StringTable.Get(-1571686950);
		lblBackCheckLeft.Size = new Size(30, 13);
		lblBackCheckLeft.TabIndex = 2;
		lblBackCheckLeft.Text = StringTable.Get(-1571686932);
		lblBackCheckLeft.TextAlign = ContentAlignment.MiddleRight;
		dtbBackCheckMeanVA.SetAllowNegative(true);
		dtbBackCheckMeanVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbBackCheckMeanVA.Location = new Point(120, 73);
		dtbBackCheckMeanVA.Margin = new Padding(1);
		dtbBackCheckMeanVA.Name = StringTable.Get(-1571686964);
		dtbBackCheckMeanVA.ReadOnly = true;
		dtbBackCheckMeanVA.Size = new Size(85, 21);
		dtbBackCheckMeanVA.TabIndex = 7;
		dtbBackCheckMeanVA.TabStop = false;
		dtbBackCheckMeanVA.Text = StringTable.Get(-1571687151);
		dtbBackCheckMeanVA.SetUseDms(true);
		dtbBackCheckMeanVA.SetValue(0.0);
		dtbBackCheckRightVA.SetAllowNegative(true);
		dtbBackCheckRightVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbBackCheckRightVA.Location = new Point(120, 50);
		dtbBackCheckRightVA.Margin = new Padding(1);
		dtbBackCheckRightVA.Name = StringTable.Get(-1571687135);
		dtbBackCheckRightVA.Size = new Size(85, 21);
		dtbBackCheckRightVA.TabIndex = 5;
		dtbBackCheckRightVA.Tag = StringTable.Get(-1571703660);
		dtbBackCheckRightVA.Text = StringTable.Get(-1571687151);
		dtbBackCheckRightVA.SetUseDms(true);
		dtbBackCheckRightVA.SetValue(0.0);
		dtbBackCheckRightVA.Leave += new EventHandler(Value_Leave);
		dtbBackCheckLeftVA.SetAllowNegative(true);
		dtbBackCheckLeftVA.SetNumberFormat(StringTable.Get(-1571687153));
		dtbBackCheckLeftVA.Location = new Point(120, 27);
		dtbBackCheckLeftVA.Margin = new Padding(1);
		dtbBackCheckLeftVA.Name = StringTable.Get(-1571687165);
		dtbBackCheckLeftVA.Size = new Size(85, 21);
		dtbBackCheckLeftVA.TabIndex = 3;
		dtbBackCheckLeftVA.Tag = StringTable.Get(-1571703660);
		dtbBackCheckLeftVA.Text = StringTable.Get(-1571687151);
		dtbBackCheckLeftVA.SetUseDms(true);
		dtbBackCheckLeftVA.SetValue(0.0);
		dtbBackCheckLeftVA.Leave += new EventHandler(Value_Leave);
		ntbBackCheckElevationDelta.SetAutoSelect(true);
		ntbBackCheckElevationDelta.SetDecimalPlaces(3);
		ntbBackCheckElevationDelta.Location = new Point(715, 73);
		ntbBackCheckElevationDelta.Margin = new Padding(1);
		ntbBackCheckElevationDelta.SetMaxValue(0.0);
		ntbBackCheckElevationDelta.SetMinValue(0.0);
		ntbBackCheckElevationDelta.Name = StringTable.Get(-1571685412);
		ntbBackCheckElevationDelta.ReadOnly = true;
		ntbBackCheckElevationDelta.Size = new Size(117, 21);
		ntbBackCheckElevationDelta.TabIndex = 15;
		ntbBackCheckElevationDelta.TabStop = false;
		ntbBackCheckElevationDelta.WriteValue(null);
		ntbBackCheckHDDelta.SetAutoSelect(true);
		ntbBackCheckHDDelta.SetDecimalPlaces(3);
		ntbBackCheckHDDelta.Location = new Point(596, 73);
		ntbBackCheckHDDelta.Margin = new Padding(1);
		ntbBackCheckHDDelta.SetMaxValue(0.0);
		ntbBackCheckHDDelta.SetMinValue(0.0);
		ntbBackCheckHDDelta.Name = StringTable.Get(-1571685406);
		ntbBackCheckHDDelta.ReadOnly = true;
		ntbBackCheckHDDelta.Size = new Size(112, 21);
		ntbBackCheckHDDelta.TabIndex = 14;
		ntbBackCheckHDDelta.TabStop = false;
		ntbBackCheckHDDelta.WriteValue(null);
		ntbBackCheckDBElevation.SetAutoSelect(true);
		ntbBackCheckDBElevation.SetDecimalPlaces(3);
		ntbBackCheckDBElevation.Location = new Point(715, 50);
		ntbBackCheckDBElevation.Margin = new Padding(1);
		ntbBackCheckDBElevation.SetMaxValue(0.0);
		ntbBackCheckDBElevation.SetMinValue(0.0);
		ntbBackCheckDBElevation.Name = StringTable.Get(-1571685391);
		ntbBackCheckDBElevation.ReadOnly = true;
		ntbBackCheckDBElevation.Size = new Size(117, 21);
		ntbBackCheckDBElevation.TabIndex = 12;
		ntbBackCheckDBElevation.TabStop = false;
		ntbBackCheckDBElevation.WriteValue(null);
		ntbBackCheckElevation.SetAutoSelect(true);
		ntbBackCheckElevation.SetDecimalPlaces(3);
		ntbBackCheckElevation.Location = new Point(715, 27);
		ntbBackCheckElevation.Margin = new Padding(1);
		ntbBackCheckElevation.SetMaxValue(0.0);
		ntbBackCheckElevation.SetMinValue(0.0);
		ntbBackCheckElevation.Name = StringTable.Get(-1571685480);
		ntbBackCheckElevation.ReadOnly = true;
		ntbBackCheckElevation.Size = new Size(117, 21);
		ntbBackCheckElevation.TabIndex = 9;
		ntbBackCheckElevation.TabStop = false;
		ntbBackCheckElevation.WriteValue(null);
		ntbBackCheckDBHD.SetAutoSelect(true);
		ntbBackCheckDBHD.SetDecimalPlaces(3);
		ntbBackCheckDBHD.Location = new Point(596, 50);
		ntbBackCheckDBHD.Margin = new Padding(1);
		ntbBackCheckDBHD.SetMaxValue(0.0);
		ntbBackCheckDBHD.SetMinValue(0.0);
		ntbBackCheckDBHD.Name = StringTable.Get(-1571732313);
		ntbBackCheckDBHD.ReadOnly = true;
		ntbBackCheckDBHD.Size = new Size(112, 21);
		ntbBackCheckDBHD.TabIndex = 11;
		ntbBackCheckDBHD.TabStop = false;
		ntbBackCheckDBHD.WriteValue(null);
		ntbBackCheckHD.SetAutoSelect(true);
		ntbBackCheckHD.SetDecimalPlaces(3);
		ntbBackCheckHD.Location = new Point(596, 27);
		ntbBackCheckHD.Margin = new Padding(1);
		ntbBackCheckHD.SetMaxValue(0.0);
		ntbBackCheckHD.SetMinValue(0.0);
		ntbBackCheckHD.Name = StringTable.Get(-1571685798);
		ntbBackCheckHD.ReadOnly = true;
		ntbBackCheckHD.Size = new Size(112, 21);
		ntbBackCheckHD.TabIndex = 8;
		ntbBackCheckHD.TabStop = false;
		ntbBackCheckHD.WriteValue(null);
		lblBackCheckInstHt.AutoSize = true;
		lblBackCheckInstHt.Dock = DockStyle.Fill;
		lblBackCheckInstHt.Location = new Point(239, 13);
		lblBackCheckInstHt.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckInstHt.Name = StringTable.Get(-1571685780);
		lblBackCheckInstHt.Size = new Size(117, 13);
		lblBackCheckInstHt.TabIndex = 0;
		lblBackCheckInstHt.Text = StringTable.Get(-1571685762);
		lblBackCheckInstHt.TextAlign = ContentAlignment.MiddleLeft;
		lblBackCheckBobHt.AutoSize = true;
		lblBackCheckBobHt.Dock = DockStyle.Fill;
		lblBackCheckBobHt.Location = new Point(358, 13);
		lblBackCheckBobHt.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckBobHt.Name = StringTable.Get(-1571685775);
		lblBackCheckBobHt.Size = new Size(117, 13);
		lblBackCheckBobHt.TabIndex = 1;
		lblBackCheckBobHt.Text = StringTable.Get(-1571685885);
		lblBackCheckBobHt.TextAlign = ContentAlignment.MiddleLeft;
		lblBackCheckSD.AutoSize = true;
		lblBackCheckSD.Dock = DockStyle.Fill;
		lblBackCheckSD.Location = new Point(477, 13);
		lblBackCheckSD.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckSD.Name = StringTable.Get(-1571685868);
		lblBackCheckSD.Size = new Size(117, 13);
		lblBackCheckSD.TabIndex = 2;
		lblBackCheckSD.Text = StringTable.Get(-1571685850);
		lblBackCheckSD.TextAlign = ContentAlignment.MiddleLeft;
		lblBackCheckHD.AutoSize = true;
		lblBackCheckHD.Dock = DockStyle.Fill;
		lblBackCheckHD.Location = new Point(596, 13);
		lblBackCheckHD.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckHD.Name = StringTable.Get(-1571685833);
		lblBackCheckHD.Size = new Size(117, 13);
		lblBackCheckHD.TabIndex = 3;
		lblBackCheckHD.Text = StringTable.Get(-1571685687);
		lblBackCheckHD.TextAlign = ContentAlignment.MiddleLeft;
		lblBackCheckElevation.AutoSize = true;
		lblBackCheckElevation.Dock = DockStyle.Fill;
		lblBackCheckElevation.Location = new Point(715, 13);
		lblBackCheckElevation.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckElevation.Name = StringTable.Get(-1571685671);
		lblBackCheckElevation.Size = new Size(117, 13);
		lblBackCheckElevation.TabIndex = 4;
		lblBackCheckElevation.Text = StringTable.Get(-1571685653);
		lblBackCheckElevation.TextAlign = ContentAlignment.MiddleLeft;
		ntbBackCheckInstHt.SetAutoSelect(true);
		ntbBackCheckInstHt.SetDecimalPlaces(3);
		ntbBackCheckInstHt.Location = new Point(239, 27);
		ntbBackCheckInstHt.Margin = new Padding(1);
		ntbBackCheckInstHt.SetMaxValue(0.0);
		ntbBackCheckInstHt.SetMinValue(0.0);
		ntbBackCheckInstHt.Name = StringTable.Get(-1571685637);
		ntbBackCheckInstHt.Size = new Size(75, 21);
		ntbBackCheckInstHt.TabIndex = 5;
		ntbBackCheckInstHt.Tag = StringTable.Get(-1571703660);
		ntbBackCheckInstHt.WriteValue(null);
		ntbBackCheckInstHt.TextChanged += new EventHandler(InstrumentHeight_Sync);
		ntbBackCheckInstHt.Leave += new EventHandler(Value_Leave);
		ntbBackCheckSD.SetAutoSelect(true);
		ntbBackCheckSD.SetDecimalPlaces(3);
		ntbBackCheckSD.Location = new Point(477, 27);
		ntbBackCheckSD.Margin = new Padding(1);
		ntbBackCheckSD.SetMaxValue(0.0);
		ntbBackCheckSD.SetMinValue(0.0);
		ntbBackCheckSD.Name = StringTable.Get(-1571685751);
		ntbBackCheckSD.Size = new Size(100, 21);
		ntbBackCheckSD.TabIndex = 7;
		ntbBackCheckSD.Tag = StringTable.Get(-1571703660);
		ntbBackCheckSD.WriteValue(null);
		ntbBackCheckSD.Leave += new EventHandler(Value_Leave);
		lblBackCheckDatabase.AutoSize = true;
		tlpBackCheck.SetColumnSpan(lblBackCheckDatabase, 2);
		lblBackCheckDatabase.Dock = DockStyle.Fill;
		lblBackCheckDatabase.Location = new Point(358, 49);
		lblBackCheckDatabase.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckDatabase.Name = StringTable.Get(-1571685733);
		lblBackCheckDatabase.Size = new Size(236, 23);
		lblBackCheckDatabase.TabIndex = 10;
		lblBackCheckDatabase.Text = StringTable.Get(-1571685715);
		lblBackCheckDatabase.TextAlign = ContentAlignment.MiddleRight;
		lblBackCheckDelta.AutoSize = true;
		lblBackCheckDelta.Dock = DockStyle.Fill;
		lblBackCheckDelta.Location = new Point(477, 72);
		lblBackCheckDelta.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckDelta.Name = StringTable.Get(-1571685706);
		lblBackCheckDelta.Size = new Size(117, 23);
		lblBackCheckDelta.TabIndex = 13;
		lblBackCheckDelta.Text = StringTable.Get(-1571687096);
		lblBackCheckDelta.TextAlign = ContentAlignment.MiddleRight;
		ntbBackCheckBobHt.SetAutoSelect(true);
		ntbBackCheckBobHt.SetDecimalPlaces(3);
		ntbBackCheckBobHt.Location = new Point(358, 27);
		ntbBackCheckBobHt.Margin = new Padding(1);
		ntbBackCheckBobHt.SetMaxValue(0.0);
		ntbBackCheckBobHt.SetMinValue(0.0);
		ntbBackCheckBobHt.Name = StringTable.Get(-1571687082);
		ntbBackCheckBobHt.Size = new Size(59, 21);
		ntbBackCheckBobHt.TabIndex = 6;
		ntbBackCheckBobHt.Tag = StringTable.Get(-1571703660);
		ntbBackCheckBobHt.WriteValue(null);
		ntbBackCheckBobHt.Leave += new EventHandler(Value_Leave);
		lblBackCheckVA.AutoSize = true;
		lblBackCheckVA.Location = new Point(1, 13);
		lblBackCheckVA.Margin = new Padding(1, 0, 1, 0);
		lblBackCheckVA.Name = StringTable.Get(-1571687351);
		lblBackCheckVA.Size = new Size(83, 13);
		lblBackCheckVA.TabIndex = 1;
		lblBackCheckVA.Text = StringTable.Get(-1571687333);
		lblBackCheckVA.TextAlign = ContentAlignment.MiddleCenter;
		lblBackCheck.AutoSize = true;
		lblBackCheck.Font = new Font(StringTable.Get(-1571686377), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
		lblBackCheck.Location = new Point(1, 0);
		lblBackCheck.Margin = new Padding(1, 0, 1, 0);
		lblBackCheck.Name = StringTable.Get(-1571686995);
		lblBackCheck.Size = new Size(76, 13);
		lblBackCheck.TabIndex = 0;
		lblBackCheck.Text = StringTable.Get(-1571685593);
		lblBackCheck.TextAlign = ContentAlignment.MiddleCenter;
		tlpCoordinates.AutoSize = true;
		tlpCoordinates.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		tablePanelMain.SetColumn(tlpCoordinates, 0);
		tlpCoordinates.ColumnCount = 5;
		tlpCoordinates.ColumnStyles.Add(new ColumnStyle());
		tlpCoordinates.ColumnStyles.Add(new ColumnStyle());
		tlpCoordinates.ColumnStyles.Add(new ColumnStyle());
		tlpCoordinates.ColumnStyles.Add(new ColumnStyle());
		tlpCoordinates.ColumnStyles.Add(new ColumnStyle());
		tlpCoordinates.Controls.Add(lblSetupCoordinates, 0, 1);
		tlpCoordinates.Controls.Add(lblCoordX, 1, 0);
		tlpCoordinates.Controls.Add(lblCoordY, 2, 0);
		tlpCoordinates.Controls.Add(lblCoordZ, 3, 0);
		tlpCoordinates.Controls.Add(lblCoordFloor, 4, 0);
		tlpCoordinates.Controls.Add(ntbSetupX, 1, 1);
		tlpCoordinates.Controls.Add(ntbSetupY, 2, 1);
		tlpCoordinates.Controls.Add(ntbSetupZ, 3, 1);
		tlpCoordinates.Controls.Add(ntbSetupFloor, 4, 1);
		tlpCoordinates.Controls.Add(ntbNewX, 1, 4);
		tlpCoordinates.Controls.Add(ntbNewY, 2, 4);
		tlpCoordinates.Controls.Add(ntbNewZ, 3, 4);
		tlpCoordinates.Controls.Add(ntbNewFloor, 4, 4);
		tlpCoordinates.Controls.Add(lblBackBearing, 0, 2);
		tlpCoordinates.Controls.Add(dtbBackBearing, 1, 2);
		tlpCoordinates.Controls.Add(lblForwardBearing, 2, 2);
		tlpCoordinates.Controls.Add(dtbForwardBearing, 3, 2);
		tlpCoordinates.Controls.Add(lblNewCoordinates, 0, 4);
		tlpCoordinates.Controls.Add(lblRoofHeight, 3, 3);
		tlpCoordinates.Controls.Add(ntbRoofHeight, 4, 3);
		tlpCoordinates.Controls.Add(lblCoordinates, 0, 0);
		tlpCoordinates.Location = new Point(1, 463);
		tlpCoordinates.Margin = new Padding(1);
		tlpCoordinates.Name = StringTable.Get(-1571732297);
		tablePanelMain.SetRow(tlpCoordinates, 4);
		tlpCoordinates.RowCount = 6;
		tlpCoordinates.RowStyles.Add(new RowStyle());
		tlpCoordinates.RowStyles.Add(new RowStyle());
		tlpCoordinates.RowStyles.Add(new RowStyle());
		tlpCoordinates.RowStyles.Add(new RowStyle());
		tlpCoordinates.RowStyles.Add(new RowStyle());
		tlpCoordinates.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
		tlpCoordinates.Size = new Size(514, 125);
		tlpCoordinates.TabIndex = 0;
		lblSetupCoordinates.AutoSize = true;
		lblSetupCoordinates.Dock = DockStyle.Fill;
		lblSetupCoordinates.Location = new Point(1, 13);
		lblSetupCoordinates.Margin = new Padding(1, 0, 1, 0);
		lblSetupCoordinates.Name = StringTable.Get(-1571731644);
		lblSetupCoordinates.Size = new Size(72, 23);
		lblSetupCoordinates.TabIndex = 4;
		lblSetupCoordinates.Text = StringTable.Get(-1571685939);
		lblSetupCoordinates.TextAlign = ContentAlignment.MiddleRight;
		lblCoordX.AutoSize = true;
		lblCoordX.Dock = DockStyle.Fill;
		lblCoordX.Location = new Point(75, 0);
		lblCoordX.Margin = new Padding(1, 0, 1, 0);
		lblCoordX.Name = StringTable.Get(-1571731626);
		lblCoordX.Size = new Size(95, 13);
		lblCoordX.TabIndex = 0;
		lblCoordX.Text = StringTable.Get(-1571688186);
		lblCoordX.TextAlign = ContentAlignment.MiddleCenter;
		lblCoordY.AutoSize = true;
		lblCoordY.Dock = DockStyle.Fill;
		lblCoordY.Location = new Point(172, 0);
		lblCoordY.Margin = new Padding(1, 0, 1, 0);
		lblCoordY.Name = StringTable.Get(-1571731608);
		lblCoordY.Size = new Size(104, 13);
		lblCoordY.TabIndex = 1;
		lblCoordY.Text = StringTable.Get(-1571688142);
		lblCoordY.TextAlign = ContentAlignment.MiddleCenter;
		lblCoordZ.AutoSize = true;
		lblCoordZ.Dock = DockStyle.Fill;
		lblCoordZ.Location = new Point(278, 0);
		lblCoordZ.Margin = new Padding(1, 0, 1, 0);
		lblCoordZ.Name = StringTable.Get(-1571731590);
		lblCoordZ.Size = new Size(109, 13);
		lblCoordZ.TabIndex = 2;
		lblCoordZ.Text = StringTable.Get(-1571687937);
		lblCoordZ.TextAlign = ContentAlignment.MiddleCenter;
		lblCoordFloor.AutoSize = true;
		lblCoordFloor.Dock = DockStyle.Fill;
		lblCoordFloor.Location = new Point(389, 0);
		lblCoordFloor.Margin = new Padding(1, 0, 1, 0);
		lblCoordFloor.Name = StringTable.Get(-1571731700);
		lblCoordFloor.Size = new Size(124, 13);
		lblCoordFloor.TabIndex = 3;
		lblCoordFloor.Text = StringTable.Get(-1571688030);
		lblCoordFloor.TextAlign = ContentAlignment.MiddleCenter;
		ntbSetupX.SetAutoSelect(true);
		ntbSetupX.SetDecimalPlaces(3);
		ntbSetupX.Location = new Point(75, 14);
		ntbSetupX.Margin = new Padding(1);
		ntbSetupX.SetMaxValue(0.0);
		ntbSetupX.SetMinValue(0.0);
		ntbSetupX.Name = StringTable.Get(-1571731682);
		ntbSetupX.ReadOnly = true;
		ntbSetupX.Size = new Size(95, 21);
		ntbSetupX.TabIndex = 5;
		ntbSetupX.Text = StringTable.Get(-1571731666);
		ntbSetupX.WriteValue(12345678.123);
		ntbSetupY.SetAutoSelect(true);
		ntbSetupY.SetDecimalPlaces(3);
		ntbSetupY.Location = new Point(172, 14);
		ntbSetupY.Margin = new Padding(1);
		ntbSetupY.SetMaxValue(0.0);
		ntbSetupY.SetMinValue(0.0);
		ntbSetupY.Name = StringTable.Get(-1571731651);
		ntbSetupY.ReadOnly = true;
		ntbSetupY.Size = new Size(104, 21);
		ntbSetupY.TabIndex = 6;
		ntbSetupY.Text = StringTable.Get(-1571731666);
		ntbSetupY.WriteValue(12345678.123);
		ntbSetupZ.SetAutoSelect(true);
		ntbSetupZ.SetDecimalPlaces(3);
		ntbSetupZ.Location = new Point(278, 14);
		ntbSetupZ.Margin = new Padding(1);
		ntbSetupZ.SetMaxValue(0.0);
		ntbSetupZ.SetMinValue(0.0);
		ntbSetupZ.Name = StringTable.Get(-1571731507);
		ntbSetupZ.ReadOnly = true;
		ntbSetupZ.Size = new Size(109, 21);
		ntbSetupZ.TabIndex = 7;
		ntbSetupZ.Text = StringTable.Get(-1571731666);
		ntbSetupZ.WriteValue(12345678.123);
		ntbSetupFloor.SetAutoSelect(true);
		ntbSetupFloor.SetDecimalPlaces(3);
		ntbSetupFloor.Location = new Point(389, 14);
		ntbSetupFloor.Margin = new Padding(1);
		ntbSetupFloor.SetMaxValue(0.0);
		ntbSetupFloor.SetMinValue(0.0);
		ntbSetupFloor.Name = StringTable.Get(-1571731491);
		ntbSetupFloor.ReadOnly = true;
		ntbSetupFloor.Size = new Size(124, 21);
		ntbSetupFloor.TabIndex = 8;
		ntbSetupFloor.Text = StringTable.Get(-1571731666);
		ntbSetupFloor.WriteValue(12345678.123);
		ntbNewX.SetAutoSelect(true);
		ntbNewX.SetDecimalPlaces(3);
		ntbNewX.Location = new Point(75, 83);
		ntbNewX.Margin = new Padding(1);
		ntbNewX.SetMaxValue(0.0);
		ntbNewX.SetMinValue(0.0);
		ntbNewX.Name = StringTable.Get(-1571731479);
		ntbNewX.ReadOnly = true;
		ntbNewX.Size = new Size(95, 21);
		ntbNewX.TabIndex = 16;
		ntbNewX.WriteValue(null);
		ntbNewY.SetAutoSelect(true);
		ntbNewY.SetDecimalPlaces(3);
		ntbNewY.Location = new Point(172, 83);
		ntbNewY.Margin = new Padding(1);
		ntbNewY.SetMaxValue(0.0);
		ntbNewY.SetMinValue(0.0);
		ntbNewY.Name = StringTable.Get(-1571731461);
		ntbNewY.ReadOnly = true;
		ntbNewY.Size = new Size(104, 21);
		ntbNewY.TabIndex = 17;
		ntbNewY.WriteValue(null);
		ntbNewZ.SetAutoSelect(true);
		ntbNewZ.SetDecimalPlaces(3);
		ntbNewZ.Location = new Point(278, 83);
		ntbNewZ.Margin = new Padding(1);
		ntbNewZ.SetMaxValue(0.0);
		ntbNewZ.SetMinValue(0.0);
		ntbNewZ.Name = StringTable.Get(-1571731571);
		ntbNewZ.ReadOnly = true;
		ntbNewZ.Size = new Size(98, 21);
		ntbNewZ.TabIndex = 18;
		ntbNewZ.WriteValue(null);
		ntbNewFloor.SetAutoSelect(true);
		ntbNewFloor.SetDecimalPlaces(3);
		ntbNewFloor.Location = new Point(389, 83);
		ntbNewFloor.Margin = new Padding(1);
		ntbNewFloor.SetMaxValue(0.0);
		ntbNewFloor.SetMinValue(0.0);
		ntbNewFloor.Name = StringTable.Get(-1571731553);
		ntbNewFloor.ReadOnly = true;
		ntbNewFloor.Size = new Size(124, 21);
		ntbNewFloor.TabIndex = 19;
		ntbNewFloor.WriteValue(null);
		lblBackBearing.AutoSize = true;
		lblBackBearing.Dock = DockStyle.Fill;
		lblBackBearing.Location = new Point(1, 36);
		lblBackBearing.Margin = new Padding(1, 0, 1, 0);
		lblBackBearing.Name = StringTable.Get(-1571731539);
		lblBackBearing.Size = new Size(72, 23);
		lblBackBearing.TabIndex = 9;
		lblBackBearing.Text = StringTable.Get(-1571731521);
		lblBackBearing.TextAlign = ContentAlignment.MiddleRight;
		dtbBackBearing.SetAllowNegative(true);
		dtbBackBearing.SetNumberFormat(StringTable.Get(-1571687153));
		dtbBackBearing.Location = new Point(75, 37);
		dtbBackBearing.Margin = new Padding(1);
		dtbBackBearing.Name = StringTable.Get(-1571731893);
		dtbBackBearing.ReadOnly = true;
		dtbBackBearing.Size = new Size(95, 21);
		dtbBackBearing.TabIndex = 10;
		dtbBackBearing.SetUseDms(true);
		dtbBackBearing.SetValue(null);
		lblForwardBearing.AutoSize = true;
		lblForwardBearing.Dock = DockStyle.Fill;
		lblForwardBearing.Location = new Point(172, 36);
		lblForwardBearing.Margin = new Padding(1, 0, 1, 0);
		lblForwardBearing.Name = StringTable.Get(-1571731884);
		lblForwardBearing.Size = new Size(104, 23);
		lblForwardBearing.TabIndex = 11;
		lblForwardBearing.Text = StringTable.Get(-1571731866);
		lblForwardBearing.TextAlign = ContentAlignment.MiddleRight;
		dtbForwardBearing.SetAllowNegative(true);
		dtbForwardBearing.SetNumberFormat(StringTable.Get(-1571687153));
		dtbForwardBearing.Location = new Point(278, 37);
		dtbForwardBearing.Margin = new Padding(1);
		dtbForwardBearing.Name = StringTable.Get(-1571731855);
		dtbForwardBearing.ReadOnly = true;
		dtbForwardBearing.Size = new Size(109, 21);
		dtbForwardBearing.TabIndex = 12;
		dtbForwardBearing.SetUseDms(true);
		dtbForwardBearing.SetValue(null);
		lblNewCoordinates.AutoSize = true;
		lblNewCoordinates.Dock = DockStyle.Fill;
		lblNewCoordinates.Location = new Point(1, 82);
		lblNewCoordinates.Margin = new Padding(1, 0, 1, 0);
		lblNewCoordinates.Name = StringTable.Get(-1571731943);
		lblNewCoordinates.Size = new Size(72, 23);
		lblNewCoordinates.TabIndex = 15;
		lblNewCoordinates.Text = StringTable.Get(-1571688953);
		lblNewCoordinates.TextAlign = ContentAlignment.MiddleRight;
		lblRoofHeight.AutoSize = true;
		lblRoofHeight.Dock = DockStyle.Fill;
		lblRoofHeight.Location = new Point(278, 59);
		lblRoofHeight.Margin = new Padding(1, 0, 1, 0);
		lblRoofHeight.Name = StringTable.Get(-1571731925);
		lblRoofHeight.Size = new Size(109, 23);
		lblRoofHeight.TabIndex = 13;
		lblRoofHeight.Text = StringTable.Get(-1571731907);
		lblRoofHeight.TextAlign = ContentAlignment.MiddleRight;
		ntbRoofHeight.SetAutoSelect(true);
		ntbRoofHeight.SetDecimalPlaces(3);
		ntbRoofHeight.Location = new Point(389, 60);
		ntbRoofHeight.Margin = new Padding(1);
		ntbRoofHeight.SetMaxValue(0.0);
		ntbRoofHeight.SetMinValue(0.0);
		ntbRoofHeight.Name = StringTable.Get(-1571731768);
		ntbRoofHeight.Size = new Size(124, 21);
		ntbRoofHeight.TabIndex = 20;
		ntbRoofHeight.WriteValue(null);
		ntbRoofHeight.Leave += new EventHandler(Value_Leave);
		lblCoordinates.AutoSize = true;
		lblCoordinates.Font = new Font(StringTable.Get(-1571723192), 8.142858f, FontStyle.Bold);
		lblCoordinates.Location = new Point(3, 0);
		lblCoordinates.Name = StringTable.Get(-1571731756);
		lblCoordinates.Size = new Size(49, 13);
		lblCoordinates.TabIndex = 21;
		lblCoordinates.Text = StringTable.Get(-1571721733);
		gradeControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		gradeControl.CalcType = ucGrade.CalcTypeEnum.Slope;
		gradeControl.ChainLength = 0.0;
		tablePanelMain.SetColumn(gradeControl, 0);
		gradeControl.HD = 0.0;
		gradeControl.Location = new Point(1, 590);
		gradeControl.Margin = new Padding(1, 2, 1, 2);
		gradeControl.Name = StringTable.Get(-1571731738);
		gradeControl.NewGradeElevation = null;
		gradeControl.NewPegType = null;
		tablePanelMain.SetRow(gradeControl, 5);
		gradeControl.SetupChainLength = 0.0;
		gradeControl.SetupElevation = 0.0;
		gradeControl.SetupGradeElevation = null;
		gradeControl.Size = new Size(982, 200);
		gradeControl.Slope = null;
		gradeControl.SlopeType = ucGrade.SlopeTypeEnum.Degrees;
		gradeControl.TabIndex = 0;
		tlpComments.AutoSize = true;
		tablePanelMain.SetColumn(tlpComments, 0);
		tlpComments.ColumnCount = 2;
		tlpComments.ColumnStyles.Add(new ColumnStyle());
		tlpComments.ColumnStyles.Add(new ColumnStyle());
		tlpComments.Controls.Add(rtbSurveyorComments, 1, 2);
		tlpComments.Controls.Add(lblFieldBook, 0, 0);
		tlpComments.Controls.Add(txtFieldBook, 1, 0);
		tlpComments.Controls.Add(lblFieldBookPage, 0, 1);
		tlpComments.Controls.Add(txtFieldBookPage, 1, 1);
		tlpComments.Controls.Add(lblComments, 0, 2);
		tlpComments.Controls.Add(lblNewComments, 0, 3);
		tlpComments.Controls.Add(rtbNewComments, 1, 3);
		tlpComments.Location = new Point(1, 793);
		tlpComments.Margin = new Padding(1);
		tlpComments.Name = StringTable.Get(-1571731719);
		tablePanelMain.SetRow(tlpComments, 6);
		tlpComments.RowCount = 4;
		tlpComments.RowStyles.Add(new RowStyle());
		tlpComments.RowStyles.Add(new RowStyle());
		tlpComments.RowStyles.Add(new RowStyle());
		tlpComments.RowStyles.Add(new RowStyle());
		tlpComments.Size = new Size(561, 300);
		tlpComments.TabIndex = 5;
		rtbSurveyorComments.Location = new Point(63, 47);
		rtbSurveyorComments.Margin = new Padding(1);
		rtbSurveyorComments.Name = StringTable.Get(-1571685518);
		rtbSurveyorComments.ReadOnly = true;
		rtbSurveyorComments.Size = new Size(495, 197);
		rtbSurveyorComments.TabIndex = 0;
		rtbSurveyorComments.Text = string.Empty;
		lblFieldBook.AutoSize = true;
		lblFieldBook.Location = new Point(1, 0);
		lblFieldBook.Margin = new Padding(1, 0, 1, 0);
		lblFieldBook.Name = StringTable.Get(-1571685926);
		lblFieldBook.Size = new Size(38, 13);
		lblFieldBook.TabIndex = 0;
		lblFieldBook.Text = StringTable.Get(-1571731839);
		txtFieldBook.Location = new Point(63, 1);
		txtFieldBook.Margin = new Padding(1);
		txtFieldBook.Name = StringTable.Get(-1571686099);
		txtFieldBook.Size = new Size(226, 21);
		txtFieldBook.TabIndex = 1;
		lblFieldBookPage.AutoSize = true;
		lblFieldBookPage.Location = new Point(1, 23);
		lblFieldBookPage.Margin = new Padding(1, 0, 1, 0);
		lblFieldBookPage.Name = StringTable.Get(-1571686061);
		lblFieldBookPage.Size = new Size(35, 13);
		lblFieldBookPage.TabIndex = 2;
		lblFieldBookPage.Text = StringTable.Get(-1571686043);
		txtFieldBookPage.Location = new Point(63, 24);
		txtFieldBookPage.Margin = new Padding(1);
		txtFieldBookPage.Name = StringTable.Get(-1571684716);
		txtFieldBookPage.Size = new Size(141, 21);
		txtFieldBookPage.TabIndex = 3;
		lblComments.AutoSize = true;
		lblComments.Location = new Point(3, 46);
		lblComments.Name = StringTable.Get(-1571731819);
		lblComments.Size = new Size(45, 13);
		lblComments.TabIndex = 4;
		lblComments.Text = StringTable.Get(-1571731801);
		lblWorkplace.AutoSize = true;
		lblWorkplace.Location = new Point(1, 76);
		lblWorkplace.Margin = new Padding(1, 0, 1, 0);
		lblWorkplace.Name = StringTable.Get(-1571686283);
		lblWorkplace.Size = new Size(62, 13);
		lblWorkplace.TabIndex = 11;
		lblWorkplace.Text = StringTable.Get(-1571686394);
		cboWorkplace.Dock = DockStyle.Fill;
		cboWorkplace.Location = new Point(201, 77);
		cboWorkplace.Margin = new Padding(1);
		cboWorkplace.Name = StringTable.Get(-1571686297);
		((RepositoryItemButtonEdit)cboWorkplace.Properties).Buttons.AddRange(new EditorButton[1]
		{
			new EditorButton(ButtonPredefines.Combo)
		});
		cboWorkplace.Size = new Size(198, 20);
		cboWorkplace.TabIndex = 12;
		cboPegType.Dock = DockStyle.Fill;
		cboPegType.Location = new Point(601, 77);
		cboPegType.Margin = new Padding(1);
		cboPegType.Name = StringTable.Get(-1571686006);
		((RepositoryItemButtonEdit)cboPegType.Properties).Buttons.AddRange(new EditorButton[1]
		{
			new EditorButton(ButtonPredefines.Combo)
		});
		cboPegType.Size = new Size(198, 20);
		cboPegType.TabIndex = 14;
		lblPegType.AutoSize = true;
		lblPegType.Location = new Point(401, 76);
		lblPegType.Margin = new Padding(1, 0, 1, 0);
		lblPegType.Name = StringTable.Get(-1571685960);
		lblPegType.Size = new Size(56, 13);
		lblPegType.TabIndex = 13;
		lblPegType.Text = StringTable.Get(-1571686326);
		btnApprove.AutoSize = true;
		btnApprove.Location = new Point(441, 1);
		btnApprove.Margin = new Padding(1);
		btnApprove.Name = StringTable.Get(-1571731786);
		btnApprove.Size = new Size(57, 48);
		btnApprove.TabIndex = 18;
		btnApprove.Text = StringTable.Get(-1571733177);
		btnApprove.UseVisualStyleBackColor = true;
		btnApprove.Click += new EventHandler(btnApprove_Click);
		btnPrint.AutoSize = true;
		btnPrint.Image = ImageResources.GetBitmap76();
		btnPrint.Location = new Point(221, 1);
		btnPrint.Margin = new Padding(1);
		btnPrint.Name = StringTable.Get(-1571686215);
		btnPrint.Size = new Size(54, 48);
		btnPrint.TabIndex = 22;
		btnPrint.Text = StringTable.Get(-1571685560);
		btnPrint.TextImageRelation = TextImageRelation.ImageBeforeText;
		btnPrint.UseVisualStyleBackColor = true;
		btnPrint.Click += new EventHandler(btnPrint_Click);
		btnStartLink.AutoSize = true;
		btnStartLink.Location = new Point(601, 1);
		btnStartLink.Margin = new Padding(1);
		btnStartLink.Name = StringTable.Get(-1571699977);
		btnStartLink.Size = new Size(83, 26);
		btnStartLink.TabIndex = 23;
		btnStartLink.Text = StringTable.Get(-1571700087);
		btnStartLink.UseVisualStyleBackColor = true;
		btnStartLink.Click += new EventHandler(btnStartLink_Click);
		btnGetReadings.AutoSize = true;
		btnGetReadings.Location = new Point(801, 1);
		btnGetReadings.Margin = new Padding(1);
		btnGetReadings.Name = StringTable.Get(-1571700031);
		btnGetReadings.Size = new Size(86, 26);
		btnGetReadings.TabIndex = 24;
		btnGetReadings.Text = StringTable.Get(-1571699989);
		btnGetReadings.UseVisualStyleBackColor = true;
		btnGetReadings.Click += new EventHandler(btnGetReadings_Click);
		chkReverseBase.AutoSize = true;
		chkReverseBase.Checked = true;
		chkReverseBase.CheckState = CheckState.Indeterminate;
		chkReverseBase.Location = new Point(801, 29);
		chkReverseBase.Margin = new Padding(1);
		chkReverseBase.Name = StringTable.Get(-1571733159);
		chkReverseBase.Size = new Size(93, 17);
		chkReverseBase.TabIndex = 25;
		chkReverseBase.Text = StringTable.Get(-1571733150);
		chkReverseBase.UseVisualStyleBackColor = true;
		chkReverseBase.CheckStateChanged += new EventHandler(chkReverseBase_CheckStateChanged);
		btnReadings.AutoSize = true;
		btnReadings.Location = new Point(801, 51);
		btnReadings.Margin = new Padding(1);
		btnReadings.Name = StringTable.Get(-1571733135);
		btnReadings.Size = new Size(63, 24);
		btnReadings.TabIndex = 26;
		btnReadings.Text = StringTable.Get(-1571711382);
		btnReadings.UseVisualStyleBackColor = true;
		btnReadings.Click += new EventHandler(btnReadings_Click);
		pnlButtons.AutoSize = true;
		pnlButtons.Controls.Add(tlpButtons);
		pnlButtons.Dock = DockStyle.Bottom;
		pnlButtons.Location = new Point(0, 687);
		pnlButtons.Margin = new Padding(1);
		pnlButtons.Name = StringTable.Get(-1571733217);
		pnlButtons.Size = new Size(1001, 50);
		pnlButtons.TabIndex = 27;
		tlpButtons.AutoSize = true;
		tlpButtons.ColumnCount = 7;
		tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.03001f));
		tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.03f));
		tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.03f));
		tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.03f));
		tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.03f));
		tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 11.03203f));
		tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.81797f));
		tlpButtons.Controls.Add(btnUnlock, 5, 0);
		tlpButtons.Controls.Add(btnSave, 0, 0);
		tlpButtons.Controls.Add(txtApproved, 6, 0);
		tlpButtons.Controls.Add(btnApprove, 4, 0);
		tlpButtons.Controls.Add(btnPrint, 2, 0);
		tlpButtons.Controls.Add(btnClose, 3, 0);
		tlpButtons.Controls.Add(btnZoom, 1, 0);
		tlpButtons.Dock = DockStyle.Fill;
		tlpButtons.Location = new Point(0, 0);
		tlpButtons.Margin = new Padding(1);
		tlpButtons.Name = StringTable.Get(-1571733203);
		tlpButtons.RowCount = 1;
		tlpButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
		tlpButtons.Size = new Size(1001, 50);
		tlpButtons.TabIndex = 23;
		btnUnlock.AutoSize = true;
		btnUnlock.Location = new Point(551, 1);
		btnUnlock.Margin = new Padding(1);
		btnUnlock.Name = StringTable.Get(-1571714126);
		btnUnlock.Size = new Size(57, 48);
		btnUnlock.TabIndex = 23;
		btnUnlock.Text = StringTable.Get(-1571733187);
		btnUnlock.UseVisualStyleBackColor = true;
		btnUnlock.Click += new EventHandler(btnUnlock_Click);
		tlpHeader.AutoSize = true;
		tlpHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		tlpHeader.ColumnCount = 5;
		tlpHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
		tlpHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
		tlpHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
		tlpHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
		tlpHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
		tlpHeader.Controls.Add(lblTitle, 0, 0);
		tlpHeader.Controls.Add(btnReadings, 4, 2);
		tlpHeader.Controls.Add(lblNewPeg, 1, 0);
		tlpHeader.Controls.Add(chkReverseBase, 4, 1);
		tlpHeader.Controls.Add(txtNewPeg, 2, 0);
		tlpHeader.Controls.Add(btnGetReadings, 4, 0);
		tlpHeader.Controls.Add(btnStartLink, 3, 0);
		tlpHeader.Controls.Add(cboPegType, 3, 3);
		tlpHeader.Controls.Add(lblSurveyor, 0, 1);
		tlpHeader.Controls.Add(cboBacksightPeg, 3, 2);
		tlpHeader.Controls.Add(lblPegType, 2, 3);
		tlpHeader.Controls.Add(lblSetupPeg, 0, 2);
		tlpHeader.Controls.Add(cboWorkplace, 1, 3);
		tlpHeader.Controls.Add(lblBacksightPeg, 2, 2);
		tlpHeader.Controls.Add(lblWorkplace, 0, 3);
		tlpHeader.Controls.Add(dtpDate, 3, 1);
		tlpHeader.Controls.Add(txtSurveyor, 1, 1);
		tlpHeader.Controls.Add(lblDate, 2, 1);
		tlpHeader.Controls.Add(cboSetupPeg, 1, 2);
		tlpHeader.Dock = DockStyle.Top;
		tlpHeader.Location = new Point(0, 0);
		tlpHeader.Margin = new Padding(1);
		tlpHeader.Name = StringTable.Get(-1571733041);
		tlpHeader.RowCount = 4;
		tlpHeader.RowStyles.Add(new RowStyle());
		tlpHeader.RowStyles.Add(new RowStyle());
		tlpHeader.RowStyles.Add(new RowStyle());
		tlpHeader.RowStyles.Add(new RowStyle());
		tlpHeader.Size = new Size(1001, 98);
		tlpHeader.TabIndex = 27;
		gradeControlSpare.CalcType = ucGrade.CalcTypeEnum.Slope;
		gradeControlSpare.ChainLength = 0.0;
		gradeControlSpare.HD = 0.0;
		gradeControlSpare.Location = new Point(0, 0);
		gradeControlSpare.Margin = new Padding(6);
		gradeControlSpare.Name = StringTable.Get(-1571733033);
		gradeControlSpare.NewGradeElevation = null;
		gradeControlSpare.NewPegType = null;
		gradeControlSpare.SetupChainLength = 0.0;
		gradeControlSpare.SetupElevation = 0.0;
		gradeControlSpare.SetupGradeElevation = null;
		gradeControlSpare.Size = new Size(330, 153);
		gradeControlSpare.Slope = null;
		gradeControlSpare.SlopeType = ucGrade.SlopeTypeEnum.Degrees;
		gradeControlSpare.TabIndex = 0;
		tablePanelMain.AutoScroll = true;
		tablePanelMain.Columns.AddRange(new TablePanelColumn[1]
		{
			new TablePanelColumn(TablePanelEntityStyle.Relative, 5f)
		});
		tablePanelMain.Controls.Add(tlpComments);
		tablePanelMain.Controls.Add(gradeControl);
		tablePanelMain.Controls.Add(tlpCoordinates);
		tablePanelMain.Controls.Add(tlpDistances);
		tablePanelMain.Controls.Add(tlpHorizontalAngles);
		tablePanelMain.Controls.Add(tlpVerticalAngles);
		tablePanelMain.Controls.Add(tlpBackCheck);
		tablePanelMain.Dock = DockStyle.Fill;
		tablePanelMain.Location = new Point(0, 98);
		tablePanelMain.Name = StringTable.Get(-1571733018);
		tablePanelMain.Rows.AddRange(new TablePanelRow[8]
		{
			new TablePanelRow(TablePanelEntityStyle.Absolute, 50f),
			new TablePanelRow(TablePanelEntityStyle.Absolute, 50f),
			new TablePanelRow(TablePanelEntityStyle.Absolute, 50f),
			new TablePanelRow(TablePanelEntityStyle.Absolute, 50f),
			new TablePanelRow(TablePanelEntityStyle.Absolute, 50f),
			new TablePanelRow(TablePanelEntityStyle.Absolute, 50f),
			new TablePanelRow(TablePanelEntityStyle.Absolute, 50f),
			new TablePanelRow(TablePanelEntityStyle.Absolute, 26f)
		});
		tablePanelMain.Size = new Size(1001, 589);
		tablePanelMain.TabIndex = 28;
		lblNewComments.AutoSize = true;
		lblNewComments.Location = new Point(3, 245);
		lblNewComments.Name = StringTable.Get(-1571733000);
		lblNewComments.Size = new Size(56, 13);
		lblNewComments.TabIndex = 5;
		lblNewComments.Text = StringTable.Get(-1571733110);
		rtbNewComments.Location = new Point(65, 248);
		rtbNewComments.Name = StringTable.Get(-1571733091);
		rtbNewComments.Size = new Size(493, 49);
		rtbNewComments.TabIndex = 6;
		rtbNewComments.Text = string.Empty;
		AutoScaleDimensions = new SizeF(96f, 96f);
		AutoScaleMode = AutoScaleMode.Dpi;
		Controls.Add(tablePanelMain);
		Controls.Add(pnlButtons);
		Controls.Add(tlpHeader);
		Font = new Font(StringTable.Get(-1571686377), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		Margin = new Padding(1);
		Name = StringTable.Get(-1571733058);
		Size = new Size(1001, 737);
		Load += new EventHandler(ucDoubleSetupButton_Load);
		((ISupportInitialize)cboSetupPeg.Properties).EndInit();
		((ISupportInitialize)cboBacksightPeg.Properties).EndInit();
		tlpVerticalAngles.ResumeLayout(performLayout: false);
		tlpVerticalAngles.PerformLayout();
		tlpHorizontalAngles.ResumeLayout(performLayout: false);
		tlpHorizontalAngles.PerformLayout();
		tlpDistances.ResumeLayout(performLayout: false);
		tlpDistances.PerformLayout();
		tlpBackCheck.ResumeLayout(performLayout: false);
		tlpBackCheck.PerformLayout();
		tlpCoordinates.ResumeLayout(performLayout: false);
		tlpCoordinates.PerformLayout();
		tlpComments.ResumeLayout(performLayout: false);
		tlpComments.PerformLayout();
		((ISupportInitialize)cboWorkplace.Properties).EndInit();
		((ISupportInitialize)cboPegType.Properties).EndInit();
		pnlButtons.ResumeLayout(performLayout: false);
		pnlButtons.PerformLayout();
		tlpButtons.ResumeLayout(performLayout: false);
		tlpButtons.PerformLayout();
		tlpHeader.ResumeLayout(performLayout: false);
		tlpHeader.PerformLayout();
		((ISupportInitialize)tablePanelMain).EndInit();
		tablePanelMain.ResumeLayout(performLayout: false);
		tablePanelMain.PerformLayout();
		ResumeLayout(performLayout: false);
		PerformLayout();
	}

	/// <summary>
	/// True for a station whose name equals the new peg's current name. It is used to find where
	/// the instrument was set up over the new peg and sighted back.
	/// </summary>
	private bool IsNewPegStation(StationMeasurements ist)
	{
		// The compare is exact and case-sensitive, with no trimming, so a station name differing
		// only in spaces or case does not match.
		return ist.StationName == job.NewPeg.Name;
	}
}

/*
 * A WinForms control for editing a transit-method gyro calibration job, with a left and a right
 * observation list shown in two grids on separate tabs. Two azimuth boxes and the embedded
 * common-settings control supply the inputs. The edit handlers all call Recalculate, which copies
 * those inputs into the job, runs its Calculate and writes the results into the read-only boxes.
 * The Job setter rebinds everything under the mResetting guard and then recalculates once. Load
 * and Save As move the job through XML files, and the DMS checkbox switches the grid columns and
 * degree boxes between DMS and decimal display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.IO;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
	public class ucCalibrateTransitMethod : UserControl, IEditorDocument
	{
		private IEditContainer _container;
		/// <summary>
		/// Guard flag: while it is true, Recalculate returns at once. That way, handlers fired
		/// while boxes are being refilled cannot start a nested recalculation.
		/// </summary>
		private bool mResetting;

		/// <summary>
		/// Created up front so the grids have lists to bind to before any container is set.
		/// </summary>
		private CalibrateTransitGyroJob _job = new CalibrateTransitGyroJob();
        private string XMLExtension = Resources.XMLExtension1;

        public ucCalibrateTransitMethod()
		{
			InitializeComponent();
			// Binds the grids and boxes to the initial job and runs a first calculation.
			Job = _job;
			// Runs after binding. chkDMS starts checked, so this picks the DMS grid columns, and
			// EditMask then puts the degree boxes and the common control into DMS mode.
			SetEditMask();
			EditMask();
			// Subscribed last, so changes the common control reports during construction are not
			// handled.
			ucGyroCommon1.DataChanged += new EventHandler(ucGyroCommon1_DataChanged);
		}

	    public CalibrateTransitGyroJob Job
		{
			get => _job;
		    // Setting a null job clears both grids and both azimuth inputs. A non-null job binds
		    // the grids straight to its LeftItems and RightItems lists, so grid edits change the
		    // job's lists directly.
		    set
			{
				_job = value;
				mResetting = true;
				if (_job == null)
				{
					gridControl1.DataSource = null;
					gridControl2.DataSource = null;
					tbRightAzimuth_IC.SetValue(null);
					tbLeftAzimuth_IC.SetValue(null);
				}
				else
				{
					gridControl1.DataSource = _job.LeftItems;
					gridControl2.DataSource = _job.RightItems;
					tbRightAzimuth_IC.SetValue(_job.RightAzimuth);
					tbLeftAzimuth_IC.SetValue(_job.LeftAzimuth);
				}
				// Assigned while the guard is still up, so any DataChanged it raises does not
				// recalculate early.
				ucGyroCommon1.Job = _job;
				mResetting = false;
				// Runs after the guard is cleared, so the output boxes reflect the newly bound
				// job.
				Recalculate();
			}
		}

		#region Form display functions

		/// <summary>
		/// Never refuses closure.
		/// </summary>
		public bool Close()
		{
			// Opportunity to deny closure
			return true;
		}

		public bool Save()
		{
			// Opportunity to save the document
			return true;
		}

		public bool CanClose()
		{
			return true;
		}

		public void Print()
		{
			PrintJob();
		}
		/// <summary>
		/// Shows the clear-then-load confirmation whenever either list has rows. No and Cancel both
		/// abort, and only Yes goes on to hand the container a null current editor.
		/// </summary>
		private  void btnSave_Click(object sender, EventArgs e)
		{
			if (_job.LeftItems.Count > 0 || _job.RightItems.Count > 0)
			{
                if (MessageBox.Show(Resources.ucCalibrateTransitMethod_btnSave_Click_Clear_the_survey_then_load_the_new_survey_, Resources.Are_You_Sure, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				{
					return;
				}
			}
			if (_container != null)
			{
				_container.SetCurrentEditor(null);
			}
		}

		/// <summary>
		/// Stores the container and passes it to the common control, then lets InitJob prepare the
		/// job for this container. Reassigning Job afterwards rebinds the grids and boxes to
		/// whatever InitJob changed.
		/// </summary>
		public void SetContainer(IEditContainer ic)
		{
			_container = ic;
			ucGyroCommon1.EditContainer = ic;
			IEditContainerFunctions.InitJob(_job, _container);
			Job = _job;
		}

		/// <summary>
		/// Uses the same confirmation as Save when observations exist. The file is read into the
		/// existing job object rather than a new one.
		/// </summary>
		private  void btnLoad_Click(object sender, EventArgs e)
		{
			if (_job.LeftItems.Count > 0 || _job.RightItems.Count > 0)
			{
                if (MessageBox.Show(Resources.ucCalibrateTransitMethod_btnSave_Click_Clear_the_survey_then_load_the_new_survey_, Resources.Are_You_Sure, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				{
					return;
				}
			}
            // Display an Open dialog box to get the name of the file.
            OpenFileDialog open1 = new OpenFileDialog
            {
                Title = Resources.ucCalibrateTransitMethod_btnLoad_Click_Load_the_Survey_observations,
                Filter = Resources.ucCalibrateTransitMethod_btnSave_Click_XML_Files__xml_All_Files,
                DefaultExt = XMLExtension
            };

            if (open1.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, references to external DTDs or entities in the file are
					// not fetched.
					doc.XmlResolver = null;
					doc.Load(open1.FileName);
					_job.ReadXML(doc.DocumentElement);
					// Rebinds and recalculates so the grids and boxes show the loaded values.
					Job = _job;
					Recalculate();
				}
				catch (Exception ex)
				{
					// A parse or read failure is reported in a message box instead of propagating.
					MessageBox.Show(Resources.ucCalibrateTransitMethod_btnSave_Click_Unable_to_load_XML___ + ex.Message);
				}
			}
		}

		private  void btnSaveAs_Click(object sender, EventArgs e)
		{
            SaveFileDialog save1 = new SaveFileDialog
            {
                Title = Resources.ucCalibrateTransitMethod_btnSaveAs_Click_Title,
                Filter = Resources.ucCalibrateTransitMethod_btnSave_Click_XML_Files__xml_All_Files,
                DefaultExt = XMLExtension
            };

            if (save1.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
                    // The using block disposes the writer, which flushes the XML to the file.
                    using (var writer = XmlWriter.Create(save1.FileName))
                    {
                        _job.WriteXML(writer);
                    }
				}
				catch (Exception ex)
				{
					MessageBox.Show(Resources.ucCalibrateTransitMethod_btnSave_Click_Unable_to_load_XML___ + ex.Message);
				}
			}
		}

		/// <summary>
		/// Order matters. Inputs (both azimuths, then the common control's values through
		/// UpdateJob) must reach the job before Calculate. The rows are then invalidated so the
		/// grids repaint the computed columns. Finally the means, standard deviations and derived
		/// bearings are copied into the output boxes.
		/// </summary>
		private  void Recalculate()
		{
			if (mResetting) return;
			mResetting = true;
			_job.LeftAzimuth = tbLeftAzimuth_IC.GetValue();
			_job.RightAzimuth = tbRightAzimuth_IC.GetValue();
			ucGyroCommon1.UpdateJob();
			_job.Calculate();
			gridView2.InvalidateRows();
			gridView1.InvalidateRows();
			tbLeftAmplitudeMean_IC.SetValue(_job.LeftAmplitudeMean);
			tbLeftTimeDiffMean_IC.SetValue(_job.LeftTimeDifferenceMean);
		    tbLeftAmplitudeStdDev_IC.SetValue(_job.LeftAmplitudeStdDev);
		    tbLeftTimeDiffStdDev_IC.SetValue(_job.LeftTimeDifferenceStdDev);
			tbRightAmplitudeMean_IC.SetValue(_job.RightAmplitudeMean);
			tbRightTimeDiffMean_IC.SetValue(_job.RightTimeDifferenceMean);
		    tbRightAmplitudeStdDev_IC.SetValue(_job.RightAmplitudeStdDev);
		    tbRightTimeDiffStdDev_IC.SetValue(_job.RightTimeDifferenceStdDev);

		    tbZIn_IC.SetValue(_job.C);
			tbMean_IC.SetValue(_job.Mean);
		    tbGyroNorth_IC.SetValue(_job.AzimuthGyroIndicatedNorth);
            tbGyroBearing_IC.SetValue(_job.BearingGyroIndicatedNorth);
		    tbMeanGyroOffset_IC.SetValue(_job.MeanGyroAngleToReference);
		    tbMeridianConvergence_IC.SetValue(_job.MeridianConvergence);
            mResetting = false;
        }

		private  void btnPrint_Click(object sender, EventArgs e)
		{
			PrintJob();
		}
		#endregion

		#region Content printing
		private  void PrintJob()
		{
			IEditContainerFunctions.PrintJobAsRtf(Resources.Gyro_Calibration_Survey, _job, _job.Description, _container, this);
		}
		#endregion

		#region DataGrid bindings

		/// <summary>
		/// Applies column visibility to both views, then recalculates.
		/// </summary>
		private  void SetEditMask()
		{
			SetEditMask(gridView1);
			SetEditMask(gridView2);
            Recalculate();
		}

		/// <summary>
		/// Each column keeps its position in the collection as its VisibleIndex or gets -1, which
		/// hides it. Tagged columns (the number column and Value4/Value5) stay visible in both
		/// modes. With DMS on, an untagged column whose field name lacks the DMS suffix is hidden.
		/// With DMS off, untagged columns ending in the suffix are hidden instead.
		/// </summary>
		private  void SetEditMask(GridView gridView)
		{
			if (chkDMS.Checked)
			{
				for (int i = 0; i < gridView.Columns.Count; i++)
				{
					bool anglecol = gridView.Columns[i].FieldName.EndsWith(Resources.DMS);
					gridView.Columns[i].VisibleIndex = (anglecol || gridView.Columns[i].Tag != null) || gridView.Columns[i].FieldName.EndsWith(Resources.DMS) ? i : -1;
				}
			}
			else
			{
				for (int i = 0; i < gridView.Columns.Count; i++)
				{
					bool anglecol = gridView.Columns[i].FieldName.EndsWith(Resources.DMS);
					gridView.Columns[i].VisibleIndex = (!anglecol || gridView.Columns[i].Tag != null) ? i : -1;
				}
			}
		}

		/// <summary>
		/// Inserts a blank item before the focused row of the visible tab. For example, with 3 rows
		/// and row 1 focused, the new item takes index 1 and the old row 1 moves to 2. A negative
		/// handle, such as when nothing is focused, appends at the end. The row handle is used
		/// directly as the list index, and sorting, grouping and filtering are switched off on both
		/// views.
		/// </summary>
		private  void btnAdd_Click(object sender, EventArgs e)
		{
            if (tabControl1.SelectedTab == tabPage1)
            {
                int currow = gridView1.FocusedRowHandle;
                if (currow < 0) currow = _job.LeftItems.Count;
                _job.LeftItems.Insert(currow, new TransitGyroItem());
                Recalculate();
            }
            else
            {
                int currow = gridView2.FocusedRowHandle;
                if (currow < 0) currow = _job.RightItems.Count;
                _job.RightItems.Insert(currow, new TransitGyroItem());
                Recalculate();
            }
        }

		/// <summary>
		/// Removes the focused row only when the handle is a real row (0 or more). Recalculate runs
		/// either way.
		/// </summary>
		private  void btnDelete_Click(object sender, EventArgs e)
		{
            if (tabControl1.SelectedTab == tabPage1)
            {
                int currow = gridView1.FocusedRowHandle;
                if (currow >= 0)
                {
                    _job.LeftItems.RemoveAt(currow);
                }
                Recalculate();
            }
            else
            {
                int currow = gridView2.FocusedRowHandle;
                if (currow >= 0)
                {
                    _job.RightItems.RemoveAt(currow);
                }
                Recalculate();
            }
		}

        private  void tbLeftAzimuth_IC_Changed(object sender, EventArgs e)
        {
            Recalculate();
        }



        private  void tbRightAzimuth_IC_Changed(object sender, EventArgs e)
        {
            Recalculate();
        }



        /// <summary>
        /// Fired by edits in the left grid.
        /// </summary>
        private  void calibrateTransitGyroItemGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            Recalculate();
        }



        /// <summary>
        /// Fired by edits in the right grid.
        /// </summary>
        private  void calibrateTransitGyroNeutralGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            Recalculate();
        }



        /// <summary>
        /// Handles the DMS checkbox: grid columns are switched first, then the degree boxes and the
        /// common control.
        /// </summary>
        private  void TextBox_CheckedChanged(object sender, EventArgs e)
        {
            SetEditMask();
            EditMask();
        }
        // Toggle between DMS and Degrees format
        private  void EditMask()
        {
            bool dms = chkDMS.Checked;
            ucGyroCommon1.DMS = dms;
            EditMask(this, dms);
        }

        /// <summary>
        /// Walks the whole control tree depth-first from this control. Every DegreeTextBox is
        /// switched unless its Tag equals AccuracyDontChange. For example, the amplitude mean and
        /// standard-deviation boxes carry that tag and stay in decimal form in both modes.
        /// </summary>
        private  void EditMask(Control ctrl, bool dms)
        {
            if ((ctrl is DegreeTextBox) && !object.Equals(ctrl.Tag, Resources.AccuracyDontChange))
            {
                ((DegreeTextBox)ctrl).SetUseDms(dms);
            }
            foreach (Control ctl in ctrl.Controls)
            {
                EditMask(ctl, dms);
            }
        }

        private  void ucGyroCommon1_DataChanged(object sender, EventArgs e)
        {
            Recalculate();
        }

        /// <summary>
        /// The components container owns the context menu, so disposing it here releases the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components;
        private Panel panelBottom;
        private Panel panelTop;
        private Button btnSave;
        private Button btnPrint;
        private Button btnSaveAs;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuAdd;
        private ToolStripMenuItem mnuDelete;
        private Label lblLeftAzimuth;
        private DegreeTextBox tbRightAzimuth_IC;
        private Label lblRightAzimuth;
        private DegreeTextBox tbLeftAzimuth_IC;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private DegreeTextBox tbLeftAmplitudeMean_IC;
        private Label lblLeftAmplitude;
        private DegreeTextBox tbLeftTimeDiffMean_IC;
        private Label lblLeftTimeDiff;
        private Label lblZIn;
        private DegreeTextBox tbRightAmplitudeMean_IC;
        private Label lblRightAmplitude;
        private DegreeTextBox tbRightTimeDiffMean_IC;
        private Label lblRightTimeDiff;
        private GridControl gridControl2;
        private GridView gridView2;
        private GridColumn colRightNo;
        private GridColumn colRightValue1;
        private GridColumn colRightValue2;
        private GridColumn colRightValue3;
        private GridColumn colRightValue4;
        private GridColumn colRightValue5;
        private GridColumn colRightValue1Dms;
        private GridColumn colRightValue2Dms;
        private GridColumn colRightValue3Dms;
        private RepositoryItemTextEdit repositoryItemTextEdit2;
        private CheckBox chkDMS;
        private DegreeTextBox tbZIn_IC;
        private Button btnLoad;
        private ucGyroCommon ucGyroCommon1;
        private DegreeTextBox tbGyroNorth_IC;
        private Label lblGyroNorth;
        private DegreeTextBox tbMeridianConvergence_IC;
        private Label lblMeridianConvergence;
        private DegreeTextBox tbGyroBearing_IC;
        private Label lblGyroBearing;
        private DegreeTextBox tbMeanGyroOffset_IC;
        private Label lblMeanGyroOffset;
        private Label lblMean;
        private DegreeTextBox tbMean_IC;
        private DegreeTextBox tbLeftAmplitudeStdDev_IC;
        private DegreeTextBox tbLeftTimeDiffStdDev_IC;
        private DegreeTextBox tbRightAmplitudeStdDev_IC;
        private DegreeTextBox tbRightTimeDiffStdDev_IC;
        private TableLayoutPanel tableLayoutPanelBottom;
        private TableLayoutPanel tableLayoutPanelTop;
        private TableLayoutPanel tableLayoutPanelLeft;
        private GridControl gridControl1;
        private GridView gridView1;
        private GridColumn colLeftNo;
        private GridColumn colLeftValue1;
        private GridColumn colLeftValue2;
        private GridColumn colLeftValue3;
        private GridColumn colLeftValue1Dms;
        private GridColumn colLeftValue2Dms;
        private GridColumn colLeftValue3Dms;
        private GridColumn colLeftValue4;
        private GridColumn colLeftValue5;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private TableLayoutPanel tableLayoutPanelRight;

        /// <summary>
        /// The checkbox, buttons, azimuth boxes, grid views and context-menu items are wired to the
        /// handlers above here. The Add and Delete menu items share the button handlers, and the
        /// menu is attached to the tab control and the left grid.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            panelBottom = new Panel();
            tableLayoutPanelBottom = new TableLayoutPanel();
            chkDMS = new CheckBox();
            tbGyroNorth_IC = new DegreeTextBox();
            tbMean_IC = new DegreeTextBox();
            tbMeridianConvergence_IC = new DegreeTextBox();
            lblGyroNorth = new Label();
            tbGyroBearing_IC = new DegreeTextBox();
            btnSave = new Button();
            btnPrint = new Button();
            lblMeridianConvergence = new Label();
            btnSaveAs = new Button();
            btnLoad = new Button();
            lblGyroBearing = new Label();
            lblZIn = new Label();
            tbMeanGyroOffset_IC = new DegreeTextBox();
            lblMean = new Label();
            lblMeanGyroOffset = new Label();
            tbZIn_IC = new DegreeTextBox();
            panelTop = new Panel();
            tableLayoutPanelTop = new TableLayoutPanel();
            ucGyroCommon1 = new ucGyroCommon();
            tbRightAzimuth_IC = new DegreeTextBox();
            lblLeftAzimuth = new Label();
            lblRightAzimuth = new Label();
            tbLeftAzimuth_IC = new DegreeTextBox();
            contextMenuStrip1 = new ContextMenuStrip(components);
            mnuAdd = new ToolStripMenuItem();
            mnuDelete = new ToolStripMenuItem();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            tableLayoutPanelLeft = new TableLayoutPanel();
            tbLeftAmplitudeStdDev_IC = new DegreeTextBox();
            lblLeftTimeDiff = new Label();
            tbLeftAmplitudeMean_IC = new DegreeTextBox();
            tbLeftTimeDiffStdDev_IC = new DegreeTextBox();
            lblLeftAmplitude = new Label();
            tbLeftTimeDiffMean_IC = new DegreeTextBox();
            gridControl1 = new GridControl();
            gridView1 = new GridView();
            colLeftNo = new GridColumn();
            colLeftValue1 = new GridColumn();
            colLeftValue2 = new GridColumn();
            colLeftValue3 = new GridColumn();
            colLeftValue1Dms = new GridColumn();
            colLeftValue2Dms = new GridColumn();
            colLeftValue3Dms = new GridColumn();
            colLeftValue4 = new GridColumn();
            colLeftValue5 = new GridColumn();
            repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            tabPage2 = new TabPage();
            tbRightAmplitudeStdDev_IC = new DegreeTextBox();
            tbRightTimeDiffStdDev_IC = new DegreeTextBox();
            tbRightAmplitudeMean_IC = new DegreeTextBox();
            lblRightAmplitude = new Label();
            tbRightTimeDiffMean_IC = new DegreeTextBox();
            lblRightTimeDiff = new Label();
            gridControl2 = new GridControl();
            gridView2 = new GridView();
            colRightNo = new GridColumn();
            colRightValue1 = new GridColumn();
            colRightValue2 = new GridColumn();
            colRightValue3 = new GridColumn();
            colRightValue1Dms = new GridColumn();
            colRightValue2Dms = new GridColumn();
            colRightValue3Dms = new GridColumn();
            colRightValue4 = new GridColumn();
            colRightValue5 = new GridColumn();
            repositoryItemTextEdit2 = new RepositoryItemTextEdit();
            tableLayoutPanelRight = new TableLayoutPanel();
            panelBottom.SuspendLayout();
            tableLayoutPanelBottom.SuspendLayout();
            panelTop.SuspendLayout();
            tableLayoutPanelTop.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tableLayoutPanelLeft.SuspendLayout();
            ((ISupportInitialize)gridControl1).BeginInit();
            ((ISupportInitialize)gridView1).BeginInit();
            ((ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            tabPage2.SuspendLayout();
            ((ISupportInitialize)gridControl2).BeginInit();
            ((ISupportInitialize)gridView2).BeginInit();
            ((ISupportInitialize)repositoryItemTextEdit2).BeginInit();
            tableLayoutPanelRight.SuspendLayout();
            SuspendLayout();
            // 
            // panelBottom
            // 
            panelBottom.AutoSize = true;
            panelBottom.Controls.Add(tableLayoutPanelBottom);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Location = new Point(0, 447);
            panelBottom.Name = nameof(panelBottom);
            panelBottom.Size = new Size(1099, 107);
            panelBottom.TabIndex = 1;
            // 
            // tableLayoutPanelBottom
            // 
            tableLayoutPanelBottom.AutoSize = true;
            tableLayoutPanelBottom.ColumnCount = 5;
            tableLayoutPanelBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tableLayoutPanelBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tableLayoutPanelBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tableLayoutPanelBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tableLayoutPanelBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tableLayoutPanelBottom.Controls.Add(chkDMS, 4, 3);
            tableLayoutPanelBottom.Controls.Add(tbGyroNorth_IC, 3, 2);
            tableLayoutPanelBottom.Controls.Add(tbMean_IC, 1, 1);
            tableLayoutPanelBottom.Controls.Add(tbMeridianConvergence_IC, 3, 1);
            tableLayoutPanelBottom.Controls.Add(lblGyroNorth, 2, 2);
            tableLayoutPanelBottom.Controls.Add(tbGyroBearing_IC, 3, 0);
            tableLayoutPanelBottom.Controls.Add(btnSave, 0, 3);
            tableLayoutPanelBottom.Controls.Add(btnPrint, 1, 3);
            tableLayoutPanelBottom.Controls.Add(lblMeridianConvergence, 2, 1);
            tableLayoutPanelBottom.Controls.Add(btnSaveAs, 2, 3);
            tableLayoutPanelBottom.Controls.Add(btnLoad, 3, 3);
            tableLayoutPanelBottom.Controls.Add(lblGyroBearing, 2, 0);
            tableLayoutPanelBottom.Controls.Add(lblZIn, 0, 0);
            tableLayoutPanelBottom.Controls.Add(tbMeanGyroOffset_IC, 1, 2);
            tableLayoutPanelBottom.Controls.Add(lblMean, 0, 1);
            tableLayoutPanelBottom.Controls.Add(lblMeanGyroOffset, 0, 2);
            tableLayoutPanelBottom.Controls.Add(tbZIn_IC, 1, 0);
            tableLayoutPanelBottom.Dock = DockStyle.Fill;
            tableLayoutPanelBottom.Location = new Point(0, 0);
            tableLayoutPanelBottom.Name = nameof(tableLayoutPanelBottom);
            tableLayoutPanelBottom.RowCount = 4;
            tableLayoutPanelBottom.RowStyles.Add(new RowStyle());
            tableLayoutPanelBottom.RowStyles.Add(new RowStyle());
            tableLayoutPanelBottom.RowStyles.Add(new RowStyle());
            tableLayoutPanelBottom.RowStyles.Add(new RowStyle());
            tableLayoutPanelBottom.Size = new Size(1099, 107);
            tableLayoutPanelBottom.TabIndex = 43;
            // 
            // chkDMS
            // 
            chkDMS.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chkDMS.AutoSize = true;
            chkDMS.Checked = true;
            chkDMS.CheckState = CheckState.Checked;
            chkDMS.Location = new Point(1046, 87);
            chkDMS.Name = nameof(chkDMS);
            chkDMS.Size = new Size(50, 17);
            chkDMS.TabIndex = 11;
            chkDMS.Text = Resources.DMS;
            chkDMS.UseVisualStyleBackColor = true;
            chkDMS.CheckedChanged += new EventHandler(TextBox_CheckedChanged);
            // 
            // tbGyroNorth_IC
            // 
            tbGyroNorth_IC.SetAllowNegative(true);
            tbGyroNorth_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbGyroNorth_IC.Location = new Point(660, 55);
            tbGyroNorth_IC.Name = nameof(tbGyroNorth_IC);
            tbGyroNorth_IC.ReadOnly = true;
            tbGyroNorth_IC.Size = new Size(114, 20);
            tbGyroNorth_IC.TabIndex = 41;
            tbGyroNorth_IC.SetUseDms(true);
            tbGyroNorth_IC.SetValue(null);
            // 
            // tbMean_IC
            // 
            tbMean_IC.SetAllowNegative(true);
            tbMean_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbMean_IC.Location = new Point(222, 29);
            tbMean_IC.Name = nameof(tbMean_IC);
            tbMean_IC.ReadOnly = true;
            tbMean_IC.Size = new Size(114, 20);
            tbMean_IC.TabIndex = 42;
            tbMean_IC.SetUseDms(true);
            tbMean_IC.SetValue(null);
            // 
            // tbMeridianConvergence_IC
            // 
            tbMeridianConvergence_IC.SetAllowNegative(true);
            tbMeridianConvergence_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbMeridianConvergence_IC.Location = new Point(660, 29);
            tbMeridianConvergence_IC.Name = nameof(tbMeridianConvergence_IC);
            tbMeridianConvergence_IC.ReadOnly = true;
            tbMeridianConvergence_IC.Size = new Size(114, 20);
            tbMeridianConvergence_IC.TabIndex = 39;
            tbMeridianConvergence_IC.SetUseDms(true);
            tbMeridianConvergence_IC.SetValue(null);
            // 
            // lblGyroNorth
            // 
            lblGyroNorth.AutoSize = true;
            lblGyroNorth.Font = new Font(Resources.ucCalibrateTransitMethod_LabelFontName, 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            lblGyroNorth.Location = new Point(441, 52);
            lblGyroNorth.Name = nameof(lblGyroNorth);
            lblGyroNorth.Size = new Size(160, 13);
            lblGyroNorth.TabIndex = 40;
            lblGyroNorth.Text = Resources.ucCalibrateTransitMethod_lblGyroNorth_Text;
            // 
            // tbGyroBearing_IC
            // 
            tbGyroBearing_IC.SetAllowNegative(true);
            tbGyroBearing_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbGyroBearing_IC.Location = new Point(660, 3);
            tbGyroBearing_IC.Name = nameof(tbGyroBearing_IC);
            tbGyroBearing_IC.ReadOnly = true;
            tbGyroBearing_IC.Size = new Size(114, 20);
            tbGyroBearing_IC.TabIndex = 37;
            tbGyroBearing_IC.SetUseDms(true);
            tbGyroBearing_IC.SetValue(null);
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnSave.AutoSize = true;
            btnSave.Image = ImageResources.GetBitmap34();
            btnSave.Location = new Point(3, 81);
            btnSave.Name = nameof(btnSave);
            btnSave.Size = new Size(65, 23);
            btnSave.TabIndex = 10;
            btnSave.Text = Resources.ucCalibrateTransitMethod_btnSave_Text;
            btnSave.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // btnPrint
            // 
            btnPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnPrint.AutoSize = true;
            btnPrint.Image = ImageResources.GetBitmap76();
            btnPrint.Location = new Point(222, 81);
            btnPrint.Name = nameof(btnPrint);
            btnPrint.Size = new Size(65, 23);
            btnPrint.TabIndex = 12;
            btnPrint.Text = Resources.ucCalibrateTransitMethod_btnPrint_Text;
            btnPrint.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnPrint.UseVisualStyleBackColor = true;
            btnPrint.Click += new EventHandler(btnPrint_Click);
            // 
            // lblMeridianConvergence
            // 
            lblMeridianConvergence.AutoSize = true;
            lblMeridianConvergence.Location = new Point(441, 26);
            lblMeridianConvergence.Name = nameof(lblMeridianConvergence);
            lblMeridianConvergence.Size = new Size(117, 13);
            lblMeridianConvergence.TabIndex = 38;
            lblMeridianConvergence.Text = Resources.ucCalibrateTransitMethod_lblMeridianConvergence_Text;
            // 
            // btnSaveAs
            // 
            btnSaveAs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnSaveAs.AutoSize = true;
            btnSaveAs.Image = ImageResources.GetBitmap78();
            btnSaveAs.Location = new Point(441, 81);
            btnSaveAs.Name = nameof(btnSaveAs);
            btnSaveAs.Size = new Size(65, 23);
            btnSaveAs.TabIndex = 11;
            btnSaveAs.Text = Resources.ucCalibrateTransitMethod_btnSaveAs_Text;
            btnSaveAs.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnSaveAs.UseVisualStyleBackColor = true;
            btnSaveAs.Click += new EventHandler(btnSaveAs_Click);
            // 
            // btnLoad
            // 
            btnLoad.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnLoad.AutoSize = true;
            btnLoad.Image = ImageResources.GetBitmap67();
            btnLoad.Location = new Point(660, 81);
            btnLoad.Name = nameof(btnLoad);
            btnLoad.Size = new Size(65, 23);
            btnLoad.TabIndex = 20;
            btnLoad.Text = Resources.ucCalibrateTransitMethod_btnLoad_Text;
            btnLoad.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnLoad.UseVisualStyleBackColor = true;
            btnLoad.Click += new EventHandler(btnLoad_Click);
            // 
            // lblGyroBearing
            // 
            lblGyroBearing.AutoSize = true;
            lblGyroBearing.Location = new Point(441, 0);
            lblGyroBearing.Name = nameof(lblGyroBearing);
            lblGyroBearing.Size = new Size(159, 13);
            lblGyroBearing.TabIndex = 36;
            lblGyroBearing.Text = Resources.ucCalibrateTransitMethod_lblGyroBearing_Text;
            // 
            // lblZIn
            // 
            lblZIn.AutoSize = true;
            lblZIn.Font = new Font(Resources.ucCalibrateTransitMethod_LabelFontName, 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            lblZIn.Location = new Point(3, 0);
            lblZIn.Name = nameof(lblZIn);
            lblZIn.Size = new Size(60, 13);
            lblZIn.TabIndex = 13;
            lblZIn.Text = Resources.ucCalibrateTransitMethod_lblZIn_Text;
            // 
            // tbMeanGyroOffset_IC
            // 
            tbMeanGyroOffset_IC.SetAllowNegative(true);
            tbMeanGyroOffset_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbMeanGyroOffset_IC.Location = new Point(222, 55);
            tbMeanGyroOffset_IC.Name = nameof(tbMeanGyroOffset_IC);
            tbMeanGyroOffset_IC.ReadOnly = true;
            tbMeanGyroOffset_IC.Size = new Size(114, 20);
            tbMeanGyroOffset_IC.TabIndex = 33;
            tbMeanGyroOffset_IC.SetUseDms(true);
            tbMeanGyroOffset_IC.SetValue(null);
            // 
            // lblMean
            // 
            lblMean.AutoSize = true;
            lblMean.Location = new Point(3, 26);
            lblMean.Name = nameof(lblMean);
            lblMean.Size = new Size(158, 13);
            lblMean.TabIndex = 28;
            lblMean.Text = Resources.ucCalibrateTransitMethod_lblMean_Text;
            // 
            // lblMeanGyroOffset
            // 
            lblMeanGyroOffset.AutoSize = true;
            lblMeanGyroOffset.Location = new Point(3, 52);
            lblMeanGyroOffset.Name = nameof(lblMeanGyroOffset);
            lblMeanGyroOffset.Size = new Size(157, 13);
            lblMeanGyroOffset.TabIndex = 32;
            lblMeanGyroOffset.Text = Resources.ucCalibrateTransitMethod_lblMeanGyroOffset_Text;
            // 
            // tbZIn_IC
            // 
            tbZIn_IC.SetAllowNegative(true);
            tbZIn_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbZIn_IC.Location = new Point(222, 3);
            tbZIn_IC.Name = nameof(tbZIn_IC);
            tbZIn_IC.ReadOnly = true;
            tbZIn_IC.Size = new Size(100, 20);
            tbZIn_IC.TabIndex = 16;
            tbZIn_IC.SetUseDms(true);
            tbZIn_IC.SetValue(null);
            // 
            // panelTop
            // 
            panelTop.AutoSize = true;
            panelTop.Controls.Add(tableLayoutPanelTop);
            panelTop.Dock = DockStyle.Top;
            panelTop.Location = new Point(0, 0);
            panelTop.Name = nameof(panelTop);
            panelTop.Size = new Size(1099, 234);
            panelTop.TabIndex = 0;
            // 
            // tableLayoutPanelTop
            // 
            tableLayoutPanelTop.AutoSize = true;
            tableLayoutPanelTop.ColumnCount = 4;
            tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanelTop.Controls.Add(ucGyroCommon1, 0, 0);
            tableLayoutPanelTop.Controls.Add(tbRightAzimuth_IC, 3, 1);
            tableLayoutPanelTop.Controls.Add(lblLeftAzimuth, 0, 1);
            tableLayoutPanelTop.Controls.Add(lblRightAzimuth, 2, 1);
            tableLayoutPanelTop.Controls.Add(tbLeftAzimuth_IC, 1, 1);
            tableLayoutPanelTop.Dock = DockStyle.Fill;
            tableLayoutPanelTop.Location = new Point(0, 0);
            tableLayoutPanelTop.Name = nameof(tableLayoutPanelTop);
            tableLayoutPanelTop.RowCount = 3;
            tableLayoutPanelTop.RowStyles.Add(new RowStyle());
            tableLayoutPanelTop.RowStyles.Add(new RowStyle());
            tableLayoutPanelTop.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanelTop.Size = new Size(1099, 234);
            tableLayoutPanelTop.TabIndex = 5;
            // 
            // ucGyroCommon1
            // 
            ucGyroCommon1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucGyroCommon1.AutoSize = true;
            tableLayoutPanelTop.SetColumnSpan(ucGyroCommon1, 4);
            ucGyroCommon1.DMS = true;
            ucGyroCommon1.EditContainer = null;
            ucGyroCommon1.Job = null;
            ucGyroCommon1.Location = new Point(3, 3);
            ucGyroCommon1.Name = nameof(ucGyroCommon1);
            ucGyroCommon1.Size = new Size(1093, 182);
            ucGyroCommon1.TabIndex = 0;
            // 
            // tbRightAzimuth_IC
            // 
            tbRightAzimuth_IC.SetAllowNegative(true);
            tbRightAzimuth_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbRightAzimuth_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbRightAzimuth_IC.Location = new Point(825, 191);
            tbRightAzimuth_IC.Name = nameof(tbRightAzimuth_IC);
            tbRightAzimuth_IC.Size = new Size(100, 20);
            tbRightAzimuth_IC.TabIndex = 4;
            tbRightAzimuth_IC.SetUseDms(true);
            tbRightAzimuth_IC.SetValue(null);
            tbRightAzimuth_IC.AddValueChanged(new EventHandler(tbRightAzimuth_IC_Changed));
            // 
            // lblLeftAzimuth
            // 
            lblLeftAzimuth.AutoSize = true;
            lblLeftAzimuth.Dock = DockStyle.Fill;
            lblLeftAzimuth.Location = new Point(3, 188);
            lblLeftAzimuth.Name = nameof(lblLeftAzimuth);
            lblLeftAzimuth.Size = new Size(268, 26);
            lblLeftAzimuth.TabIndex = 1;
            lblLeftAzimuth.Text = Resources.ucCalibrateTransitMethod_lblLeftAzimuth_Text;
            lblLeftAzimuth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblRightAzimuth
            // 
            lblRightAzimuth.AutoSize = true;
            lblRightAzimuth.Dock = DockStyle.Fill;
            lblRightAzimuth.Location = new Point(551, 188);
            lblRightAzimuth.Name = nameof(lblRightAzimuth);
            lblRightAzimuth.Size = new Size(268, 26);
            lblRightAzimuth.TabIndex = 3;
            lblRightAzimuth.Text = Resources.ucCalibrateTransitMethod_lblRightAzimuth_Text;
            lblRightAzimuth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbLeftAzimuth_IC
            // 
            tbLeftAzimuth_IC.SetAllowNegative(true);
            tbLeftAzimuth_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbLeftAzimuth_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbLeftAzimuth_IC.Location = new Point(277, 191);
            tbLeftAzimuth_IC.Name = nameof(tbLeftAzimuth_IC);
            tbLeftAzimuth_IC.Size = new Size(100, 20);
            tbLeftAzimuth_IC.TabIndex = 2;
            tbLeftAzimuth_IC.SetUseDms(true);
            tbLeftAzimuth_IC.SetValue(null);
            tbLeftAzimuth_IC.AddValueChanged(new EventHandler(tbLeftAzimuth_IC_Changed));
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { mnuAdd, mnuDelete });
            contextMenuStrip1.Name = nameof(contextMenuStrip1);
            contextMenuStrip1.Size = new Size(108, 48);
            // 
            // mnuAdd
            // 
            mnuAdd.Image = ImageResources.GetBitmap27();
            mnuAdd.Name = nameof(mnuAdd);
            mnuAdd.Size = new Size(107, 22);
            mnuAdd.Text = Resources.ucCalibrateTransitMethod_mnuAdd_Text;
            mnuAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // mnuDelete
            // 
            mnuDelete.Image = ImageResources.GetBitmap80();
            mnuDelete.Name = nameof(mnuDelete);
            mnuDelete.Size = new Size(107, 22);
            mnuDelete.Text = Resources.ucCalibrateTransitMethod_mnuDelete_Text;
            mnuDelete.Click += new EventHandler(btnDelete_Click);
            // 
            // tabControl1
            // 
            tabControl1.ContextMenuStrip = contextMenuStrip1;
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(0, 234);
            tabControl1.Name = nameof(tabControl1);
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(1099, 213);
            tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(tableLayoutPanelLeft);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = nameof(tabPage1);
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(1091, 187);
            tabPage1.TabIndex = 0;
            tabPage1.Text = Resources.ucCalibrateTransitMethod_tabPage1_Text;
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelLeft
            // 
            tableLayoutPanelLeft.ColumnCount = 6;
            tableLayoutPanelLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelLeft.Controls.Add(tbLeftAmplitudeStdDev_IC, 5, 1);
            tableLayoutPanelLeft.Controls.Add(lblLeftTimeDiff, 0, 1);
            tableLayoutPanelLeft.Controls.Add(tbLeftAmplitudeMean_IC, 4, 1);
            tableLayoutPanelLeft.Controls.Add(tbLeftTimeDiffStdDev_IC, 2, 1);
            tableLayoutPanelLeft.Controls.Add(lblLeftAmplitude, 3, 1);
            tableLayoutPanelLeft.Controls.Add(tbLeftTimeDiffMean_IC, 1, 1);
            tableLayoutPanelLeft.Controls.Add(gridControl1, 0, 2);
            tableLayoutPanelLeft.Dock = DockStyle.Fill;
            tableLayoutPanelLeft.Location = new Point(3, 3);
            tableLayoutPanelLeft.Name = nameof(tableLayoutPanelLeft);
            tableLayoutPanelLeft.RowCount = 3;
            tableLayoutPanelLeft.RowStyles.Add(new RowStyle());
            tableLayoutPanelLeft.RowStyles.Add(new RowStyle());
            tableLayoutPanelLeft.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanelLeft.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanelLeft.Size = new Size(1085, 181);
            tableLayoutPanelLeft.TabIndex = 7;
            // 
            // tbLeftAmplitudeStdDev_IC
            // 
            tbLeftAmplitudeStdDev_IC.SetAllowNegative(true);
            tbLeftAmplitudeStdDev_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbLeftAmplitudeStdDev_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbLeftAmplitudeStdDev_IC.Location = new Point(903, 3);
            tbLeftAmplitudeStdDev_IC.Name = nameof(tbLeftAmplitudeStdDev_IC);
            tbLeftAmplitudeStdDev_IC.ReadOnly = true;
            tbLeftAmplitudeStdDev_IC.Size = new Size(73, 20);
            tbLeftAmplitudeStdDev_IC.TabIndex = 6;
            tbLeftAmplitudeStdDev_IC.TabStop = false;
            tbLeftAmplitudeStdDev_IC.Tag = Resources.AccuracyDontChange;
            tbLeftAmplitudeStdDev_IC.SetUseDms(false);
            tbLeftAmplitudeStdDev_IC.SetValue(null);
            // 
            // lblLeftTimeDiff
            // 
            lblLeftTimeDiff.AutoSize = true;
            lblLeftTimeDiff.Dock = DockStyle.Fill;
            lblLeftTimeDiff.Location = new Point(3, 0);
            lblLeftTimeDiff.Name = nameof(lblLeftTimeDiff);
            lblLeftTimeDiff.Size = new Size(174, 26);
            lblLeftTimeDiff.TabIndex = 1;
            lblLeftTimeDiff.Text = Resources.ucCalibrateTransitMethod_lblLeftTimeDiff_Text;
            lblLeftTimeDiff.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbLeftAmplitudeMean_IC
            // 
            tbLeftAmplitudeMean_IC.SetAllowNegative(true);
            tbLeftAmplitudeMean_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbLeftAmplitudeMean_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbLeftAmplitudeMean_IC.Location = new Point(723, 3);
            tbLeftAmplitudeMean_IC.Name = nameof(tbLeftAmplitudeMean_IC);
            tbLeftAmplitudeMean_IC.ReadOnly = true;
            tbLeftAmplitudeMean_IC.Size = new Size(100, 20);
            tbLeftAmplitudeMean_IC.TabIndex = 4;
            tbLeftAmplitudeMean_IC.TabStop = false;
            tbLeftAmplitudeMean_IC.Tag = Resources.AccuracyDontChange;
            tbLeftAmplitudeMean_IC.SetUseDms(false);
            tbLeftAmplitudeMean_IC.SetValue(null);
            // 
            // tbLeftTimeDiffStdDev_IC
            // 
            tbLeftTimeDiffStdDev_IC.SetAllowNegative(true);
            tbLeftTimeDiffStdDev_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbLeftTimeDiffStdDev_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbLeftTimeDiffStdDev_IC.Location = new Point(363, 3);
            tbLeftTimeDiffStdDev_IC.Name = nameof(tbLeftTimeDiffStdDev_IC);
            tbLeftTimeDiffStdDev_IC.ReadOnly = true;
            tbLeftTimeDiffStdDev_IC.Size = new Size(73, 20);
            tbLeftTimeDiffStdDev_IC.TabIndex = 5;
            tbLeftTimeDiffStdDev_IC.TabStop = false;
            tbLeftTimeDiffStdDev_IC.SetUseDms(true);
            tbLeftTimeDiffStdDev_IC.SetValue(null);
            // 
            // lblLeftAmplitude
            // 
            lblLeftAmplitude.AutoSize = true;
            lblLeftAmplitude.Dock = DockStyle.Fill;
            lblLeftAmplitude.Location = new Point(543, 0);
            lblLeftAmplitude.Name = nameof(lblLeftAmplitude);
            lblLeftAmplitude.Size = new Size(174, 26);
            lblLeftAmplitude.TabIndex = 3;
            lblLeftAmplitude.Text = Resources.ucCalibrateTransitMethod_lblAmplitude_Text;
            lblLeftAmplitude.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbLeftTimeDiffMean_IC
            // 
            tbLeftTimeDiffMean_IC.SetAllowNegative(true);
            tbLeftTimeDiffMean_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbLeftTimeDiffMean_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbLeftTimeDiffMean_IC.Location = new Point(183, 3);
            tbLeftTimeDiffMean_IC.Name = nameof(tbLeftTimeDiffMean_IC);
            tbLeftTimeDiffMean_IC.ReadOnly = true;
            tbLeftTimeDiffMean_IC.Size = new Size(100, 20);
            tbLeftTimeDiffMean_IC.TabIndex = 2;
            tbLeftTimeDiffMean_IC.TabStop = false;
            tbLeftTimeDiffMean_IC.SetUseDms(true);
            tbLeftTimeDiffMean_IC.SetValue(null);
            // 
            // gridControl1
            // 
            tableLayoutPanelLeft.SetColumnSpan(gridControl1, 6);
            gridControl1.ContextMenuStrip = contextMenuStrip1;
            gridControl1.Dock = DockStyle.Fill;
            gridControl1.Location = new Point(3, 29);
            gridControl1.MainView = gridView1;
            gridControl1.Name = nameof(gridControl1);
            gridControl1.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit1 });
            gridControl1.Size = new Size(1079, 149);
            gridControl1.TabIndex = 0;
            gridControl1.ViewCollection.AddRange(new BaseView[] { gridView1 });
            // 
            // gridView1
            // 
            gridView1.Appearance.EvenRow.BackColor = Color.FromArgb(255, 255, 192);
            gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            gridView1.Appearance.Row.Font = new Font(Resources.ucCalibrateTransitMethod_GridFontName, 8F);
            gridView1.Appearance.Row.Options.UseFont = true;
            gridView1.Appearance.ViewCaption.BackColor = Color.FromArgb(255, 128, 128);
            gridView1.Appearance.ViewCaption.ForeColor = Color.Black;
            gridView1.Appearance.ViewCaption.Options.UseBackColor = true;
            gridView1.Appearance.ViewCaption.Options.UseForeColor = true;
            gridView1.Columns.AddRange(new GridColumn[] { colLeftNo, colLeftValue1, colLeftValue2, colLeftValue3, colLeftValue1Dms, colLeftValue2Dms, colLeftValue3Dms, colLeftValue4, colLeftValue5 });
            gridView1.GridControl = gridControl1;
            gridView1.Name = nameof(gridView1);
            gridView1.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
            gridView1.OptionsCustomization.AllowColumnMoving = false;
            gridView1.OptionsCustomization.AllowFilter = false;
            gridView1.OptionsCustomization.AllowGroup = false;
            gridView1.OptionsCustomization.AllowSort = false;
            gridView1.OptionsFilter.AllowColumnMRUFilterList = false;
            gridView1.OptionsFilter.AllowFilterEditor = false;
            gridView1.OptionsFilter.AllowMRUFilterList = false;
            gridView1.OptionsView.EnableAppearanceEvenRow = true;
            gridView1.OptionsView.EnableAppearanceOddRow = true;
            gridView1.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.CellValueChanged += new CellValueChangedEventHandler(calibrateTransitGyroItemGridView_CellValueChanged);
            // 
            // colLeftNo
            // 
            colLeftNo.Caption = Resources.ucCalibrateTransitMethod_colNo_Caption;
            colLeftNo.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colLeftNo.FieldName = Resources.ucCalibrateTransitMethod_colNo_FieldName;
            colLeftNo.Name = nameof(colLeftNo);
            colLeftNo.OptionsColumn.AllowEdit = false;
            colLeftNo.OptionsColumn.AllowFocus = false;
            colLeftNo.OptionsColumn.AllowIncrementalSearch = false;
            colLeftNo.OptionsColumn.AllowMove = false;
            colLeftNo.OptionsColumn.AllowSize = false;
            colLeftNo.OptionsColumn.FixedWidth = true;
            colLeftNo.Tag = Resources.ucCalibrateTransitMethod_ColumnTag;
            colLeftNo.Visible = true;
            colLeftNo.VisibleIndex = 0;
            colLeftNo.Width = 30;
            // 
            // colLeftValue1
            // 
            colLeftValue1.Caption = Resources.ucCalibrateTransitMethod_colValue1_Caption;
            colLeftValue1.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colLeftValue1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colLeftValue1.FieldName = Resources.ucCalibrateTransitMethod_colValue1_FieldName;
            colLeftValue1.Name = nameof(colLeftValue1);
            colLeftValue1.Visible = true;
            colLeftValue1.VisibleIndex = 1;
            // 
            // colLeftValue2
            // 
            colLeftValue2.Caption = Resources.ucCalibrateTransitMethod_colValue2_Caption;
            colLeftValue2.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colLeftValue2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colLeftValue2.FieldName = Resources.ucCalibrateTransitMethod_colValue2_FieldName;
            colLeftValue2.Name = nameof(colLeftValue2);
            colLeftValue2.OptionsColumn.AllowEdit = false;
            colLeftValue2.OptionsColumn.AllowFocus = false;
            colLeftValue2.Visible = true;
            colLeftValue2.VisibleIndex = 2;
            // 
            // colLeftValue3
            // 
            colLeftValue3.Caption = Resources.ucCalibrateTransitMethod_colValue3_Caption;
            colLeftValue3.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colLeftValue3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colLeftValue3.FieldName = Resources.ucCalibrateTransitMethod_colValue3_FieldName;
            colLeftValue3.Name = nameof(colLeftValue3);
            colLeftValue3.OptionsColumn.AllowEdit = false;
            colLeftValue3.OptionsColumn.AllowFocus = false;
            colLeftValue3.Visible = true;
            colLeftValue3.VisibleIndex = 3;
            // 
            // colLeftValue1Dms
            // 
            colLeftValue1Dms.Caption = Resources.ucCalibrateTransitMethod_colValue1_Caption;
            colLeftValue1Dms.FieldName = Resources.ucCalibrateTransitMethod_colValue1Dms_FieldName;
            colLeftValue1Dms.Name = nameof(colLeftValue1Dms);
            colLeftValue1Dms.Visible = true;
            colLeftValue1Dms.VisibleIndex = 6;
            // 
            // colLeftValue2Dms
            // 
            colLeftValue2Dms.Caption = Resources.ucCalibrateTransitMethod_colValue2_Caption;
            colLeftValue2Dms.FieldName = Resources.ucCalibrateTransitMethod_colValue2Dms_FieldName;
            colLeftValue2Dms.Name = nameof(colLeftValue2Dms);
            colLeftValue2Dms.OptionsColumn.AllowEdit = false;
            colLeftValue2Dms.OptionsColumn.AllowFocus = false;
            colLeftValue2Dms.Visible = true;
            colLeftValue2Dms.VisibleIndex = 7;
            // 
            // colLeftValue3Dms
            // 
            colLeftValue3Dms.Caption = Resources.ucCalibrateTransitMethod_colValue3_Caption;
            colLeftValue3Dms.FieldName = Resources.ucCalibrateTransitMethod_colValue3Dms_FieldName;
            colLeftValue3Dms.Name = nameof(colLeftValue3Dms);
            colLeftValue3Dms.OptionsColumn.AllowEdit = false;
            colLeftValue3Dms.OptionsColumn.AllowFocus = false;
            colLeftValue3Dms.Visible = true;
            colLeftValue3Dms.VisibleIndex = 8;
            // 
            // colLeftValue4
            // 
            colLeftValue4.Caption = Resources.ucCalibrateTransitMethod_colValue4_FieldName;
            colLeftValue4.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colLeftValue4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colLeftValue4.FieldName = Resources.ucCalibrateTransitMethod_colValue4_FieldName;
            colLeftValue4.Name = nameof(colLeftValue4);
            colLeftValue4.Tag = Resources.ucCalibrateTransitMethod_ColumnTag;
            colLeftValue4.Visible = true;
            colLeftValue4.VisibleIndex = 4;
            // 
            // colLeftValue5
            // 
            colLeftValue5.Caption = Resources.ucCalibrateTransitMethod_colValue5_Caption;
            colLeftValue5.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colLeftValue5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colLeftValue5.FieldName = Resources.ucCalibrateTransitMethod_colValue5_FieldName;
            colLeftValue5.Name = nameof(colLeftValue5);
            colLeftValue5.OptionsColumn.AllowEdit = false;
            colLeftValue5.OptionsColumn.AllowFocus = false;
            colLeftValue5.Tag = Resources.ucCalibrateTransitMethod_ColumnTag;
            colLeftValue5.Visible = true;
            colLeftValue5.VisibleIndex = 5;
            // 
            // repositoryItemTextEdit1
            // 
            repositoryItemTextEdit1.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            repositoryItemTextEdit1.AutoHeight = false;
            repositoryItemTextEdit1.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            repositoryItemTextEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            repositoryItemTextEdit1.EditFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            repositoryItemTextEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            repositoryItemTextEdit1.Name = nameof(repositoryItemTextEdit1);
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(tableLayoutPanelRight);
            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = nameof(tabPage2);
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(1091, 187);
            tabPage2.TabIndex = 1;
            tabPage2.Text = Resources.ucCalibrateTransitMethod_tabPage2_Text;
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // tbRightAmplitudeStdDev_IC
            // 
            tbRightAmplitudeStdDev_IC.SetAllowNegative(true);
            tbRightAmplitudeStdDev_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbRightAmplitudeStdDev_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbRightAmplitudeStdDev_IC.Location = new Point(903, 3);
            tbRightAmplitudeStdDev_IC.Name = nameof(tbRightAmplitudeStdDev_IC);
            tbRightAmplitudeStdDev_IC.Size = new Size(73, 20);
            tbRightAmplitudeStdDev_IC.TabIndex = 10;
            tbRightAmplitudeStdDev_IC.Tag = Resources.AccuracyDontChange;
            tbRightAmplitudeStdDev_IC.SetUseDms(false);
            tbRightAmplitudeStdDev_IC.SetValue(null);
            // 
            // tbRightTimeDiffStdDev_IC
            // 
            tbRightTimeDiffStdDev_IC.SetAllowNegative(true);
            tbRightTimeDiffStdDev_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbRightTimeDiffStdDev_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbRightTimeDiffStdDev_IC.Location = new Point(363, 3);
            tbRightTimeDiffStdDev_IC.Name = nameof(tbRightTimeDiffStdDev_IC);
            tbRightTimeDiffStdDev_IC.Size = new Size(73, 20);
            tbRightTimeDiffStdDev_IC.TabIndex = 9;
            tbRightTimeDiffStdDev_IC.SetUseDms(true);
            tbRightTimeDiffStdDev_IC.SetValue(null);
            // 
            // tbRightAmplitudeMean_IC
            // 
            tbRightAmplitudeMean_IC.SetAllowNegative(true);
            tbRightAmplitudeMean_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbRightAmplitudeMean_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbRightAmplitudeMean_IC.Location = new Point(723, 3);
            tbRightAmplitudeMean_IC.Name = nameof(tbRightAmplitudeMean_IC);
            tbRightAmplitudeMean_IC.Size = new Size(100, 20);
            tbRightAmplitudeMean_IC.TabIndex = 8;
            tbRightAmplitudeMean_IC.Tag = Resources.AccuracyDontChange;
            tbRightAmplitudeMean_IC.SetUseDms(false);
            tbRightAmplitudeMean_IC.SetValue(null);
            // 
            // lblRightAmplitude
            // 
            lblRightAmplitude.AutoSize = true;
            lblRightAmplitude.Dock = DockStyle.Fill;
            lblRightAmplitude.Location = new Point(543, 0);
            lblRightAmplitude.Name = nameof(lblRightAmplitude);
            lblRightAmplitude.Size = new Size(174, 26);
            lblRightAmplitude.TabIndex = 7;
            lblRightAmplitude.Text = Resources.ucCalibrateTransitMethod_lblAmplitude_Text;
            lblRightAmplitude.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbRightTimeDiffMean_IC
            // 
            tbRightTimeDiffMean_IC.SetAllowNegative(true);
            tbRightTimeDiffMean_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbRightTimeDiffMean_IC.SetNumberFormat(Resources.ucCalibrateTransitMethod_NumberFormat);
            tbRightTimeDiffMean_IC.Location = new Point(183, 3);
            tbRightTimeDiffMean_IC.Name = nameof(tbRightTimeDiffMean_IC);
            tbRightTimeDiffMean_IC.Size = new Size(100, 20);
            tbRightTimeDiffMean_IC.TabIndex = 6;
            tbRightTimeDiffMean_IC.SetUseDms(true);
            tbRightTimeDiffMean_IC.SetValue(null);
            // 
            // lblRightTimeDiff
            // 
            lblRightTimeDiff.AutoSize = true;
            lblRightTimeDiff.Dock = DockStyle.Fill;
            lblRightTimeDiff.Location = new Point(3, 0);
            lblRightTimeDiff.Name = nameof(lblRightTimeDiff);
            lblRightTimeDiff.Size = new Size(174, 26);
            lblRightTimeDiff.TabIndex = 5;
            lblRightTimeDiff.Text = Resources.ucCalibrateTransitMethod_lblRightTimeDiff_Text;
            lblRightTimeDiff.TextAlign = ContentAlignment.MiddleRight;
            // 
            // gridControl2
            // 
            tableLayoutPanelRight.SetColumnSpan(gridControl2, 6);
            gridControl2.Dock = DockStyle.Fill;
            gridControl2.Location = new Point(3, 29);
            gridControl2.MainView = gridView2;
            gridControl2.Name = nameof(gridControl2);
            gridControl2.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit2 });
            gridControl2.Size = new Size(1079, 149);
            gridControl2.TabIndex = 1;
            gridControl2.ViewCollection.AddRange(new BaseView[] { gridView2 });
            // 
            // gridView2
            // 
            gridView2.Appearance.EvenRow.BackColor = Color.FromArgb(255, 255, 192);
            gridView2.Appearance.EvenRow.Options.UseBackColor = true;
            gridView2.Appearance.Row.Font = new Font(Resources.ucCalibrateTransitMethod_GridFontName, 8F);
            gridView2.Appearance.Row.Options.UseFont = true;
            gridView2.Appearance.ViewCaption.BackColor = Color.FromArgb(255, 128, 128);
            gridView2.Appearance.ViewCaption.ForeColor = Color.Black;
            gridView2.Appearance.ViewCaption.Options.UseBackColor = true;
            gridView2.Appearance.ViewCaption.Options.UseForeColor = true;
            gridView2.Columns.AddRange(new GridColumn[] { colRightNo, colRightValue1, colRightValue2, colRightValue3, colRightValue1Dms, colRightValue2Dms, colRightValue3Dms, colRightValue4, colRightValue5 });
            gridView2.GridControl = gridControl2;
            gridView2.Name = nameof(gridView2);
            gridView2.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
            gridView2.OptionsCustomization.AllowColumnMoving = false;
            gridView2.OptionsCustomization.AllowFilter = false;
            gridView2.OptionsCustomization.AllowGroup = false;
            gridView2.OptionsCustomization.AllowSort = false;
            gridView2.OptionsFilter.AllowColumnMRUFilterList = false;
            gridView2.OptionsFilter.AllowFilterEditor = false;
            gridView2.OptionsFilter.AllowMRUFilterList = false;
            gridView2.OptionsView.EnableAppearanceEvenRow = true;
            gridView2.OptionsView.EnableAppearanceOddRow = true;
            gridView2.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            gridView2.OptionsView.ShowGroupPanel = false;
            gridView2.CellValueChanged += new CellValueChangedEventHandler(calibrateTransitGyroNeutralGridView_CellValueChanged);
            // 
            // colRightNo
            // 
            colRightNo.Caption = Resources.ucCalibrateTransitMethod_colNo_Caption;
            colRightNo.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colRightNo.FieldName = Resources.ucCalibrateTransitMethod_colNo_FieldName;
            colRightNo.Name = nameof(colRightNo);
            colRightNo.OptionsColumn.AllowEdit = false;
            colRightNo.OptionsColumn.AllowFocus = false;
            colRightNo.OptionsColumn.AllowIncrementalSearch = false;
            colRightNo.OptionsColumn.AllowMove = false;
            colRightNo.OptionsColumn.AllowSize = false;
            colRightNo.OptionsColumn.FixedWidth = true;
            colRightNo.Tag = Resources.ucCalibrateTransitMethod_ColumnTag;
            colRightNo.Visible = true;
            colRightNo.VisibleIndex = 0;
            colRightNo.Width = 30;
            // 
            // colRightValue1
            // 
            colRightValue1.Caption = Resources.ucCalibrateTransitMethod_colValue1_Caption;
            colRightValue1.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colRightValue1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colRightValue1.FieldName = Resources.ucCalibrateTransitMethod_colValue1_FieldName;
            colRightValue1.Name = nameof(colRightValue1);
            colRightValue1.Visible = true;
            colRightValue1.VisibleIndex = 1;
            // 
            // colRightValue2
            // 
            colRightValue2.Caption = Resources.ucCalibrateTransitMethod_colValue2_Caption;
            colRightValue2.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colRightValue2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colRightValue2.FieldName = Resources.ucCalibrateTransitMethod_colValue2_FieldName;
            colRightValue2.Name = nameof(colRightValue2);
            colRightValue2.OptionsColumn.AllowEdit = false;
            colRightValue2.OptionsColumn.AllowFocus = false;
            colRightValue2.Visible = true;
            colRightValue2.VisibleIndex = 2;
            // 
            // colRightValue3
            // 
            colRightValue3.Caption = Resources.ucCalibrateTransitMethod_colValue3_Caption;
            colRightValue3.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colRightValue3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colRightValue3.FieldName = Resources.ucCalibrateTransitMethod_colValue3_FieldName;
            colRightValue3.Name = nameof(colRightValue3);
            colRightValue3.OptionsColumn.AllowEdit = false;
            colRightValue3.OptionsColumn.AllowFocus = false;
            colRightValue3.Visible = true;
            colRightValue3.VisibleIndex = 3;
            // 
            // colRightValue1Dms
            // 
            colRightValue1Dms.Caption = Resources.ucCalibrateTransitMethod_colValue1_Caption;
            colRightValue1Dms.FieldName = Resources.ucCalibrateTransitMethod_colValue1Dms_FieldName;
            colRightValue1Dms.Name = nameof(colRightValue1Dms);
            colRightValue1Dms.Visible = true;
            colRightValue1Dms.VisibleIndex = 6;
            // 
            // colRightValue2Dms
            // 
            colRightValue2Dms.Caption = Resources.ucCalibrateTransitMethod_colValue2_Caption;
            colRightValue2Dms.FieldName = Resources.ucCalibrateTransitMethod_colValue2Dms_FieldName;
            colRightValue2Dms.Name = nameof(colRightValue2Dms);
            colRightValue2Dms.OptionsColumn.AllowEdit = false;
            colRightValue2Dms.OptionsColumn.AllowFocus = false;
            colRightValue2Dms.Visible = true;
            colRightValue2Dms.VisibleIndex = 7;
            // 
            // colRightValue3Dms
            // 
            colRightValue3Dms.Caption = Resources.ucCalibrateTransitMethod_colValue3_Caption;
            colRightValue3Dms.FieldName = Resources.ucCalibrateTransitMethod_colValue3Dms_FieldName;
            colRightValue3Dms.Name = nameof(colRightValue3Dms);
            colRightValue3Dms.OptionsColumn.AllowEdit = false;
            colRightValue3Dms.OptionsColumn.AllowFocus = false;
            colRightValue3Dms.Visible = true;
            colRightValue3Dms.VisibleIndex = 8;
            // 
            // colRightValue4
            // 
            colRightValue4.Caption = Resources.ucCalibrateTransitMethod_colValue4_FieldName;
            colRightValue4.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colRightValue4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colRightValue4.FieldName = Resources.ucCalibrateTransitMethod_colValue4_FieldName;
            colRightValue4.Name = nameof(colRightValue4);
            colRightValue4.Tag = Resources.ucCalibrateTransitMethod_ColumnTag;
            colRightValue4.Visible = true;
            colRightValue4.VisibleIndex = 4;
            // 
            // colRightValue5
            // 
            colRightValue5.Caption = Resources.ucCalibrateTransitMethod_colValue5_Caption;
            colRightValue5.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            colRightValue5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colRightValue5.FieldName = Resources.ucCalibrateTransitMethod_colValue5_FieldName;
            colRightValue5.Name = nameof(colRightValue5);
            colRightValue5.OptionsColumn.AllowEdit = false;
            colRightValue5.OptionsColumn.AllowFocus = false;
            colRightValue5.Tag = Resources.ucCalibrateTransitMethod_ColumnTag;
            colRightValue5.Visible = true;
            colRightValue5.VisibleIndex = 5;
            // 
            // repositoryItemTextEdit2
            // 
            repositoryItemTextEdit2.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            repositoryItemTextEdit2.AutoHeight = false;
            repositoryItemTextEdit2.DisplayFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            repositoryItemTextEdit2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            repositoryItemTextEdit2.EditFormat.FormatString = Resources.ucCalibrateTransitMethod_NumberFormat;
            repositoryItemTextEdit2.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            repositoryItemTextEdit2.Name = nameof(repositoryItemTextEdit2);
            // 
            // tableLayoutPanelRight
            // 
            tableLayoutPanelRight.ColumnCount = 6;
            tableLayoutPanelRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            tableLayoutPanelRight.Controls.Add(lblRightTimeDiff, 0, 0);
            tableLayoutPanelRight.Controls.Add(gridControl2, 0, 1);
            tableLayoutPanelRight.Controls.Add(tbRightAmplitudeStdDev_IC, 5, 0);
            tableLayoutPanelRight.Controls.Add(tbRightTimeDiffMean_IC, 1, 0);
            tableLayoutPanelRight.Controls.Add(tbRightAmplitudeMean_IC, 4, 0);
            tableLayoutPanelRight.Controls.Add(tbRightTimeDiffStdDev_IC, 2, 0);
            tableLayoutPanelRight.Controls.Add(lblRightAmplitude, 3, 0);
            tableLayoutPanelRight.Dock = DockStyle.Fill;
            tableLayoutPanelRight.Location = new Point(3, 3);
            tableLayoutPanelRight.Name = nameof(tableLayoutPanelRight);
            tableLayoutPanelRight.RowCount = 2;
            tableLayoutPanelRight.RowStyles.Add(new RowStyle());
            tableLayoutPanelRight.RowStyles.Add(new RowStyle());
            tableLayoutPanelRight.Size = new Size(1085, 181);
            tableLayoutPanelRight.TabIndex = 11;
            // 
            // ucCalibrateTransitMethod
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(tabControl1);
            Controls.Add(panelTop);
            Controls.Add(panelBottom);
            Name = nameof(ucCalibrateTransitMethod);
            Size = new Size(1099, 554);
            panelBottom.ResumeLayout(false);
            panelBottom.PerformLayout();
            tableLayoutPanelBottom.ResumeLayout(false);
            tableLayoutPanelBottom.PerformLayout();
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            tableLayoutPanelTop.ResumeLayout(false);
            tableLayoutPanelTop.PerformLayout();
            contextMenuStrip1.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tableLayoutPanelLeft.ResumeLayout(false);
            tableLayoutPanelLeft.PerformLayout();
            ((ISupportInitialize)gridControl1).EndInit();
            ((ISupportInitialize)gridView1).EndInit();
            ((ISupportInitialize)repositoryItemTextEdit1).EndInit();
            tabPage2.ResumeLayout(false);
            ((ISupportInitialize)gridControl2).EndInit();
            ((ISupportInitialize)gridView2).EndInit();
            ((ISupportInitialize)repositoryItemTextEdit2).EndInit();
            tableLayoutPanelRight.ResumeLayout(false);
            tableLayoutPanelRight.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
    #endregion
}

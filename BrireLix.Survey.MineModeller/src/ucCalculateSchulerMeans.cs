/*
 * Edits a CalculateSchulerMeansGyroJob through three surfaces: a grid bound to the job's item
 * list, the ucGyroCommon header and the indicated north box. Each input path (cell edit, header
 * change, row add, delete or clear, file load, Details toggle) ends in the parameterless
 * gridView_CellValueChanged(). That method pushes the indicated north into the job, runs Calculate
 * and copies results into read-only boxes. One job instance is kept and refilled by ReadXML on
 * Open. SetContainer supplies the edit container that the Empty button and printing rely on.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Instruments;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Editor screen for one CalculateSchulerMeansGyroJob. Every edit to the grid, the indicated
    /// north value or the shared gyro header goes through gridView_CellValueChanged(), so the
    /// read-only result boxes always reflect the latest Calculate().
    /// </summary>
    public class ucCalculateSchulerMeans : System.Windows.Forms.UserControl, IEditorDocument
    {
        /// <summary>
        /// Stays null until SetContainer runs, and while it is null the Empty button cannot remove
        /// this screen.
        /// </summary>
        IEditContainer ec;
        /// <summary>
        /// Created up front so the constructor can bind and calculate before any container or file
        /// supplies data. Open and SetContainer keep working on this same instance.
        /// </summary>
        private CalculateSchulerMeansGyroJob job = new CalculateSchulerMeansGyroJob();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private System.Windows.Forms.Button cancelButton;
        private DevExpress.XtraGrid.Columns.GridColumn colPos;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit;
        private System.Windows.Forms.Button openButton;
        private DevExpress.XtraGrid.Columns.GridColumn colGyroAz;
        private DevExpress.XtraGrid.Columns.GridColumn colGyroTilt;
        private DevExpress.XtraGrid.Columns.GridColumn TiltCorrection;
        private DevExpress.XtraGrid.Columns.GridColumn MagnetCorrection;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Used both in the dialog filter pattern and as the extension the dialogs add when the
        /// user types none.
        /// </summary>
        private string defaultExt = ".cmj";
        private System.Windows.Forms.ContextMenuStrip jobContextMenu;
        private System.Windows.Forms.ToolStripMenuItem contextMenuAdd;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDelete;
        private System.Windows.Forms.CheckBox detailsCheckBox;
        private System.Windows.Forms.Button ClearButton;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraGrid.Columns.GridColumn colRepeatNumber;
        private DevExpress.XtraGrid.Columns.GridColumn colAzimuth;
        private DevExpress.XtraGrid.Columns.GridColumn CorrectedAzimuth;
        private DevExpress.XtraGrid.Columns.GridColumn CorrectedTilt;
        private ucGyroCommon ucGyroCommon;
        /// <summary>
        /// The only DegreeTextBox here that is not ReadOnly and the only one with a ValueChanged
        /// handler. The others are display-only.
        /// </summary>
        private DegreeTextBox indicatedNorthNumEdit;
        private System.Windows.Forms.Label label2;
        private DegreeTextBox convergenceNumEdit;
        private System.Windows.Forms.Label label3;
        private DegreeTextBox latitudeNumEdit;
        private System.Windows.Forms.Label label4;
        private DegreeTextBox referenceOffsetNumEdit;
        private System.Windows.Forms.Label label5;
        private DegreeTextBox stdDevNumEdit;
        private System.Windows.Forms.Label label6;
        private DegreeTextBox meanNumEdit;
        private System.Windows.Forms.Button csvSaveButton;
        private DegreeTextBox projectedRotationNumEdit;
        private System.Windows.Forms.Label label7;

        public ucCalculateSchulerMeans()
        {
            // The grid columns must exist before UpdateDetailColumns walks them. That call also
            // runs a first Calculate on the job created at field initialisation.
            InitializeComponent();
            UpdateDetailColumns();
            // Goes through the setter so the grid and ucGyroCommon are bound to the same job
            // instance.
            Job = job;
            // Subscribed last, so changes made while the header control is being set up here do
            // not trigger a recalculation.
            ucGyroCommon.DataChanged += new EventHandler(ucGyroCommon_DataChanged);
        }

        /// <summary>
        /// Gets and sets Job
        /// </summary>
        public CalculateSchulerMeansGyroJob Job
        {
            get
            {
                return job;
            }
            set
            {
                // The field is replaced before rebinding, so later handlers such as Open and Clear
                // act on whichever instance was assigned here.
                job = value;
                // A null job unbinds the grid, and ucGyroCommon also receives the null.
                if (job != null)
                {
                    // The grid shows and edits the job's own item list, so cell edits change
                    // job.Items directly.
                    gridControl.DataSource = job.Items;
                }
                else
                {
                    gridControl.DataSource = null;
                }
                ucGyroCommon.Job = job;
            }
        }

        /// <summary>
        /// These always report success, so the container is never stopped from closing or switching
        /// away from this editor.
        /// </summary>
        public bool Close()
        {
            return true;
        }
        public bool Save()
        {
            return true;
        }
        public bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Shares Print_Method with the CSV button.
        /// </summary>
        public void Print()
        {
            Print_Method();
        }

        /// <summary>
        /// components owns jobContextMenu, which was constructed with it. The child controls in
        /// Controls are disposed by the base Control.Dispose.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panel1 = new Panel();
            projectedRotationNumEdit = new DegreeTextBox();
            label7 = new Label();
            openButton = new Button();
            meanNumEdit = new DegreeTextBox();
            indicatedNorthNumEdit = new DegreeTextBox();
            label2 = new Label();
            convergenceNumEdit = new DegreeTextBox();
            label3 = new Label();
            latitudeNumEdit = new DegreeTextBox();
            label4 = new Label();
            referenceOffsetNumEdit = new DegreeTextBox();
            label5 = new Label();
            stdDevNumEdit = new DegreeTextBox();
            label6 = new Label();
            ClearButton = new Button();
            detailsCheckBox = new CheckBox();
            label1 = new Label();
            okButton = new Button();
            csvSaveButton = new Button();
            cancelButton = new Button();
            panel2 = new Panel();
            panel3 = new Panel();
            ucGyroCommon = new ucGyroCommon();
            dateTimePicker = new DateTimePicker();
            gridControl = new DevExpress.XtraGrid.GridControl();
            jobContextMenu = new ContextMenuStrip(components);
            contextMenuAdd = new ToolStripMenuItem();
            contextMenuDelete = new ToolStripMenuItem();
            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            colPos = new DevExpress.XtraGrid.Columns.GridColumn();
            colRepeatNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            colAzimuth = new DevExpress.XtraGrid.Columns.GridColumn();
            CorrectedAzimuth = new DevExpress.XtraGrid.Columns.GridColumn();
            CorrectedTilt = new DevExpress.XtraGrid.Columns.GridColumn();
            colGyroAz = new DevExpress.XtraGrid.Columns.GridColumn();
            colGyroTilt = new DevExpress.XtraGrid.Columns.GridColumn();
            TiltCorrection = new DevExpress.XtraGrid.Columns.GridColumn();
            MagnetCorrection = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gridControl)).BeginInit();
            jobContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(projectedRotationNumEdit);
            panel1.Controls.Add(label7);
            panel1.Controls.Add(openButton);
            panel1.Controls.Add(meanNumEdit);
            panel1.Controls.Add(indicatedNorthNumEdit);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(convergenceNumEdit);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(latitudeNumEdit);
            panel1.Controls.Add(label4);
            panel1.Controls.Add(referenceOffsetNumEdit);
            panel1.Controls.Add(label5);
            panel1.Controls.Add(stdDevNumEdit);
            panel1.Controls.Add(label6);
            panel1.Controls.Add(ClearButton);
            panel1.Controls.Add(detailsCheckBox);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(okButton);
            panel1.Controls.Add(csvSaveButton);
            panel1.Controls.Add(cancelButton);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 268);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(594, 147);
            panel1.TabIndex = 1;
            // 
            // projectedRotationNumEdit
            // 
            projectedRotationNumEdit.SetAllowNegative(true);
            projectedRotationNumEdit.SetNumberFormat("n2");
            projectedRotationNumEdit.Location = new System.Drawing.Point(467, 90);
            projectedRotationNumEdit.Name = "projectedRotationNumEdit";
            projectedRotationNumEdit.ReadOnly = true;
            projectedRotationNumEdit.Size = new System.Drawing.Size(114, 20);
            projectedRotationNumEdit.TabIndex = 45;
            projectedRotationNumEdit.TabStop = false;
            projectedRotationNumEdit.SetUseDms(true);
            projectedRotationNumEdit.SetValue(null);
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new System.Drawing.Point(303, 93);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(159, 13);
            label7.TabIndex = 44;
            label7.Text = "らUncorrected PR";
            // 
            // openButton
            // 
            openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            openButton.Image = ImageResources.GetBitmap67();
            openButton.Location = new System.Drawing.Point(135, 121);
            openButton.Name = "openButton";
            openButton.Size = new System.Drawing.Size(65, 24);
            openButton.TabIndex = 5;
            openButton.Text = "Open...";
            openButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            openButton.UseVisualStyleBackColor = true;
            openButton.Click += new EventHandler(openButton_Click);
            // 
            // meanNumEdit
            // 
            meanNumEdit.SetAllowNegative(true);
            meanNumEdit.SetNumberFormat("n2");
            meanNumEdit.Location = new System.Drawing.Point(178, 5);
            meanNumEdit.Name = "meanNumEdit";
            meanNumEdit.ReadOnly = true;
            meanNumEdit.Size = new System.Drawing.Size(114, 20);
            meanNumEdit.TabIndex = 43;
            meanNumEdit.TabStop = false;
            meanNumEdit.SetUseDms(true);
            meanNumEdit.SetValue(null);
            // 
            // indicatedNorthNumEdit
            // 
            indicatedNorthNumEdit.SetAllowNegative(true);
            indicatedNorthNumEdit.SetNumberFormat("n2");
            indicatedNorthNumEdit.Location = new System.Drawing.Point(467, 6);
            indicatedNorthNumEdit.Name = "indicatedNorthNumEdit";
            indicatedNorthNumEdit.Size = new System.Drawing.Size(114, 20);
            indicatedNorthNumEdit.TabIndex = 27;
            indicatedNorthNumEdit.TabStop = false;
            indicatedNorthNumEdit.SetUseDms(true);
            indicatedNorthNumEdit.SetValue(null);
            indicatedNorthNumEdit.AddValueChanged(new EventHandler(indicatedNorthNumEdit_ValueChanged));
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.Location = new System.Drawing.Point(303, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(160, 13);
            label2.TabIndex = 26;
            label2.Text = "らIndicated North Azimuth";
            // 
            // convergenceNumEdit
            // 
            convergenceNumEdit.SetAllowNegative(true);
            convergenceNumEdit.SetNumberFormat("n2");
            convergenceNumEdit.Location = new System.Drawing.Point(467, 61);
            convergenceNumEdit.Name = "convergenceNumEdit";
            convergenceNumEdit.ReadOnly = true;
            convergenceNumEdit.Size = new System.Drawing.Size(114, 20);
            convergenceNumEdit.TabIndex = 25;
            convergenceNumEdit.TabStop = false;
            convergenceNumEdit.SetUseDms(true);
            convergenceNumEdit.SetValue(null);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(303, 64);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(117, 13);
            label3.TabIndex = 24;
            label3.Text = "らMeridian Convergence";
            // 
            // latitudeNumEdit
            // 
            latitudeNumEdit.SetAllowNegative(true);
            latitudeNumEdit.SetNumberFormat("n2");
            latitudeNumEdit.Location = new System.Drawing.Point(467, 35);
            latitudeNumEdit.Name = "latitudeNumEdit";
            latitudeNumEdit.ReadOnly = true;
            latitudeNumEdit.Size = new System.Drawing.Size(114, 20);
            latitudeNumEdit.TabIndex = 23;
            latitudeNumEdit.TabStop = false;
            latitudeNumEdit.SetUseDms(true);
            latitudeNumEdit.SetValue(null);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(303, 38);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(109, 13);
            label4.TabIndex = 22;
            label4.Text = "らInstrument Latitude";
            // 
            // referenceOffsetNumEdit
            // 
            referenceOffsetNumEdit.SetAllowNegative(true);
            referenceOffsetNumEdit.SetNumberFormat("n2");
            referenceOffsetNumEdit.Location = new System.Drawing.Point(178, 60);
            referenceOffsetNumEdit.Name = "referenceOffsetNumEdit";
            referenceOffsetNumEdit.ReadOnly = true;
            referenceOffsetNumEdit.Size = new System.Drawing.Size(114, 20);
            referenceOffsetNumEdit.TabIndex = 19;
            referenceOffsetNumEdit.TabStop = false;
            referenceOffsetNumEdit.SetUseDms(true);
            referenceOffsetNumEdit.SetValue(null);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(14, 63);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(157, 13);
            label5.TabIndex = 18;
            label5.Text = "らAngle to Reference";
            // 
            // stdDevNumEdit
            // 
            stdDevNumEdit.SetAllowNegative(true);
            stdDevNumEdit.SetNumberFormat("n2");
            stdDevNumEdit.Location = new System.Drawing.Point(178, 34);
            stdDevNumEdit.Name = "stdDevNumEdit";
            stdDevNumEdit.ReadOnly = true;
            stdDevNumEdit.Size = new System.Drawing.Size(114, 20);
            stdDevNumEdit.TabIndex = 17;
            stdDevNumEdit.TabStop = false;
            stdDevNumEdit.SetUseDms(true);
            stdDevNumEdit.SetValue(null);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(14, 34);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(101, 13);
            label6.TabIndex = 16;
            label6.Text = "らStandard Deviation";
            // 
            // ClearButton
            // 
            ClearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            ClearButton.Image = ImageResources.GetBitmap15();
            ClearButton.Location = new System.Drawing.Point(266, 121);
            ClearButton.Name = "ClearButton";
            ClearButton.Size = new System.Drawing.Size(65, 24);
            ClearButton.TabIndex = 7;
            ClearButton.Text = "Clear";
            ClearButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            ClearButton.UseVisualStyleBackColor = true;
            ClearButton.Click += new EventHandler(ClearButton_Click);
            // 
            // detailsCheckBox
            // 
            detailsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            detailsCheckBox.AutoSize = true;
            detailsCheckBox.Checked = true;
            detailsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            detailsCheckBox.Location = new System.Drawing.Point(541, 116);
            detailsCheckBox.Name = "detailsCheckBox";
            detailsCheckBox.Size = new System.Drawing.Size(50, 17);
            detailsCheckBox.TabIndex = 7;
            detailsCheckBox.Text = "Details";
            detailsCheckBox.UseVisualStyleBackColor = true;
            detailsCheckBox.CheckedChanged += new EventHandler(detailsCheckBox_CheckedChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(14, 8);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(158, 13);
            label1.TabIndex = 13;
            label1.Text = "らAngle to True North";
            // 
            // okButton
            // 
            okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            okButton.Image = ImageResources.GetBitmap78();
            okButton.Location = new System.Drawing.Point(69, 121);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(65, 24);
            okButton.TabIndex = 4;
            okButton.Text = "Save...";
            okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // csvSaveButton
            // 
            csvSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            csvSaveButton.Image = ImageResources.GetBitmap76();
            csvSaveButton.Location = new System.Drawing.Point(200, 121);
            csvSaveButton.Name = "csvSaveButton";
            csvSaveButton.Size = new System.Drawing.Size(65, 24);
            csvSaveButton.TabIndex = 6;
            csvSaveButton.Text = "CSV...";
            csvSaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            csvSaveButton.UseVisualStyleBackColor = true;
            csvSaveButton.Click += new EventHandler(csvSaveButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            cancelButton.Image = ImageResources.GetBitmap34();
            cancelButton.Location = new System.Drawing.Point(3, 121);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(65, 24);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Empty";
            cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(cancelButton_Click);
            // 
            // panel2
            // 
            panel2.Controls.Add(panel3);
            panel2.Controls.Add(dateTimePicker);
            panel2.Dock = System.Windows.Forms.DockStyle.Top;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(594, 189);
            panel2.TabIndex = 0;
            // 
            // panel3
            // 
            panel3.Controls.Add(ucGyroCommon);
            panel3.Dock = System.Windows.Forms.DockStyle.Top;
            panel3.Location = new System.Drawing.Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(594, 190);
            panel3.TabIndex = 0;
            // 
            // ucGyroCommon
            // 
            ucGyroCommon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            ucGyroCommon.DMS = true;
            ucGyroCommon.EditContainer = null;
            ucGyroCommon.Job = null;
            ucGyroCommon.Location = new System.Drawing.Point(3, 3);
            ucGyroCommon.Name = "ucGyroCommon";
            ucGyroCommon.Size = new System.Drawing.Size(588, 187);
            ucGyroCommon.TabIndex = 0;
            // 
            // dateTimePicker
            // 
            dateTimePicker.CustomFormat = "dd MMM yyyy HH:mm";
            dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dateTimePicker.Location = new System.Drawing.Point(64, 33);
            dateTimePicker.Name = "dateTimePicker";
            dateTimePicker.Size = new System.Drawing.Size(196, 20);
            dateTimePicker.TabIndex = 6;
            // 
            // gridControl
            // 
            gridControl.ContextMenuStrip = jobContextMenu;
            gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            gridControl.Location = new System.Drawing.Point(0, 189);
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            repositoryItemTextEdit});
            gridControl.Size = new System.Drawing.Size(594, 79);
            gridControl.TabIndex = 1;
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridView});
            // 
            // jobContextMenu
            // 
            jobContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            contextMenuAdd,
            contextMenuDelete});
            jobContextMenu.Name = "jobContextMenu";
            jobContextMenu.Size = new System.Drawing.Size(108, 48);
            // 
            // contextMenuAdd
            // 
            contextMenuAdd.Image = ImageResources.GetBitmap27();
            contextMenuAdd.Name = "contextMenuAdd";
            contextMenuAdd.Size = new System.Drawing.Size(107, 22);
            contextMenuAdd.Text = "Add Row(s)";
            contextMenuAdd.Click += new EventHandler(ContextMenuAdd_Click);
            // 
            // contextMenuDelete
            // 
            contextMenuDelete.Image = ImageResources.GetBitmap80();
            contextMenuDelete.Name = "contextMenuDelete";
            contextMenuDelete.Size = new System.Drawing.Size(107, 22);
            contextMenuDelete.Text = "Delete Row";
            contextMenuDelete.Click += new EventHandler(ContextMenuDelete_Click);
            // 
            // gridView
            // 
            gridView.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            gridView.Appearance.EvenRow.Options.UseBackColor = true;
            gridView.Appearance.Row.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            gridView.Appearance.Row.Options.UseFont = true;
            gridView.Appearance.ViewCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            gridView.Appearance.ViewCaption.ForeColor = System.Drawing.Color.Black;
            gridView.Appearance.ViewCaption.Options.UseBackColor = true;
            gridView.Appearance.ViewCaption.Options.UseForeColor = true;
            gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            colPos,
            colRepeatNumber,
            colAzimuth,
            CorrectedAzimuth,
            CorrectedTilt,
            colGyroAz,
            colGyroTilt,
            TiltCorrection,
            MagnetCorrection});
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
            gridView.OptionsCustomization.AllowColumnMoving = false;
            gridView.OptionsCustomization.AllowFilter = false;
            gridView.OptionsCustomization.AllowGroup = false;
            gridView.OptionsCustomization.AllowSort = false;
            gridView.OptionsFilter.AllowColumnMRUFilterList = false;
            gridView.OptionsFilter.AllowFilterEditor = false;
            gridView.OptionsFilter.AllowMRUFilterList = false;
            gridView.OptionsView.EnableAppearanceEvenRow = true;
            gridView.OptionsView.EnableAppearanceOddRow = true;
            gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(gridView_CellValueChanged);
            // 
            // colPos
            // 
            colPos.Caption = "No.";
            colPos.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            colPos.FieldName = "Position";
            colPos.Name = "colPos";
            colPos.OptionsColumn.AllowEdit = false;
            colPos.OptionsColumn.AllowFocus = false;
            colPos.OptionsColumn.AllowIncrementalSearch = false;
            colPos.OptionsColumn.AllowMove = false;
            colPos.OptionsColumn.AllowSize = false;
            colPos.OptionsColumn.FixedWidth = true;
            colPos.Visible = true;
            colPos.VisibleIndex = 0;
            colPos.Width = 30;
            // 
            // colRepeatNumber
            // 
            colRepeatNumber.Caption = "colRepeat";
            colRepeatNumber.DisplayFormat.FormatString = "n2";
            colRepeatNumber.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colRepeatNumber.FieldName = "colRepeat";
            colRepeatNumber.Name = "colRepeatNumber";
            colRepeatNumber.Visible = true;
            colRepeatNumber.VisibleIndex = 1;
            // 
            // colAzimuth
            // 
            colAzimuth.Caption = "Azimuth";
            colAzimuth.DisplayFormat.FormatString = "n2";
            colAzimuth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            colAzimuth.FieldName = "Azimuth";
            colAzimuth.Name = "colAzimuth";
            colAzimuth.Visible = true;
            colAzimuth.VisibleIndex = 2;
            // 
            // CorrectedAzimuth
            // 
            CorrectedAzimuth.Caption = "Corr Azimuth";
            CorrectedAzimuth.DisplayFormat.FormatString = "n2";
            CorrectedAzimuth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            CorrectedAzimuth.FieldName = "colCorrAz";
            CorrectedAzimuth.Name = "CorrectedAzimuth";
            CorrectedAzimuth.OptionsColumn.AllowEdit = false;
            CorrectedAzimuth.OptionsColumn.AllowFocus = false;
            CorrectedAzimuth.Visible = true;
            CorrectedAzimuth.VisibleIndex = 3;
            // 
            // CorrectedTilt
            // 
            CorrectedTilt.Caption = "Corr Tilt";
            CorrectedTilt.DisplayFormat.FormatString = "n2";
            CorrectedTilt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            CorrectedTilt.FieldName = "colCorrTilt";
            CorrectedTilt.Name = "CorrectedTilt";
            CorrectedTilt.OptionsColumn.AllowEdit = false;
            CorrectedTilt.OptionsColumn.AllowFocus = false;
            CorrectedTilt.Visible = true;
            CorrectedTilt.VisibleIndex = 4;
            // 
            // colGyroAz
            // 
            colGyroAz.AppearanceCell.Options.UseTextOptions = true;
            colGyroAz.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            colGyroAz.Caption = "colRepeat";
            colGyroAz.FieldName = "GyroAzimuth";
            colGyroAz.Name = "colGyroAz";
            colGyroAz.Visible = true;
            colGyroAz.VisibleIndex = 5;
            // 
            // colGyroTilt
            // 
            colGyroTilt.AppearanceCell.Options.UseTextOptions = true;
            colGyroTilt.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            colGyroTilt.Caption = "Azimuth";
            colGyroTilt.FieldName = "GyroTilt";
            colGyroTilt.Name = "colGyroTilt";
            colGyroTilt.Visible = true;
            colGyroTilt.VisibleIndex = 6;
            // 
            // TiltCorrection
            // 
            TiltCorrection.AppearanceCell.Options.UseTextOptions = true;
            TiltCorrection.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            TiltCorrection.Caption = "Corr Azimuth";
            TiltCorrection.FieldName = "TiltCorrection";
            TiltCorrection.Name = "TiltCorrection";
            TiltCorrection.OptionsColumn.AllowFocus = false;
            TiltCorrection.Visible = true;
            TiltCorrection.VisibleIndex = 7;
            // 
            // MagnetCorrection
            // 
            MagnetCorrection.AppearanceCell.Options.UseTextOptions = true;
            MagnetCorrection.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            MagnetCorrection.Caption = "Corr Tilt";
            MagnetCorrection.FieldName = "MagnetCorrection";
            MagnetCorrection.Name = "MagnetCorrection";
            MagnetCorrection.OptionsColumn.AllowFocus = false;
            MagnetCorrection.Visible = true;
            MagnetCorrection.VisibleIndex = 8;
            // 
            // repositoryItemTextEdit
            // 
            repositoryItemTextEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            repositoryItemTextEdit.AutoHeight = false;
            repositoryItemTextEdit.DisplayFormat.FormatString = "n2";
            repositoryItemTextEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            repositoryItemTextEdit.EditFormat.FormatString = "n2";
            repositoryItemTextEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            repositoryItemTextEdit.Name = "repositoryItemTextEdit";
            // 
            // ucCalculateSchulerMeans
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(gridControl);
            this.Controls.Add(panel2);
            this.Controls.Add(panel1);
            this.Name = "ucCalculateSchulerMeans";
            this.Size = new System.Drawing.Size(594, 415);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(gridControl)).EndInit();
            jobContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Although captioned Empty, this closes the editor through the container. Removing rows is
        /// ClearButton's job.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // The prompt appears only when there are rows. No, Cancel and closing the box all keep
            // the editor open; only Yes proceeds.
            if (job.Items.Count > 0)
            {
                if (MessageBox.Show("Are you sure you want to lose and unsaved changes ?", "Uesaved Changes", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                {
                    return;
                }
            }

            if (ec != null)
            {
                // Clearing the current editor is what removes this screen. Without a container
                // nothing happens.
                ec.SetCurrentEditor(null);
            }
        }

        public void SetContainer(IEditContainer ic)
        {
            ec = ic;
            // The header control gets the same container so its own edits can work against it.
            ucGyroCommon.EditContainer = ic;
            // The job is initialised against the container before rebinding, so the grid and
            // header show the initialised values.
            IEditContainerFunctions.InitJob(job, ec);
            Job = job;
        }

        private void openButton_Click(object sender, System.EventArgs e)
        {
            // The same rule as Empty: no prompt for an empty job, and any answer but Yes aborts.
            if (job.Items.Count > 0)
            {
                if (MessageBox.Show("Are you sure you want to lose and unsaved changes ?", "Uesaved Changes", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                {
                    return;
                }
            }

            OpenFileDialog fd = new OpenFileDialog()
            {
                Title = "CalculateSchulerMeans Job",
                Filter = "CalculateSchulerMeans Files|*" + defaultExt,
                DefaultExt = defaultExt
            };

            if (fd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    XmlDocument xDoc = new XmlDocument();
                    // The whole file is parsed before the job is touched, so malformed XML reports
                    // an error without altering the current rows.
                    xDoc.Load(fd.FileName);

                    // ReadXML fills the existing instance, and the setter is reassigned so the
                    // grid and header rebind to the reloaded item list.
                    job.ReadXML(xDoc.DocumentElement);
                    Job = job;
                    // This must run before the recalculation below, because
                    // gridView_CellValueChanged() copies the box value back into the job. Without
                    // it, the loaded indicated north would be replaced by whatever the box held
                    // before.
                    indicatedNorthNumEdit.SetValue(job.AzimuthGyroIndicatedNorth);

                    // Results are recomputed because loading raises no cell-change events.
                    gridView_CellValueChanged();
                }
                catch (Exception ex)
                {
                    // Any exception from Load or ReadXML, such as a missing file or bad content,
                    // is shown with its message instead of propagating.
                    MessageBox.Show("Invalid File : " + ex.Message);
                }
            }
        }
        private void okButton_Click(object sender, System.EventArgs e)
        {
            string fileName = job.InstrumentNumber;
            string dateTime = job.DateCreated.ToString("yyyy-MM-dd-HH-mm");
            SaveFileDialog fd = new SaveFileDialog()
            {
                Title = "CalculateSchulerMeans Job",
                Filter = "CalculateSchulerMeans Files|*" + defaultExt,
                DefaultExt = defaultExt
            };

            if (fd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // Disposing the writer flushes it, so the file is complete once the using
                    // block ends.
                    using (XmlWriter xWriter = XmlWriter.Create(fd.FileName))
                    {
                        // No recalculation happens here, so computed values are those left by the
                        // last Calculate.
                        job.WriteXML(xWriter);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid File : " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Column 0 is the fixed No. column and is never hidden. A VisibleIndex of -1 hides a
        /// column. When checked, every field is shown; when unchecked, fields ending in "Details"
        /// are hidden.
        /// </summary>
        private void UpdateDetailColumns()
        {
            // Starts checked, so the grid first shows with every column in its designer order.
            if (detailsCheckBox.Checked)
            {
                for (int i = 1; i < gridView.Columns.Count; i++)
                {
                    gridView.Columns[i].VisibleIndex = i;
                }
            }
            else
            {
                for (int i = 1; i < gridView.Columns.Count; i++)
                {
                    bool visible = gridView.Columns[i].FieldName.EndsWith("Details");
                    // With the nine columns set up in InitializeComponent, no field name ends in
                    // "Details". For example, unchecked, column 3 (field colCorrAz) still gets
                    // VisibleIndex 3, so the layout matches the checked case.
                    gridView.Columns[i].VisibleIndex = !visible ? i : -1;
                }
            }
            gridView_CellValueChanged();
        }
        /// <summary>
        /// Runs on every input change, so it must not alter inputs itself. Its SetValue calls
        /// target only boxes that have no ValueChanged handler, which keeps refreshing results from
        /// re-entering this method.
        /// </summary>
        private void gridView_CellValueChanged()
        {
            // The indicated north azimuth must be copied into the job before Calculate. The
            // angle-to-reference and bearing outputs depend on it.
            job.AzimuthGyroIndicatedNorth = indicatedNorthNumEdit.GetValue();
            job.Calculate();
            // Corrected azimuth and tilt cells are computed values, so rows are repainted to show
            // the new results.
            gridView.InvalidateRows();
            // These five boxes are refreshed from the job on each run, so their shown values
            // follow the latest Calculate.
            stdDevNumEdit.SetValue(job.StdDev);
            referenceOffsetNumEdit.SetValue(job.MeanGyroAngleToReference);
            convergenceNumEdit.SetValue(job.MeridianConvergence);
            meanNumEdit.SetValue(job.Mean);
            projectedRotationNumEdit.SetValue(job.ProjectedBearingToReference);
        }

        private void ContextMenuAdd_Click(object sender, EventArgs e)
        {
            // A negative handle, such as no focus or the new-item row, or a handle past the list,
            // falls back to appending. Otherwise the blank item is inserted above the focused row.
            int rowHandle = gridView.FocusedRowHandle;
            // Example: with 3 items, a focused handle of 1 inserts at index 1 and pushes the old
            // second row down. A handle of 3 equals Count and appends, and any negative handle
            // also appends at 3.
            if (rowHandle < 0 || rowHandle > job.Items.Count)
            {
                rowHandle = job.Items.Count;
            }
            job.Items.Insert(rowHandle, new SchulerMeansItem());
            gridView_CellValueChanged();
        }
        private void ContextMenuDelete_Click(object sender, EventArgs e)
        {
            // Deletion is skipped when no data row is focused, but results are still recomputed.
            if (gridView.FocusedRowHandle >= 0)
            {
                // The focused handle is used directly as a list index. The grid's sort, group and
                // filter options are switched off in InitializeComponent, which keeps row order
                // the same as job.Items order.
                job.Items.RemoveAt(gridView.FocusedRowHandle);
            }
            gridView_CellValueChanged();
        }
        private void ClearButton_Click(object sender, EventArgs e)
        {
            // Unlike Empty and Open, this prompt appears even when there are no rows.
            if (MessageBox.Show("Are you sure you want to lose and unsaved changes ?", "Uesaved Changes", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }
            // The same list object is emptied in place, so the grid stays bound without going
            // through the Job setter again.
            job.Items.Clear();
            gridView_CellValueChanged();
        }
        /// <summary>
        /// Sender and arguments are ignored: whichever cell changed, the whole job is recalculated.
        /// </summary>
        private void gridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            gridView_CellValueChanged();
        }
        /// <summary>
        /// One checkbox drives both column visibility and degree/minute/second display. Since it
        /// starts checked, the designer's DMS settings of true match its initial state.
        /// </summary>
        private void detailsCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateDetailColumns();
            UpdateDms();
        }
        private void csvSaveButton_Click(object sender, EventArgs e)
        {
            Print_Method();
        }
        private void Print_Method()
        {
            // Uses the job description as the document text and the container held in ec, so
            // output depends on SetContainer having run.
            IEditContainerFunctions.PrintJobAsRtf("Print Charts", job, job.Description, ec, this);
        }
        private void UpdateDms()
        {
            bool details = detailsCheckBox.Checked;
            // The header control has its own DMS switch, which is set separately because its
            // internals are not reached through SetUseDms here.
            ucGyroCommon.DMS = details;
            // Switches degree/minute/second display on every DegreeTextBox on this screen,
            // including boxes nested inside panels.
            UpdateDms(this, details);
        }
        /// <summary>
        /// Each control is checked before its children, so a DegreeTextBox that itself holds
        /// controls is also updated.
        /// </summary>
        private void UpdateDms(Control control, bool details)
        {
            if (control is DegreeTextBox)
            {
                ((DegreeTextBox)control).SetUseDms(details);
            }
            // Recursion reaches controls at any depth, not just direct children.
            foreach (Control child in control.Controls)
            {
                UpdateDms(child, details);
            }
        }

        /// <summary>
        /// Typing a new indicated north recalculates at once, like a grid cell edit.
        /// </summary>
        private void indicatedNorthNumEdit_ValueChanged(object sender, EventArgs e)
        {
            gridView_CellValueChanged();
        }

        /// <summary>
        /// Header edits change inputs to Calculate, so they are funnelled into the same
        /// recalculation as grid edits.
        /// </summary>
        private void ucGyroCommon_DataChanged(object sender, EventArgs e)
        {
            gridView_CellValueChanged();
        }
    }
}

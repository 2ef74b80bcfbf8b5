/*
 * A user control for typing or importing a batch of survey pegs into a grid and saving them
 * together as one survey job. The container calls SetContainer to fill the grid's combo lists,
 * then sets List to bind a PegList and may set Job to reuse an existing job. Save checks peg
 * names, asks for confirmation when names already exist in the current group, fills the job from
 * the form, and passes the list to PegServices to create or update and then approve the pegs.
 * Import, delete and the grid's new-item row all change the same bound list. The peg ID cell turns
 * red using the same group lookup that the save uses.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Spatial;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using BrireLix.Spatial.VU;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Survey.MineModeller 
{
	/// <summary>
	/// Besides the visible controls, three fields hold all shared state: the bound list, the
	/// container and the job being built.
	/// </summary>
	public class ucPegEditCreate : System.Windows.Forms.UserControl, IEditorDocument 
	{	
		/// <summary>
		/// Save, zoom, import and delete read this list without a null check, so List must be set
		/// before any of them runs.
		/// </summary>
		private PegList pegList;
		/// <summary>
		/// Supplies the data tables, current group, settings, data access layer, graphics and
		/// status bar. Save, zoom, import and cell styling all read it, so SetContainer must have
		/// been called first.
		/// </summary>
		private IEditContainer editContainer;
		/// <summary>
		/// Stays null until the Job property is set or a save creates one. A later save on the same
		/// control reuses it.
		/// </summary>
		private SurveyJob job;
        private System.ComponentModel.IContainer components;
        private Label lbl_intro;
        private Panel pnl_FooterButtons;
        private DateTimePicker dtp_create_date;
        private TextBox txt_surveyor;
        private Label lbl_surveyor;
        private Button btn_close;
        private Button btn_save;
        private Button btn_import;
        private ToolTip toolTip1;
        private Button btn_delete;
        private CheckBox chk_peg_safe;
        private TabPage tp_data;
        private GridControl grd_data;
        private GridView grd_dataView;
        private GridColumn peg_id;
        private GridColumn peg_pegtype_code;
        private RepositoryItemComboBox cob_pegtype_code;
        private GridColumn peg_workplace_id;
        private RepositoryItemComboBox cob_workplace_id;
        private GridColumn peg_deltaeasting;
        private GridColumn peg_deltanorthing;
        private GridColumn peg_deltareducedlevel;
        private GridColumn peg_heightofmiss;
        private GridColumn peg_plyscale;
        private GridColumn peg_pegGroupCode;
        private GridView gridView2;
        private TabControl tcPegTabs;
        private TabPage tp_comments;
        private RichTextBox txt_surveyor_comments;
        private GridColumn peg_ez;
        private PrintingSystem printingSystem1;
        private PrintableComponentLink printableComponentLink1;
        private Panel m_panel1;
        private Panel m_panel2;
		public ucPegEditCreate() 
		{  
			InitializeComponent();
			// Runs after InitializeComponent because the text box does not exist before it.
			this.txt_surveyor.Text = frmLogin.CurrentFullUserName();
		}

		// Bind List with the DataGrid
		public PegList List
		{
			get{return this.pegList;}
			set
			{
				this.pegList = value;
				// The grid binds straight to the list, so grid edits, the new-item row, imports
				// and deletes all act on the same PegList.
				this.grd_data.DataSource = this.pegList;
			}
		}

        // Close button
        private void btn_close_Click(object sender, EventArgs e)
		{
			// Confirmation is asked only when pegs are present. Any answer other than Yes keeps
			// the editor open.
			if (this.pegList != null && this.pegList.Count > 0)
				if (MessageBox.Show(StringTable.ip(-1571722227), StringTable.ip(-1571743136), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;

			// Passing null as the current editor is how this control asks the container to close
			// it. The save handler ends the same way.
			if (this.editContainer != null) this.editContainer.SetCurrentEditor(null);
		}

        /// <summary>
        /// Called by container to supply us with a container level functionality
        /// abstraction
        /// </summary>
        public void SetContainer(IEditContainer ic)
        {
            // The container is stored even when it is null. In that case the combo lists are not
            // filled and the surveyor box keeps its read-only setting from the designer.
            this.editContainer = ic;

            if (ic != null)
            {
                Cursor.Current = Cursors.WaitCursor;

                // The workplace combo is built once and cached under this key. Later editors copy
                // the cached item's settings with Assign instead of walking the Workplace table
                // again. A successful save clears the whole cache, so the next editor rebuilds the
                // list.
                if (!Cacheing.Cache.ContainsKey(StringTable.ip(-1571684477)))
                {
                    // Sorting is off while items are added and turned on once at the end, so the
                    // list is sorted in one pass rather than on every Add.
                    this.cob_workplace_id.Sorted = false;

                    foreach (MineModellerData.WorkplaceRow workplaceRow in ic.Data.Workplace.Rows)
                    {
                        // Trimmed values are listed, so padded IDs from the table appear without
                        // trailing spaces.
                        this.cob_workplace_id.Items.Add(workplaceRow.WorkPlaceID.Trim());
                    }

                    this.cob_workplace_id.Sorted = true;

                    // The cache holds this control's own repository item, not a separate copy.
                    Cacheing.Cache[StringTable.ip(-1571684477)] = cob_workplace_id;
                }
                else
                {
                    cob_workplace_id.Assign(Cacheing.Cache[StringTable.ip(-1571684477)] as RepositoryItem);
                }

                // Peg types are not cached. They are appended each time SetContainer runs with a
                // container, so calling it twice on one control lists each code twice.
                foreach (MineModellerData.PegTypeRow pegTypeRow in ic.Data.PegType.Rows)
                {
                    this.cob_pegtype_code.Items.Add(pegTypeRow.PegTypeCode.Trim());
                }
                // The surveyor name stays read-only unless the settings allow changing it.
                this.txt_surveyor.ReadOnly = !this.editContainer.GetSettings().AllowSurveyorNameChange;

                // Placed inside the null check, so the cursor is only reset when it was changed to
                // the wait cursor.
                Cursor.Current = Cursors.Default;
            }
        }

		// Data
		public SurveyJob Job
		{
			get{return this.job;}
			set
			{ 
				this.job = value;
				// The value must not be null, because its surveyor and date are read straight
				// away. Setting a job replaces the logged-in user's name that the constructor
				// filled in.
				this.txt_surveyor.Text = this.job.Surveyor;
				this.dtp_create_date.Value = this.job.DateCreated;
			}
		}
		
        // Save button
        private void btn_save_Click(object sender, System.EventArgs e)
        {
            int existingCount = 0;
            // Every peg is checked in list order. For three pegs where the second and third
            // already exist, existingCount ends at 2, and only one confirmation is shown for both.
            for (int i = 0; i < this.pegList.Count; i++)
            {
                // A blank or whitespace-only name stops the save at the first such peg, before
                // anything is written.
                if (this.pegList[i].Name.Trim() == String.Empty)
                {
                    MessageBox.Show(StringTable.ip(-1571743221));
                    // Moves the grid's focus to the peg that has no name.
                    this.grd_dataView.FocusedRowHandle = i;
                    return;
                }

                // This counts pegs whose name already exists in the current group. Any count above
                // zero triggers a resurvey confirmation, and an admin check if the settings
                // require one.
                if (this.editContainer.Data.Peg.FindByPegGroupCodePegID(this.editContainer.CurrentGroup, this.pegList[i].Name) != null)
                    existingCount++;
            }

            if (existingCount > 0)
            {
                // The dialog's title is the container's application name. Cancel and No both stop
                // the save.
                if (MessageBox.Show(StringTable.ip(-1571743187), this.editContainer.AppName, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                    return;

                // If the admin check fails, nothing is saved and the editor stays open.
                if (this.editContainer.GetSettings().OnlyAdminCanResurvey && !this.editContainer.TryAdmin(null))
                    return;
            }			

			// A job supplied through the Job property is reused. Only when none was given is a new
			// job created and initialised from the container.
			if (this.job == null)
			{
				this.job = new SurveyJob();
                // Only a newly created job is initialised from the container. A job supplied
                // through Job keeps its own initial values.
                IEditContainerFunctions.InitJob(job, editContainer);
			}
			// The surveyor and date on the form overwrite the job's values on every save, so edits
			// made here win over those that came in with Job.
			this.job.Surveyor = this.txt_surveyor.Text;
			this.job.DateCreated = this.dtp_create_date.Value;

            // Description and type are always set to fixed table strings, replacing whatever the
            // job held.
            this.job.Description = StringTable.ip(-1571742986);
            this.job.Type = StringTable.ip(-1571743076);

            // An empty comment box is stored as null rather than an empty string.
            if (!String.IsNullOrEmpty(this.txt_surveyor_comments.Text))
				this.job.SurveyorComments = this.txt_surveyor_comments.Text;
			else
				this.job.SurveyorComments = null;
			try
			{
				// A new services object is built on each save over the container's data set and
				// data layer.
				PegServices services = new PegServices(this.editContainer.Data, this.editContainer.GetDAL());
                // Progress reports are relayed to the container through OnProgress.
                services.Progress += new DALLoader.ProgressDelegate(this.OnProgress);                
                // With no pegs, nothing is created or approved, but the cache is still cleared and
                // the editor still closes.
                if (this.pegList.Count > 0)
                {
                    // The whole list is saved under the first peg's group. Imported pegs all get
                    // the current group, but rows typed into the grid carry whatever group they
                    // hold.
                    services.CreateOrUpdatePeg(this.pegList.ToList(), job, this.pegList[0].PegGroup, chk_peg_safe.Checked);
                    // Approval runs after creation and is recorded under the logged-in user, not
                    // under the name in the surveyor box.
                    services.ApprovePeg(this.job, frmLogin.CurrentFullUserName());

                }
                // Clear removes every cache entry, not only the workplace list.
                Cacheing.Cache.Clear();
			}
			catch (Exception ex)
			{
				// The error message is shown after a fixed prefix.
				MessageBox.Show(StringTable.ip(-1571743070)+ ex.Message);
				return;
			}

			// The editor closes only when the save succeeded. On an exception the message is shown
			// and the entered pegs stay in the grid.
			this.editContainer.SetCurrentEditor(null);
        }

        // Zoom the view
        private void ZoomToPegs(object sender, System.EventArgs e)
        {
            // Starts from the null box and grows it to take in each peg's location.
            BoundingBox box = BoundingBox.Null;
            foreach (Peg peg in this.pegList)
                box.UnionWithSPoint3D(peg.Location);

            // A zero-size box occurs with one peg, or with pegs that all share one point.
            // Expanding it by 10 gives the zoom an extent.
            if (box.Width() == 0.0 && box.Height() == 0.0 && box.Depth() == 0.0)
                box = box.Expand(10);

            // Enlarge boundingbox so no pegs on a edge, and zoom to it
            box = box.ExpandByFactor(0.3);
            // The view to zoom comes from the application settings. The lower and upper corners
            // are passed as six separate coordinates.
            this.editContainer.Graphics.ZoomTo(BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ActiveView, box.Lower.X, box.Lower.Y, box.Lower.Z, box.Upper.X, box.Upper.Y, box.Upper.Z);
        }

        // Export grid to Excel
        private void ExportGridToExcel(object sender, System.EventArgs e)
        {
            // Exports through the grid's main view rather than the bound list.
            Export.ExportToExcel(this.grd_dataView);
        }

        // Export grid to CSV
        private void ExportGridToCsv(object sender, System.EventArgs e)
        {
            // The dialog collects the chosen columns, headers, delimiter and file name used by the
            // CSV export.
            BrireLix.Survey.MineModeller.Forms.frmExportCsv ipCsv = new BrireLix.Survey.MineModeller.Forms.frmExportCsv();
            List<string> ipCols = new List<string>();

            foreach (GridColumn gridColumn in this.grd_dataView.Columns)
                ipCols.Add(gridColumn.Name);

            // Columns are offered by control Name, not by caption.
            ipCsv.AllowedColumns = ipCols;
            // Nothing is written unless the dialog returns OK.
            if (ipCsv.ShowDialog(this) == DialogResult.OK)
                Export.ExportToCsv(this.grd_dataView, ipCsv.ChosenColumns, ipCsv.Headers, ipCsv.Delimeter,
                                                   ipCsv.FileName, false, 0, null);            
        }

        /// <summary>
        /// The container's close, save and can-close requests always succeed here. The real checks
        /// sit behind the Close and Save buttons.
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

		// Print
		public void Print()
		{
			// The document is built from the grid first, so the preview shows the rows as they are
			// at that moment.
			this.printableComponentLink1.CreateDocument();
			this.printableComponentLink1.ShowRibbonPreviewDialog(null);
		}

		// Import
		private void btn_import_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ipOpenFileDialog;
			ipOpenFileDialog = new OpenFileDialog();
			// The dialog's title and file filter come from the string table.
			ipOpenFileDialog.Title = StringTable.ip(-1571744446);
			ipOpenFileDialog.Filter = StringTable.ip(-1571744388);
			if(ipOpenFileDialog.ShowDialog(this) != DialogResult.OK)
				return;

			// The reader is disposed when the using block ends. This includes the early returns
			// after a cancel or a successful import.
			using (PegRowReader ipEx = new PegRowReader())
			{
				int attempt = 0;
				// A failed import gets one retry, so the column dialog opens at most twice.
				// Defaults are applied only on the first attempt. Cancelling the dialog ends the
				// import at once.
				while (attempt <= 1)
				{
					try
					{
						// The file is opened again on each attempt, so a retry reads it from the
						// file on disk again.
						ipEx.GetReader().Open(ipOpenFileDialog.FileName);
						frmPegImportColumns ipFrm = new frmPegImportColumns();
						// The column dialog gets the open reader so the user can map its columns
						// to peg fields.
						ipFrm.SetWorksheet(ipEx);
						ipFrm.EditContainer = this.editContainer;
						if(attempt==0)
							ipFrm.SetDefaults();
						if (ipFrm.ShowDialog(this) != DialogResult.OK)
							return;

						Peg ipPeg;
						// ReadPeg returns null once there are no more rows to read.
						while ((ipPeg = ipEx.ReadPeg()) != null)
                        {
                            // Imported pegs are appended to any rows already in the list, not
                            // swapped in for them. The count shown afterwards is the whole list,
                            // including earlier rows.
                            ipPeg.PegGroup = editContainer.CurrentGroup;
							this.pegList.Add(ipPeg);
                        }

                        MessageBox.Show(this.pegList.Count.ToString()+StringTable.ip(-1571744461));
						return;
					}
					catch (Exception ipE)
					{
						// Pegs appended before the exception stay in the list, and a retry does
						// not remove them.
						MessageBox.Show(StringTable.ip(-1571744304) + ipE.Message);
					}
					// After a second failure the loop ends with no further message beyond the
					// error already shown.
					attempt++;
				}
			}
		}

        // Delete grid row
        private void btn_delete_Click(object sender, System.EventArgs e)
        {
            // Multi-select is enabled on the view, so this can return several row handles.
            int[] rows = this.grd_dataView.GetSelectedRows();
            if (rows == null || rows.Length == 0)
            {
                MessageBox.Show(StringTable.ip(-1571690612));
                return;
            }

            if (MessageBox.Show(StringTable.ip(-1571744260), StringTable.ip(-1571687206), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                return;


            // Clone list of pegs that will be removed
            List<Peg> pegsToRemove = new List<Peg>();
            // Selected row handles are view positions, which can differ from list positions when
            // the grid is sorted or filtered. Each handle is mapped to its list index first.
            foreach (int i in rows)
            {
                // For example, if the view is sorted in reverse, view row 0 can map to the last
                // list index.
                int j = this.grd_dataView.GetDataSourceRowIndex(i);

                // Pegs are collected first and removed afterwards. If the selection maps to list
                // indexes 1 and 3, removing index 1 straight away would move the old index 3 to 2,
                // and the wrong peg would then be taken.
                pegsToRemove.Add(this.pegList[j]);
            }

            // Remove pegs
            foreach (Peg p in pegsToRemove)
            {
                // Removal goes by peg reference, so it no longer depends on positions that shift
                // as items are taken out.
                this.pegList.Remove(p);
            }
        }

        // Highlight pegs that already exist
        private void grd_dataView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Only the peg ID cell is coloured. It is red when that name already exists in the
            // current group, which is the same test the save uses. A null cell is looked up as an
            // empty name.
            if (e.Column == this.peg_id)
            {
                // The value is read from the cell rather than from the list item.
                object val = e.CellValue;
                if (val == null)
                    val = string.Empty;

                if (this.editContainer.Data.Peg.FindByPegGroupCodePegID(this.editContainer.CurrentGroup, val.ToString()) == null)
                    e.Appearance.ForeColor = Color.Black;
                else
                    e.Appearance.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// The container object owns the tooltip, the printing system and the print link created
        /// with it, so disposing it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPegEditCreate));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            lbl_intro = new Label();
            pnl_FooterButtons = new Panel();
            chk_peg_safe = new CheckBox();
            btn_delete = new Button();
            btn_close = new Button();
            btn_save = new Button();
            dtp_create_date = new DateTimePicker();
            txt_surveyor = new TextBox();
            lbl_surveyor = new Label();
            btn_import = new Button();
            toolTip1 = new ToolTip(components);
            tp_data = new TabPage();
            grd_data = new GridControl();
            grd_dataView = new GridView();
            peg_id = new GridColumn();
            peg_pegtype_code = new GridColumn();
            cob_pegtype_code = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            peg_ez = new GridColumn();
            peg_workplace_id = new GridColumn();
            cob_workplace_id = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            peg_deltaeasting = new GridColumn();
            peg_deltanorthing = new GridColumn();
            peg_deltareducedlevel = new GridColumn();
            peg_heightofmiss = new GridColumn();
            peg_plyscale = new GridColumn();
            peg_pegGroupCode = new GridColumn();
            gridView2 = new GridView();
            tcPegTabs = new TabControl();
            tp_comments = new TabPage();
            txt_surveyor_comments = new RichTextBox();
            printingSystem1 = new PrintingSystem(components);
            printableComponentLink1 = new PrintableComponentLink(components);
            m_panel1 = new Panel();
            m_panel2 = new Panel();
            pnl_FooterButtons.SuspendLayout();
            tp_data.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grd_data)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grd_dataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cob_pegtype_code)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cob_workplace_id)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            tcPegTabs.SuspendLayout();
            tp_comments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printableComponentLink1.ImageCollection)).BeginInit();
            m_panel1.SuspendLayout();
            m_panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_intro
            // 
            lbl_intro.AutoSize = true;
            lbl_intro.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lbl_intro.Location = new System.Drawing.Point(6, 8);
            lbl_intro.Margin = new Padding(6, 0, 6, 0);
            lbl_intro.Name = StringTable.ip(-1571686283);
            lbl_intro.Size = new System.Drawing.Size(232, 30);
            lbl_intro.TabIndex = 1;
            lbl_intro.Text = StringTable.ip(-1571744347);
            // 
            // pnl_FooterButtons
            // 
            pnl_FooterButtons.Controls.Add(this.chk_peg_safe);
            pnl_FooterButtons.Controls.Add(this.btn_delete);
            pnl_FooterButtons.Controls.Add(this.btn_close);
            pnl_FooterButtons.Controls.Add(this.btn_save);
            pnl_FooterButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnl_FooterButtons.Location = new System.Drawing.Point(0, 823);
            pnl_FooterButtons.Margin = new Padding(6, 6, 6, 6);
            pnl_FooterButtons.Name = StringTable.ip(-1571686186);
            pnl_FooterButtons.Size = new System.Drawing.Size(932, 69);
            pnl_FooterButtons.TabIndex = 2;
            // 
            // chk_peg_safe
            // 
            this.chk_peg_safe.AutoSize = true;
            this.chk_peg_safe.Location = new System.Drawing.Point(530, 17);
            this.chk_peg_safe.Margin = new Padding(6, 6, 6, 6);
            this.chk_peg_safe.Name = StringTable.ip(-1571744692);
            this.chk_peg_safe.Size = new System.Drawing.Size(268, 29);
            this.chk_peg_safe.TabIndex = 3;
            this.chk_peg_safe.Text = StringTable.ip(-1571744658);
            toolTip1.SetToolTip(this.chk_peg_safe, StringTable.ip(-1571744653));
            this.chk_peg_safe.UseVisualStyleBackColor = true;
            // 
            // btn_delete
            // 
            this.btn_delete.Image = ImageResources.GetBitmap81();
            this.btn_delete.Location = new System.Drawing.Point(298, 8);
            this.btn_delete.Margin = new Padding(6, 6, 6, 6);
            this.btn_delete.Name = StringTable.ip(-1571744707);
            this.btn_delete.Size = new System.Drawing.Size(220, 46);
            this.btn_delete.TabIndex = 2;
            this.btn_delete.Text = StringTable.ip(-1571744571);
            this.btn_delete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            toolTip1.SetToolTip(this.btn_delete, StringTable.ip(-1571744529));
            this.btn_delete.UseVisualStyleBackColor = true;
            this.btn_delete.Click += new System.EventHandler(this.btn_delete_Click);
            // 
            // btn_close
            // 
            this.btn_close.Image = ImageResources.GetBitmap34();
            this.btn_close.Location = new System.Drawing.Point(156, 8);
            this.btn_close.Margin = new Padding(6, 6, 6, 6);
            this.btn_close.Name = StringTable.ip(-1571686259);
            this.btn_close.Size = new System.Drawing.Size(130, 46);
            this.btn_close.TabIndex = 1;
            this.btn_close.Text = StringTable.ip(-1571686244);
            this.btn_close.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            toolTip1.SetToolTip(this.btn_close, StringTable.ip(-1571744640));
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_save
            // 
            this.btn_save.Image = ImageResources.GetBitmap78();
            this.btn_save.Location = new System.Drawing.Point(14, 8);
            this.btn_save.Margin = new Padding(6, 6, 6, 6);
            this.btn_save.Name = StringTable.ip(-1571686172);
            this.btn_save.Size = new System.Drawing.Size(130, 46);
            this.btn_save.TabIndex = 0;
            this.btn_save.Text = StringTable.ip(-1571686154);
            this.btn_save.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            toolTip1.SetToolTip(this.btn_save, StringTable.ip(-1571744581));
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // dtp_create_date
            // 
            this.dtp_create_date.Location = new System.Drawing.Point(458, 42);
            this.dtp_create_date.Margin = new Padding(6, 6, 6, 6);
            this.dtp_create_date.Name = StringTable.ip(-1571686144);
            this.dtp_create_date.Size = new System.Drawing.Size(256, 31);
            this.dtp_create_date.TabIndex = 9;
            // 
            // txt_surveyor
            // 
            this.txt_surveyor.Location = new System.Drawing.Point(122, 44);
            this.txt_surveyor.Margin = new Padding(6, 6, 6, 6);
            this.txt_surveyor.Name = StringTable.ip(-1571684673);
            this.txt_surveyor.ReadOnly = true;
            this.txt_surveyor.Size = new System.Drawing.Size(320, 31);
            this.txt_surveyor.TabIndex = 8;
            this.txt_surveyor.TabStop = false;
            // 
            // lbl_surveyor
            // 
            this.lbl_surveyor.AutoSize = true;
            this.lbl_surveyor.Location = new System.Drawing.Point(6, 50);
            this.lbl_surveyor.Margin = new Padding(6, 0, 6, 0);
            this.lbl_surveyor.Name = StringTable.ip(-1571684622);
            this.lbl_surveyor.Size = new System.Drawing.Size(104, 25);
            this.lbl_surveyor.TabIndex = 7;
            this.lbl_surveyor.Text = StringTable.ip(-1571684732);
            // 
            // btn_import
            // 
            this.btn_import.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ip(-1571743911))));
            this.btn_import.Location = new System.Drawing.Point(730, 40);
            this.btn_import.Margin = new Padding(6, 6, 6, 6);
            this.btn_import.Name = StringTable.ip(-1571698938);
            this.btn_import.Size = new System.Drawing.Size(150, 46);
            this.btn_import.TabIndex = 10;
            this.btn_import.Text = StringTable.ip(-1571698922);
            this.btn_import.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            toolTip1.SetToolTip(this.btn_import, StringTable.ip(-1571743901));
            this.btn_import.UseVisualStyleBackColor = true;
            this.btn_import.Click += new System.EventHandler(this.btn_import_Click);
            // 
            // tp_data
            // 
            this.tp_data.Controls.Add(this.grd_data);
            this.tp_data.Location = new System.Drawing.Point(8, 39);
            this.tp_data.Margin = new Padding(6, 6, 6, 6);
            this.tp_data.Name = StringTable.ip(-1571743990);
            this.tp_data.Padding = new Padding(6, 6, 6, 6);
            this.tp_data.Size = new System.Drawing.Size(916, 678);
            this.tp_data.TabIndex = 0;
            this.tp_data.Text = StringTable.ip(-1571687394);
            this.tp_data.UseVisualStyleBackColor = true;
            // 
            // grd_data
            // 
            this.grd_data.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // grd_data.EmbeddedNavigator
            // 
            this.grd_data.EmbeddedNavigator.Margin = new Padding(6, 6, 6, 6);
            gridLevelNode1.RelationName = StringTable.ip(-1571743972);
            this.grd_data.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.grd_data.Location = new System.Drawing.Point(6, 6);
            this.grd_data.MainView = this.grd_dataView;
            this.grd_data.Margin = new Padding(6, 6, 6, 6);
            this.grd_data.Name = StringTable.ip(-1571743983);
            this.grd_data.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cob_pegtype_code,
            this.cob_workplace_id});
            this.grd_data.Size = new System.Drawing.Size(904, 666);
            this.grd_data.TabIndex = 1;
            this.grd_data.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grd_dataView,
            this.gridView2});
            // 
            // grd_dataView
            // 
            this.grd_dataView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.peg_id,
            this.peg_pegtype_code,
            this.peg_ez,
            this.peg_workplace_id,
            this.peg_deltaeasting,
            this.peg_deltanorthing,
            this.peg_deltareducedlevel,
            this.peg_heightofmiss,
            this.peg_plyscale,
            this.peg_pegGroupCode});
            this.grd_dataView.GridControl = this.grd_data;
            this.grd_dataView.Name = StringTable.ip(-1571743966);
            this.grd_dataView.OptionsBehavior.AllowIncrementalSearch = true;
            this.grd_dataView.OptionsDetail.AllowExpandEmptyDetails = true;
            this.grd_dataView.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.grd_dataView.OptionsDetail.EnableDetailToolTip = true;
            this.grd_dataView.OptionsDetail.SmartDetailHeight = true;
            this.grd_dataView.OptionsFilter.UseNewCustomFilterDialog = true;
            this.grd_dataView.OptionsNavigation.EnterMoveNextColumn = true;
            this.grd_dataView.OptionsSelection.MultiSelect = true;
            this.grd_dataView.OptionsView.ColumnAutoWidth = false;
            this.grd_dataView.OptionsView.EnableAppearanceEvenRow = true;
            this.grd_dataView.OptionsView.EnableAppearanceOddRow = true;
            this.grd_dataView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.grd_dataView.OptionsView.ShowFooter = true;
            this.grd_dataView.OptionsView.ShowGroupPanel = false;
            this.grd_dataView.ViewCaption = StringTable.ip(-1571687394);
            this.grd_dataView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.grd_dataView_RowCellStyle);
            // 
            // peg_id
            // 
            this.peg_id.Caption = StringTable.ip(-1571743945);
            this.peg_id.FieldName = StringTable.ip(-1571686602);
            this.peg_id.Name = StringTable.ip(-1571741069);
            this.peg_id.Visible = true;
            this.peg_id.VisibleIndex = 0;
            // 
            // peg_pegtype_code
            // 
            this.peg_pegtype_code.Caption = StringTable.ip(-1571719388);
            this.peg_pegtype_code.ColumnEdit = this.cob_pegtype_code;
            this.peg_pegtype_code.FieldName = StringTable.ip(-1571743800);
            this.peg_pegtype_code.Name = StringTable.ip(-1571743782);
            this.peg_pegtype_code.Visible = true;
            this.peg_pegtype_code.VisibleIndex = 1;
            // 
            // cob_pegtype_code
            // 
            this.cob_pegtype_code.AutoHeight = false;
            this.cob_pegtype_code.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cob_pegtype_code.Name = StringTable.ip(-1571743766);
            // 
            // peg_ez
            // 
            this.peg_ez.Caption = StringTable.ip(-1571690821);
            this.peg_ez.FieldName = StringTable.ip(-1571743750);
            this.peg_ez.Name = StringTable.ip(-1571743865);
            this.peg_ez.Visible = true;
            this.peg_ez.VisibleIndex = 2;
            // 
            // peg_workplace_id
            // 
            this.peg_workplace_id.Caption = StringTable.ip(-1571693574);
            this.peg_workplace_id.ColumnEdit = this.cob_workplace_id;
            this.peg_workplace_id.FieldName = StringTable.ip(-1571693574);
            this.peg_workplace_id.Name = StringTable.ip(-1571743851);
            this.peg_workplace_id.Visible = true;
            this.peg_workplace_id.VisibleIndex = 3;
            // 
            // cob_workplace_id
            // 
            this.cob_workplace_id.AutoHeight = false;
            this.cob_workplace_id.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cob_workplace_id.Name = StringTable.ip(-1571743837);
            // 
            // peg_deltaeasting
            // 
            this.peg_deltaeasting.Caption = StringTable.ip(-1571688186);
            this.peg_deltaeasting.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.peg_deltaeasting.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.peg_deltaeasting.FieldName = StringTable.ip(-1571741179);
            this.peg_deltaeasting.Name = StringTable.ip(-1571711313);
            this.peg_deltaeasting.Visible = true;
            this.peg_deltaeasting.VisibleIndex = 5;
            // 
            // peg_deltanorthing
            // 
            this.peg_deltanorthing.Caption = StringTable.ip(-1571688142);
            this.peg_deltanorthing.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.peg_deltanorthing.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.peg_deltanorthing.FieldName = StringTable.ip(-1571741158);
            this.peg_deltanorthing.Name = StringTable.ip(-1571711323);
            this.peg_deltanorthing.Visible = true;
            this.peg_deltanorthing.VisibleIndex = 4;
            // 
            // peg_deltareducedlevel
            // 
            this.peg_deltareducedlevel.Caption = StringTable.ip(-1571687937);
            this.peg_deltareducedlevel.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.peg_deltareducedlevel.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.peg_deltareducedlevel.FieldName = StringTable.ip(-1571687937);
            this.peg_deltareducedlevel.Name = StringTable.ip(-1571711301);
            this.peg_deltareducedlevel.Visible = true;
            this.peg_deltareducedlevel.VisibleIndex = 6;
            // 
            // peg_heightofmiss
            // 
            this.peg_heightofmiss.Caption = StringTable.ip(-1571743819);
            this.peg_heightofmiss.FieldName = StringTable.ip(-1571692213);
            this.peg_heightofmiss.Name = StringTable.ip(-1571744161);
            this.peg_heightofmiss.Visible = true;
            this.peg_heightofmiss.VisibleIndex = 9;
            // 
            // peg_plyscale
            // 
            this.peg_plyscale.Caption = StringTable.ip(-1571744154);
            this.peg_plyscale.FieldName = StringTable.ip(-1571692204);
            this.peg_plyscale.Name = StringTable.ip(-1571744144);
            this.peg_plyscale.Visible = true;
            this.peg_plyscale.VisibleIndex = 7;
            // 
            // peg_pegGroupCode
            // 
            this.peg_pegGroupCode.Caption = StringTable.ip(-1571744229);
            this.peg_pegGroupCode.FieldName = StringTable.ip(-1571692191);
            this.peg_pegGroupCode.Name = StringTable.ip(-1571744220);
            this.peg_pegGroupCode.Visible = true;
            this.peg_pegGroupCode.VisibleIndex = 8;
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.grd_data;
            this.gridView2.Name = StringTable.ip(-1571742230);
            // 
            // tcPegTabs
            // 
            this.tcPegTabs.Controls.Add(this.tp_data);
            this.tcPegTabs.Controls.Add(this.tp_comments);
            this.tcPegTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcPegTabs.Location = new System.Drawing.Point(0, 0);
            this.tcPegTabs.Margin = new Padding(6, 6, 6, 6);
            this.tcPegTabs.Name = StringTable.ip(-1571744050);
            this.tcPegTabs.SelectedIndex = 0;
            this.tcPegTabs.Size = new System.Drawing.Size(932, 725);
            this.tcPegTabs.TabIndex = 11;
            // 
            // tp_comments
            // 
            this.tp_comments.Controls.Add(this.txt_surveyor_comments);
            this.tp_comments.Location = new System.Drawing.Point(8, 39);
            this.tp_comments.Margin = new Padding(6, 6, 6, 6);
            this.tp_comments.Name = StringTable.ip(-1571685540);
            this.tp_comments.Padding = new Padding(6, 6, 6, 6);
            this.tp_comments.Size = new System.Drawing.Size(916, 678);
            this.tp_comments.TabIndex = 8;
            this.tp_comments.Text = StringTable.ip(-1571685526);
            this.tp_comments.UseVisualStyleBackColor = true;
            // 
            // txt_surveyor_comments
            // 
            this.txt_surveyor_comments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_surveyor_comments.Location = new System.Drawing.Point(6, 6);
            this.txt_surveyor_comments.Margin = new Padding(6, 6, 6, 6);
            this.txt_surveyor_comments.Name = StringTable.ip(-1571685518);
            this.txt_surveyor_comments.Size = new System.Drawing.Size(904, 666);
            this.txt_surveyor_comments.TabIndex = 0;
            this.txt_surveyor_comments.Text = "";
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.Component = this.grd_data;
            this.printableComponentLink1.ImageCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(StringTable.ip(-1571744043)));
            this.printableComponentLink1.Owner = null;
            this.printableComponentLink1.PrintingSystem = this.printingSystem1;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            // 
            // m_panel1
            // 
            m_panel1.Controls.Add(this.lbl_intro);
            m_panel1.Controls.Add(this.lbl_surveyor);
            m_panel1.Controls.Add(this.btn_import);
            m_panel1.Controls.Add(this.txt_surveyor);
            m_panel1.Controls.Add(this.dtp_create_date);
            m_panel1.Dock = System.Windows.Forms.DockStyle.Top;
            m_panel1.Location = new System.Drawing.Point(0, 0);
            m_panel1.Margin = new Padding(6, 6, 6, 6);
            m_panel1.Name = StringTable.ip(-1571684667);
            m_panel1.Size = new System.Drawing.Size(932, 98);
            m_panel1.TabIndex = 12;
            // 
            // m_panel2
            // 
            m_panel2.Controls.Add(this.tcPegTabs);
            m_panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            m_panel2.Location = new System.Drawing.Point(0, 98);
            m_panel2.Margin = new Padding(6, 6, 6, 6);
            m_panel2.Name = StringTable.ip(-1571707392);
            m_panel2.Size = new System.Drawing.Size(932, 725);
            m_panel2.TabIndex = 13;
            // 
            // ucPegEditCreate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_panel2);
            this.Controls.Add(this.m_panel1);
            this.Controls.Add(this.pnl_FooterButtons);
            this.Margin = new Padding(6, 6, 6, 6);
            this.Name = StringTable.ip(-1571744101);
            this.Size = new System.Drawing.Size(932, 892);
            pnl_FooterButtons.ResumeLayout(false);
            pnl_FooterButtons.PerformLayout();
            tp_data.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grd_data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grd_dataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cob_pegtype_code)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cob_workplace_id)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            tcPegTabs.ResumeLayout(false);
            tp_comments.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printableComponentLink1.ImageCollection)).EndInit();
            m_panel1.ResumeLayout(false);
            m_panel1.PerformLayout();
            m_panel2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        /// <summary>
        /// Forwards save progress from PegServices to the container's status bar and progress
        /// indicator.
        /// </summary>
        private void OnProgress(string msg, int pcComplete)
        {
            // The message and percentage are passed on unchanged. No range check is made here.
            editContainer.StatusMsg(msg);
            editContainer.SetProgressPercentage(pcComplete);
        }
		#endregion Windows Form Designer generated code
	}
}

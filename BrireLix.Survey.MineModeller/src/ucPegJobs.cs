/*
 * Shows survey peg jobs in a read-only DevExpress grid, and a context menu lets the user export,
 * print, view or approve the selected job. The host passes in an IEditContainer through
 * SetContainer and the rows through Data. The view, approve and print actions hand the chosen job
 * to that container, so it must be set before they run. The Comment column stores no value: each
 * time the grid asks for it, the row's serialized job is parsed by its type and its surveyor
 * comments are returned. Approving parses the job, swaps in the currently approved pegs, checks
 * admin rights and tolerances, writes the new pegs through PegServices, clears the shared cache
 * and then opens the job.
 */
namespace BrireLix.Survey.MineModeller
{
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Data;
using MineModellerData = BrireLix.Survey.MineModellerDAL.MineModellerData;
using BLL = BrireLix.Survey.MineModellerBLL;
using MMCalcs = BrireLix.Survey.MineModellerSurveyCalcs;
using DevExpress.XtraGrid.Views.Base;

/// <summary>
/// Keeps no job state of its own; the rows live in the bound table, and every action reads them
/// back from the grid's selection or focus.
/// </summary>
public class ucPegJobs : UserControl
{
    /// <summary>
    /// Host container; null until SetContainer is called. The approve path calls it before any
    /// guard, so approving a setup job with no container throws NullReferenceException.
    /// </summary>
    IEditContainer dda;
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraGrid.GridControl gcPlots;
    private DevExpress.XtraGrid.Views.Grid.GridView gvPlots;
    private GridColumn colName1;
    private System.Windows.Forms.ContextMenuStrip cms;
    private System.Windows.Forms.ToolStripMenuItem tsmExport;
    private System.Windows.Forms.ToolStripMenuItem tsmExportExcel;
    private System.Windows.Forms.ToolStripMenuItem tsmExportCsv;
    private GridColumn colSetupPeg;
    private GridColumn colBackSightPeg;
    private GridColumn colForeSightPeg;
    private GridColumn colCreatedBy;
    private GridColumn colDateTime;

    private DevExpress.XtraGrid.Views.Grid.GridView girdView1;
    private GridColumn gridColumn5;
    private GridColumn gridColumn6;
    private GridColumn gridColumn7;
    private GridColumn gridColumn8;
    private GridColumn gridColumn9;
    private GridColumn gridColumn10;

    /// <summary>
    /// Registered in the grid's view collection with Peg, omega, phi, rho, descriptor and note
    /// columns; the three angle columns use the n6 format, which shows six decimal places.
    /// </summary>
    private DevExpress.XtraGrid.Views.Grid.GridView gridviewCorrespondants;
    private System.Windows.Forms.ToolStripMenuItem tsmPrintSetupJob;
    private System.Windows.Forms.ToolStripMenuItem tsmViewPegJob;
    private System.Windows.Forms.ToolStripMenuItem tsmApprovePegJob;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private GridColumn gridColumn11;
    private RepositoryItemMemoEdit repositoryItemMemoEdit1;

    public ucPegJobs()
    {
        InitializeComponent();
    }


    /// <summary>
    /// Replaces any earlier container; later actions use whichever was set last.
    /// </summary>
    public void SetContainer(IEditContainer ic)
    {
        dda = ic;
    }

    /// <summary>
    /// The getter returns null when the grid's source is any other type. The Comment column handler
    /// indexes this table directly, so the grid must be bound to a PegJobDataTable for that column
    /// to work.
    /// </summary>
    public MineModellerData.PegJobDataTable Data
    {
        get { return gcPlots.DataSource as MineModellerData.PegJobDataTable; }
        set { gcPlots.DataSource = value; }
    }

    /// <summary>
    /// Drop-down memo editor used by the Comment column, so a long comment can be opened in full in
    /// the read-only grid.
    /// </summary>
    private RepositoryItemMemoExEdit repositoryItemMemoExEdit1;

    /// <summary>
    /// ListSourceRowIndex is the row's position in the bound table, not on screen, so sorting or
    /// filtering the grid does not change which row's job is parsed. Set requests are ignored.
    /// </summary>
    private void gvPlots_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
    {
        if (e.Column.FieldName == "Comment" && e.IsGetData)
        {
            MineModellerData.PegJobRow dr = Data.Rows[e.ListSourceRowIndex] as MineModellerData.PegJobRow;
            // The Comment column is unbound, so its text is rebuilt from the serialized job on
            // every request; a row with no job type or no job data keeps the grid's default empty
            // value.
            if (!String.IsNullOrEmpty(dr.JobType) && !String.IsNullOrEmpty(dr.JobData))
            {
                string jobType = dr.JobType.ToLower();
                // Types are lowercased first, so any casing of a known type reaches the same case;
                // one more type string from StringTable is mapped onto the ddlsingle case.
                if (jobType == StringTable.ip(-1571696059))
                    jobType = "ddlsingle";

                switch (jobType)
                {
                    case "ddlsingle":
                        MMCalcs.DoubleSetupButtonJob dsj = new MMCalcs.DoubleSetupButtonJob();
                        ((MMCalcs.SurveyJob)dsj).FromString(dr.JobData);
                        ((MMCalcs.SurveyJob)dsj).JobID = dr.JobID;
                        // A parsed job with no comments gives an empty string, the same as a row
                        // that was never parsed.
                        e.Value = ((MMCalcs.SurveyJob)dsj).SurveyorComments ?? string.Empty;
                        break;
                    case "sbdls":
                        MMCalcs.SingleSetupButtonJob ssj = new MMCalcs.SingleSetupButtonJob();
                        ((MMCalcs.SurveyJob)ssj).FromString(dr.JobData);
                        ((MMCalcs.SurveyJob)ssj).JobID = dr.JobID;
                        e.Value = ((MMCalcs.SurveyJob)ssj).SurveyorComments ?? string.Empty;
                        break;
                    case "peg":
                        // Unlike the two setup jobs, the polar job is not given the row's JobID
                        // here; only its comments are read.
                        MMCalcs.PolarPegJob pgj = new MMCalcs.PolarPegJob();
                        ((MMCalcs.SurveyJob)pgj).FromString(dr.JobData);
                        e.Value = ((MMCalcs.SurveyJob)pgj).SurveyorComments ?? string.Empty;
                        break;
                    default:
                        // Only one further job type is parsed as a plain SurveyJob; any other
                        // unknown type leaves the cell empty rather than failing.
                        if (jobType != StringTable.ip(-1571745765))
                            break;
                        MMCalcs.SurveyJob sj = new MMCalcs.SurveyJob();
                        sj.FromString(dr.JobData);
                        e.Value = sj.SurveyorComments ?? string.Empty;
                        break;
                }
            }
        }
    }

    #region Export

    private void tsmExportToExcel_Click(object sender, EventArgs e)
    {
        Export.ExportToExcel(gvPlots);
    }

    private void tsmExportCsv_Click(object sender, EventArgs e)
    {
        Export.ExportToCsv(gvPlots);
    }

    #endregion

    /// <summary>
    /// Handles three job types. Setup jobs are checked against tolerances and may be approved or
    /// only rewritten; polar jobs are always approved once their pegs are written. A failed write
    /// shows a message and stops before the job is viewed.
    /// </summary>
    private void tsmApprovePegJob_Click(object sender, EventArgs e)
    {
        MMCalcs.DoubleSetupButtonJob dsj;
        MMCalcs.SingleSetupButtonJob ssj;
        MMCalcs.PolarPegJob pgj;

        // Returns row handles in the view, which GetRow turns into the DataRowView over the typed
        // row.
        int[] selectedRows = gvPlots.GetSelectedRows();
        if (selectedRows == null || selectedRows.Length == 0)
            return;

        // Only the first selected row is acted on, even though the view allows multi-select.
        MineModellerData.PegJobRow dr = (gvPlots.GetRow(selectedRows[0]) as DataRowView).Row as MineModellerData.PegJobRow;
        // This checks for null only, unlike the comment column which also skips empty strings; an
        // empty JobType reaches the switch and falls to the default message.
        if (dr.JobType == null || dr.JobData == null)
            return;

        string jobType = dr.JobType.ToLower();
        // Same alias as in the comment column, so both paths accept the same job types.
        if (jobType == StringTable.ip(-1571696059))
            jobType = "ddlsingle";

        switch (jobType)
        {
            case "ddlsingle":
                dsj = new MMCalcs.DoubleSetupButtonJob();
                ((MMCalcs.SurveyJob)dsj).FromString(dr.JobData);
                // Tolerances and the approved setup and backsight pegs are applied before the
                // tolerance check, so AllWithinTolerance judges the job against current approved
                // positions rather than those saved in the job data.
                dsj.Tolerances = dda.GetErrorTolerances();
                // An exception from either lookup here is outside the try below, so it leaves the
                // handler without the error message shown there.
                dsj.SetupPeg = BLL.PegServices.PegFromPegRow(dda.LookupApprovedPeg(dsj.SetupPeg.Name));
                dsj.BackSightPeg = BLL.PegServices.PegFromPegRow(dda.LookupApprovedPeg(dsj.BackSightPeg.Name));

                // The admin check comes after the job is parsed but before anything is written;
                // refusing it leaves the database untouched.
                if (dda.GetSettings().OnlyAdminCanResurvey && !dda.TryAdmin(null))
                    return;

                bool approve = true;
                if (!dsj.AllWithinTolerance())
                {
                    // Yes approves despite the errors; No sets approve false so the peg is
                    // recreated without approval; Cancel returns here.
                    DialogResult answer = MessageBox.Show("There are some errors which are outside the tolerances. Click Yes to approve"
                            + " or No to set up resurvey jobs", string.Empty, MessageBoxButtons.YesNoCancel);
                    if (answer == DialogResult.Cancel)
                        return;
                    approve = answer == DialogResult.Yes;
                }

                try
                {
                    BLL.PegServices bpj = new BLL.PegServices(dda.Data, dda.GetDAL());
                    // The new peg is created or updated before approval, since ApprovePeg acts on
                    // the job whose peg must already exist.
                    bpj.CreateOrUpdatePeg(new List<MMCalcs.Peg> { dsj.NewPeg }, dsj, dsj.NewPeg.PegGroup, true);

                    if (approve)
                        bpj.ApprovePeg(dsj, frmLogin.CurrentFullUserName());

                    // The cache is cleared only after a successful write, so a failed write leaves
                    // cached lookups as they were.
                    Cacheing.Cache.Clear();
                }
                catch (Exception dex)
                {
                    MessageBox.Show("An error occured resetting the original setup\n\n" + dex.Message);
                    return;
                }

                // The job is opened for viewing only when the write succeeded; the catch returns
                // first.
                dda.ViewPegJob(dsj);
                break;
            case "sbdls":
                // Same sequence as the ddlsingle case: approved pegs replace the saved ones, then
                // the admin check, the tolerance prompt, the write, the approval, the cache clear
                // and the view.
                ssj = new MMCalcs.SingleSetupButtonJob();
                ((MMCalcs.SurveyJob)ssj).FromString(dr.JobData);
                ssj.Tolerances = dda.GetErrorTolerances();
                ssj.SetupPeg = BLL.PegServices.PegFromPegRow(dda.LookupApprovedPeg(ssj.SetupPeg.Name));
                ssj.BackSightPeg = BLL.PegServices.PegFromPegRow(dda.LookupApprovedPeg(ssj.BackSightPeg.Name));

                if (dda.GetSettings().OnlyAdminCanResurvey && !dda.TryAdmin(null))
                    return;

                bool bap = true;
                if (!ssj.AllWithinTolerance())
                {
                    DialogResult sbdAnswer = MessageBox.Show("There are some errors which are outside the tolerances. Click Yes to approve"
                            + " or No to set up resurvey jobs", string.Empty, MessageBoxButtons.YesNoCancel);
                    if (sbdAnswer == DialogResult.Cancel)
                        return;
                    bap = sbdAnswer == DialogResult.Yes;
                }

                try
                {
                    BLL.PegServices sbdp = new BLL.PegServices(dda.Data, dda.GetDAL());
                    // The final argument is true for both setup job types and false for polar
                    // jobs.
                    sbdp.CreateOrUpdatePeg(new List<MMCalcs.Peg> { ssj.NewPeg }, ssj, ssj.NewPeg.PegGroup, true);

                    if (bap)
                        sbdp.ApprovePeg(ssj, frmLogin.CurrentFullUserName());

                    Cacheing.Cache.Clear();
                }
                catch (Exception sbdex)
                {
                    MessageBox.Show("An error occured resetting the original setup - \n\n" + sbdex.Message);
                    return;
                }

                dda.ViewPegJob(ssj);
                break;
            case "peg":
                // No tolerances are set and no prompt is shown. The per-item peg lookups run
                // inside the try, so a lookup failure here is reported by the message box, unlike
                // in the setup cases.
                pgj = new MMCalcs.PolarPegJob();
                ((MMCalcs.SurveyJob)pgj).FromString(dr.JobData);

                if (dda.GetSettings().OnlyAdminCanResurvey && !dda.TryAdmin(null))
                    return;

                try
                {
                    BLL.PegServices spj = new BLL.PegServices(dda.Data, dda.GetDAL());
                    List<MMCalcs.Peg> pegs = new List<MMCalcs.Peg>();

                    // Each item's setup peg is replaced with the approved one before its new peg
                    // is collected.
                    foreach (MMCalcs.PolarPegItem ppi in pgj.List)
                    {
                        ppi.SetupPeg = BLL.PegServices.PegFromPegRow(dda.LookupApprovedPeg(ppi.SetupPeg.Name));
                        pegs.Add(ppi.NewPeg);
                    }
                    // A polar job with no items writes nothing and approves nothing, but the cache
                    // is still cleared and the job still shown.
                    if (pegs.Count > 0)
                    {
                        // All pegs of the job are written in one call and filed under the first
                        // peg's group; unlike the setup jobs, no tolerance check or prompt is made
                        // before approval.
                        spj.CreateOrUpdatePeg(pegs, pgj, pegs[0].PegGroup, false);
                        spj.ApprovePeg(pgj, frmLogin.CurrentFullUserName());
                    }

                    Cacheing.Cache.Clear();
                }
                catch (Exception sbdex)
                {
                    MessageBox.Show("An error occured resetting the original setup - \n\n" + sbdex.Message);
                    return;
                }

                dda.ViewPegJob(pgj);
                break;
            default:
                // Reached by an empty or unknown type, including the extra type whose comments the
                // Comment column reads as a plain SurveyJob; approval does not accept that type.
                MessageBox.Show("Unable to find job in the database", "Ooops", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
        }
    }

    private void tsmViewPegJob_Click(object sender, EventArgs e)
    {
        ViewPegJob();
    }

    /// <summary>
    /// Picks the row the same way as approval: the first selected row, with nothing done when
    /// nothing is selected or the type or data is null.
    /// </summary>
    private void ViewPegJob()
    {
        int[] selectedRows = gvPlots.GetSelectedRows();
        if (selectedRows == null || selectedRows.Length == 0)
            return;

        MineModellerData.PegJobRow dr = (gvPlots.GetRow(selectedRows[0]) as DataRowView).Row as MineModellerData.PegJobRow;
        if (dr.JobType == null || dr.JobData == null)
            return;

        // Viewing parses the data with FromXmlString, unlike the type-specific FromString used
        // elsewhere, and needs no job-type match; a null result or a false return from ViewPegJob
        // gives the same message.
        MMCalcs.SurveyJob sj = MMCalcs.SurveyJob.FromXmlString(dr.JobData);
        // The row's JobID is copied onto the parsed job so the container can match it to its row.
        if (sj != null)
            sj.JobID = dr.JobID;

        if (sj == null || !dda.ViewPegJob(sj))
            MessageBox.Show("Unable to find job in the database", "Ooops", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void gvPlots_MasterRowExpanding(object sender, MasterRowCanExpandEventArgs e)
    {
    }

    private void gvPlots_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
    {
    }

    private void gvPlots_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
    {
    }

    private void gvPlots_MasterRowGetRelationDisplayCaption(object sender, MasterRowGetRelationNameEventArgs e)
    {
    }

    private void gvPlots_MasterRowGetLevelDefaultView(object sender, MasterRowGetLevelDefaultViewEventArgs e)
    {
    }

    /// <summary>
    /// Replaces the whole active filter, including any criteria typed into the auto filter row.
    /// </summary>
    internal void ApplyFilter(string filter)
    {
        // Setting the filter string alone does not make it active, so enabling follows.
        gvPlots.ActiveFilterString = filter;
        gvPlots.ActiveFilterEnabled = true;
    }

    private void printToolStripMenuItem_Click(object sender, EventArgs e)
    {
        Print();
    }

    /// <summary>
    /// GetFocusedDataRow gives null when no data row has focus, and the cast gives null for any
    /// other row type; both cases show the message instead of printing.
    /// </summary>
    public void Print()
    {
        // Print uses the focused row, while view and approve use the first selected row, so these
        // can differ under multi-select.
        MineModellerData.PegJobRow pr = (gvPlots.GetFocusedDataRow() as MineModellerData.PegJobRow);
        if (pr == null)
        {
            MessageBox.Show("No job selected", "Hmmmm", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        IEditContainerFunctions.PrintPegJobFromRow(pr, dda, this);
    }

    /// <summary>
    /// Disposes the designer container, which owns the context menu; the grid is disposed as a
    /// child control by the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// BeginInit and EndInit bracket the grid, its views and its editors so their settings take
    /// effect together. gvPlots is the main view: read-only, multi-select, with an auto filter row.
    /// Its columns are ordered Setup Peg, Date, BackSightPeg, Plot, Job Type, CreatedBy and
    /// Comment. Comment is an unbound string column, so its values come only from
    /// gvPlots_CustomUnboundColumnData. The approve item's caption comes from StringTable.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPegJobs));
        gridviewCorrespondants = new DevExpress.XtraGrid.Views.Grid.GridView();
        gridColumn5 = new GridColumn();
        gridColumn6 = new GridColumn();
        gridColumn7 = new GridColumn();
        gridColumn8 = new GridColumn();
        gridColumn9 = new GridColumn();
        gridColumn10 = new GridColumn();
        gcPlots = new DevExpress.XtraGrid.GridControl();
        cms = new ContextMenuStrip(components);
        tsmExport = new System.Windows.Forms.ToolStripMenuItem();
        tsmExportCsv = new System.Windows.Forms.ToolStripMenuItem();
        tsmExportExcel = new System.Windows.Forms.ToolStripMenuItem();
        tsmPrintSetupJob = new System.Windows.Forms.ToolStripMenuItem();
        toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        tsmViewPegJob = new System.Windows.Forms.ToolStripMenuItem();
        tsmApprovePegJob = new System.Windows.Forms.ToolStripMenuItem();
        gvPlots = new DevExpress.XtraGrid.Views.Grid.GridView();
        colDateTime = new GridColumn();
        colSetupPeg = new GridColumn();
        colBackSightPeg = new GridColumn();
        colForeSightPeg = new GridColumn();
        colName1 = new GridColumn();
        colCreatedBy = new GridColumn();
        gridColumn11 = new GridColumn();
        repositoryItemMemoEdit1 = new RepositoryItemMemoEdit();
        girdView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
        repositoryItemMemoExEdit1 = new RepositoryItemMemoExEdit();
        ((System.ComponentModel.ISupportInitialize)(gridviewCorrespondants)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(gcPlots)).BeginInit();
        cms.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(gvPlots)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(repositoryItemMemoEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(girdView1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(repositoryItemMemoExEdit1)).BeginInit();
        SuspendLayout();
        // 
        // gridviewCorrespondants
        // 
        gridviewCorrespondants.Columns.AddRange(new GridColumn[] { gridColumn5, gridColumn6, gridColumn7, gridColumn8, gridColumn9, gridColumn10 });
        gridviewCorrespondants.GridControl = gcPlots;
        gridviewCorrespondants.Name = "gridviewCorrespondants";
        gridColumn5.Caption = "Peg";
        gridColumn5.FieldName = "Peg";
        gridColumn5.Name = "gridColumn5";
        gridColumn5.OptionsColumn.AllowGroup = DefaultBoolean.False;
        gridColumn5.OptionsColumn.AllowSort = DefaultBoolean.False;
        gridColumn5.OptionsFilter.AllowAutoFilter = false;
        gridColumn5.OptionsFilter.AllowFilter = false;
        gridColumn5.Visible = true;
        gridColumn5.VisibleIndex = 0;
        gridColumn6.Caption = "omega";
        gridColumn6.DisplayFormat.FormatString = "n6";
        gridColumn6.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
        gridColumn6.FieldName = "omega";
        gridColumn6.Name = "gridColumn6";
        gridColumn6.Visible = true;
        gridColumn6.VisibleIndex = 1;
        gridColumn7.Caption = "phi";
        gridColumn7.DisplayFormat.FormatString = "n6";
        gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
        gridColumn7.FieldName = "phi";
        gridColumn7.Name = "gridColumn7";
        gridColumn7.Visible = true;
        gridColumn7.VisibleIndex = 2;
        gridColumn8.Caption = "rho";
        gridColumn8.DisplayFormat.FormatString = "n6";
        gridColumn8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
        gridColumn8.FieldName = "rho";
        gridColumn8.Name = "gridColumn8";
        gridColumn8.Visible = true;
        gridColumn8.VisibleIndex = 3;
        gridColumn9.Caption = "Descriptor";
        gridColumn9.FieldName = "DescriptorName";
        gridColumn9.Name = "gridColumn9";
        gridColumn9.Visible = true;
        gridColumn9.VisibleIndex = 4;
        gridColumn10.Caption = "Note";
        gridColumn10.FieldName = "Note";
        gridColumn10.Name = "gridColumn10";
        gridColumn10.Visible = true;
        gridColumn10.VisibleIndex = 5;
        // 
        // gcPlots
        // 
        gcPlots.ContextMenuStrip = cms;
        gcPlots.Dock = DockStyle.Fill;
        gcPlots.Location = new Point(0, 0);
        gcPlots.MainView = gvPlots;
        gcPlots.Name = "gcPlots";
        gcPlots.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemMemoEdit1, repositoryItemMemoExEdit1 });
        gcPlots.Size = new Size(382, 281);
        gcPlots.TabIndex = 0;
        gcPlots.ViewCollection.AddRange(new BaseView[] { gvPlots, girdView1, gridviewCorrespondants });
        // 
        // cms
        // 
        cms.Items.AddRange(new ToolStripItem[] { tsmExport, tsmPrintSetupJob, toolStripSeparator1, tsmViewPegJob, tsmApprovePegJob });
        cms.Name = "cms";
        cms.Size = new Size(142, 98);
        // 
        // tsmExport
        // 
        tsmExport.DropDownItems.AddRange(new ToolStripItem[] { tsmExportCsv, tsmExportExcel });
        tsmExport.Image = ImageResources.GetBitmap30();
        tsmExport.Name = "tsmExport";
        tsmExport.Size = new Size(141, 22);
        tsmExport.Text = "&Export";
        // 
        // tsmExportCsv
        // 
        tsmExportCsv.Image = ImageResources.GetBitmap29();
        tsmExportCsv.Name = "tsmExportCsv";
        tsmExportCsv.Size = new Size(101, 22);
        tsmExportCsv.Text = "as Csv";
        tsmExportCsv.Click += new EventHandler(tsmExportCsv_Click);
        // 
        // tsmExportExcel
        // 
        tsmExportExcel.Image = ImageResources.GetBitmap33();
        tsmExportExcel.Name = "tsmExportExcel";
        tsmExportExcel.Size = new Size(101, 22);
        tsmExportExcel.Text = "to Excel";
        tsmExportExcel.Click += new EventHandler(tsmExportToExcel_Click);
        // 
        // tsmPrintSetupJob
        // 
        tsmPrintSetupJob.Image = (Image)resources.GetObject("tsmPrintSetupJob.Image");
        tsmPrintSetupJob.Name = "tsmPrintSetupJob";
        tsmPrintSetupJob.Size = new Size(141, 22);
        tsmPrintSetupJob.Text = "&Print Setup Job";
        tsmPrintSetupJob.Click += new EventHandler(printToolStripMenuItem_Click);
        // 
        // toolStripSeparator1
        // 
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new Size(138, 6);
        // 
        // tsmViewPegJob
        // 
        tsmViewPegJob.Image = ImageResources.GetBitmap27();
        tsmViewPegJob.Name = "tsmViewPegJob";
        tsmViewPegJob.Size = new Size(141, 22);
        tsmViewPegJob.Text = "&View Peg Job..";
        tsmViewPegJob.Click += new EventHandler(tsmViewPegJob_Click);
        // 
        // tsmApprovePegJob
        // 
        tsmApprovePegJob.Image = ImageResources.GetBitmap86();
        tsmApprovePegJob.ImageTransparentColor = Color.Fuchsia;
        tsmApprovePegJob.Name = "tsmApprovePegJob";
        tsmApprovePegJob.Size = new Size(141, 22);
        tsmApprovePegJob.Text = StringTable.ip(-1571745243);
        tsmApprovePegJob.Click += new EventHandler(tsmApprovePegJob_Click);
        // 
        // gvPlots
        // 
        gvPlots.Columns.AddRange(new GridColumn[] { colDateTime, colSetupPeg, colBackSightPeg, colForeSightPeg, colName1, colCreatedBy, gridColumn11 });
        gvPlots.GridControl = gcPlots;
        gvPlots.Name = "gvPlots";
        gvPlots.OptionsBehavior.AllowIncrementalSearch = true;
        gvPlots.OptionsBehavior.ReadOnly = true;
        gvPlots.OptionsDetail.AllowExpandEmptyDetails = true;
        gvPlots.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
        gvPlots.OptionsDetail.EnableDetailToolTip = true;
        gvPlots.OptionsDetail.SmartDetailHeight = true;
        gvPlots.OptionsFilter.UseNewCustomFilterDialog = true;
        gvPlots.OptionsNavigation.EnterMoveNextColumn = true;
        gvPlots.OptionsSelection.MultiSelect = true;
        gvPlots.OptionsView.EnableAppearanceEvenRow = true;
        gvPlots.OptionsView.EnableAppearanceOddRow = true;
        gvPlots.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
        gvPlots.OptionsView.ShowAutoFilterRow = true;
        gvPlots.ViewCaption = "Plots";
        gvPlots.MasterRowExpanding += new MasterRowCanExpandEventHandler(gvPlots_MasterRowExpanding);
        gvPlots.MasterRowGetLevelDefaultView += new MasterRowGetLevelDefaultViewEventHandler(gvPlots_MasterRowGetLevelDefaultView);
        gvPlots.MasterRowGetChildList += new MasterRowGetChildListEventHandler(gvPlots_MasterRowGetChildList);
        gvPlots.MasterRowGetRelationName += new MasterRowGetRelationNameEventHandler(gvPlots_MasterRowGetRelationName);
        gvPlots.MasterRowGetRelationDisplayCaption += new MasterRowGetRelationNameEventHandler(gvPlots_MasterRowGetRelationDisplayCaption);
        gvPlots.CustomUnboundColumnData += new CustomColumnDataEventHandler(gvPlots_CustomUnboundColumnData);
        // 
        // colDateTime
        // 
        colDateTime.Caption = "Date";
        colDateTime.FieldName = "DateTime";
        colDateTime.Name = "colDateTime";
        colDateTime.Visible = true;
        colDateTime.VisibleIndex = 1;
        // 
        // colSetupPeg
        // 
        colSetupPeg.Caption = "Setup Peg";
        colSetupPeg.FieldName = "SetupPeg";
        colSetupPeg.Name = "colSetupPeg";
        colSetupPeg.Visible = true;
        colSetupPeg.VisibleIndex = 0;
        // 
        // colBackSightPeg
        // 
        colBackSightPeg.Caption = "BackSightPeg";
        colBackSightPeg.FieldName = "BackSightPeg";
        colBackSightPeg.Name = "colBackSightPeg";
        colBackSightPeg.Visible = true;
        colBackSightPeg.VisibleIndex = 2;
        // 
        // colForeSightPeg
        // 
        colForeSightPeg.Caption = "Plot";
        colForeSightPeg.FieldName = "ForeSightPeg";
        colForeSightPeg.Name = "colForeSightPeg";
        colForeSightPeg.Visible = true;
        colForeSightPeg.VisibleIndex = 3;
        // 
        // colName1
        // 
        colName1.Caption = "Job Type";
        colName1.FieldName = "Name";
        colName1.Name = "colName1";
        colName1.Visible = true;
        colName1.VisibleIndex = 4;
        // 
        // colCreatedBy
        // 
        colCreatedBy.Caption = "CreatedBy";
        colCreatedBy.FieldName = "CreatedBy";
        colCreatedBy.Name = "colCreatedBy";
        colCreatedBy.Visible = true;
        colCreatedBy.VisibleIndex = 5;
        // 
        // gridColumn11
        // 
        gridColumn11.Caption = "Comment";
        gridColumn11.ColumnEdit = repositoryItemMemoExEdit1;
        gridColumn11.FieldName = "Comment";
        gridColumn11.Name = "gridColumn11";
        gridColumn11.UnboundType = DevExpress.Data.UnboundColumnType.String;
        gridColumn11.Visible = true;
        gridColumn11.VisibleIndex = 6;
        // 
        // repositoryItemMemoEdit1
        // 
        repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
        // 
        // girdView1
        // 
        girdView1.GridControl = gcPlots;
        girdView1.Name = "girdView1";
        // 
        // repositoryItemMemoExEdit1
        // 
        repositoryItemMemoExEdit1.AutoHeight = false;
        repositoryItemMemoExEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        repositoryItemMemoExEdit1.Name = "repositoryItemMemoExEdit1";
        // 
        // ucPegJobs
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(gcPlots);
        Name = "ucPegJobs";
        Size = new Size(382, 281);
        ((System.ComponentModel.ISupportInitialize)(gridviewCorrespondants)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(gcPlots)).EndInit();
        cms.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(gvPlots)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(repositoryItemMemoEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(girdView1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(repositoryItemMemoExEdit1)).EndInit();
        ResumeLayout(false);
    }
}
}

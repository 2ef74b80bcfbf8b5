/*
 * Edits a single join job: the user names a start station and an end station, or picks points in
 * the graphics view, and the six coordinate boxes carry those coordinates into the job through
 * data bindings. SetContainer must run before the station boxes, pick boxes or most buttons are
 * used. It stores the container they call and fills both station lists with approved pegs. Each
 * change of station or picked point redraws one shared line element, joinLine, from the job's
 * start point to its end point. The toolbar zooms to the join, loads a filled Word template into a
 * read-only preview, clears that preview and prints the job.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PegRow = BrireLix.Survey.MineModellerDAL.MineModellerData.PegRow;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModeller.Properties;
using BrireLix.Survey.TemplateManager;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;

using Syncfusion.DocIO.DLS;

using DevExpress.XtraRichEdit;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Editor for one join job between two stations. The six coordinate boxes are bound to the job,
    /// so the job's start and end points follow what the boxes show.
    /// </summary>
    public class ucJoin : UserControl, IEditorDocument
    {
        #region Fields
        /// <summary>
        /// Set only by SetContainer. The station, pick, drawing and template code read it without a
        /// null check, so SetContainer has to run first.
        /// </summary>
        IEditContainer container;

        /// <summary>
        /// The single line drawn for this join. It is null until the first redraw, is swapped for a
        /// new element on each redraw, and goes back to null when removeJoinGraphics succeeds.
        /// </summary>
        IGraphicElement joinLine;

        System.ComponentModel.IContainer components;
        Panel toolStrip;
        Panel headerPanel;
        Label headerLbl;
        Button btnSave;
        TableLayoutPanel tableLayoutPanel1;
        Label label2;
        Label label3;
        Label label4;
        NumericUpDown endZUpDown;
        NumericUpDown endYUpDown;
        NumericUpDown endXUpDown;
        NumericUpDown startZUpDown;
        NumericUpDown startYUpDown;
        NumericUpDown startXUpDown;
        Label label7;
        Label label8;
        Label label9;
        Button btnRefresh;
        DevExpress.XtraEditors.ComboBoxEdit endCbo;
        DevExpress.XtraEditors.ComboBoxEdit startCbo;
        CheckBox startMouse;
        CheckBox endMouse;
        Label sourceLabel;
        RichEditControl richEditControl1;
        Button btnSaveAs;
        ToolTip toolTip1;
        Button btnTemplate;
        Button printBttn;

        /// <summary>
        /// Starts as an empty job so the constructor's bindings have a source before any job is
        /// assigned through Job.
        /// </summary>
        JoinJob mJoinJob = new JoinJob();
        #endregion

        #region Constructor

        public ucJoin()
        {
            InitializeComponent();

            // OnPropertyChanged writes each change straight into the job's point. Each box is
            // limited to ±1,000,000,000 with 3 decimals, and NumericUpDown throws if Value is set
            // outside that range.
            startXUpDown.DataBindings.Add("Value", mJoinJob, "SStartX", true, DataSourceUpdateMode.OnPropertyChanged);
            startYUpDown.DataBindings.Add("Value", mJoinJob, "SStartY", true, DataSourceUpdateMode.OnPropertyChanged);
            startZUpDown.DataBindings.Add("Value", mJoinJob, "StartZ", true, DataSourceUpdateMode.OnPropertyChanged);
            endXUpDown.DataBindings.Add("Value", mJoinJob, "SEndX", true, DataSourceUpdateMode.OnPropertyChanged);
            endYUpDown.DataBindings.Add("Value", mJoinJob, "SEndY", true, DataSourceUpdateMode.OnPropertyChanged);
            endZUpDown.DataBindings.Add("Value", mJoinJob, "EndZ", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Some handlers have names that differ from their buttons: Refresh calls zoomBttn_Click,
        /// the button labelled Clear (btnSaveAs) calls clearBttn_Click, and Load Template calls
        /// loadBttn_Click. In the table, row 0 holds headings, row 1 the start station and row 2
        /// the end station. The columns run label, station combo, pick box, an empty column, then
        /// Y, X and Z, so Y sits to the left of X.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolStrip = new Panel();
            printBttn = new Button();
            btnSave = new Button();
            btnSaveAs = new Button();
            btnRefresh = new Button();
            btnTemplate = new Button();
            headerPanel = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            endZUpDown = new NumericUpDown();
            endYUpDown = new NumericUpDown();
            endXUpDown = new NumericUpDown();
            startZUpDown = new NumericUpDown();
            startYUpDown = new NumericUpDown();
            startXUpDown = new NumericUpDown();
            label3 = new Label();
            label2 = new Label();
            label4 = new Label();
            label7 = new Label();
            label8 = new Label();
            label9 = new Label();
            endCbo = new DevExpress.XtraEditors.ComboBoxEdit();
            startCbo = new DevExpress.XtraEditors.ComboBoxEdit();
            startMouse = new CheckBox();
            endMouse = new CheckBox();
            sourceLabel = new Label();
            headerLbl = new Label();
            richEditControl1 = new RichEditControl();
            toolTip1 = new ToolTip(components);
            toolStrip.SuspendLayout();
            headerPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)endZUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)endYUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)endXUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)startZUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)startYUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)startXUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)endCbo.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)startCbo.Properties).BeginInit();
            SuspendLayout();
            // 
            // toolStrip
            // 
            toolStrip.Controls.Add(printBttn);
            toolStrip.Controls.Add(btnSave);
            toolStrip.Controls.Add(btnSaveAs);
            toolStrip.Controls.Add(btnRefresh);
            toolStrip.Controls.Add(btnTemplate);
            toolStrip.Dock = DockStyle.Bottom;
            toolStrip.Location = new Point(0, 690);
            toolStrip.Margin = new Padding(6);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(873, 56);
            toolStrip.TabIndex = 1;
            // 
            // printBttn
            // 
            printBttn.Image = ImageResources.GetBitmap76();
            printBttn.Location = new Point(237, 6);
            printBttn.Margin = new Padding(6);
            printBttn.Name = "printBttn";
            printBttn.Size = new Size(110, 44);
            printBttn.TabIndex = 2;
            printBttn.Text = "&Print";
            printBttn.TextImageRelation = TextImageRelation.ImageBeforeText;
            printBttn.UseVisualStyleBackColor = true;
            printBttn.Click += printBttn_Click;
            // 
            // btnSave
            // 
            btnSave.Image = ImageResources.GetBitmap34();
            btnSave.Location = new Point(6, 6);
            btnSave.Margin = new Padding(6);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(110, 44);
            btnSave.TabIndex = 0;
            btnSave.Text = "Save";
            btnSave.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip1.SetToolTip(btnSave, "Saves this Join job ready for processing.");
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += saveBttn_Click;
            // 
            // btnSaveAs
            // 
            btnSaveAs.Image = ImageResources.GetBitmap15();
            btnSaveAs.Location = new Point(358, 6);
            btnSaveAs.Margin = new Padding(6);
            btnSaveAs.Name = "btnSaveAs";
            btnSaveAs.Size = new Size(110, 44);
            btnSaveAs.TabIndex = 3;
            btnSaveAs.Text = "Clear";
            btnSaveAs.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip1.SetToolTip(btnSaveAs, "Removes this join job from view but the data remains in the database");
            btnSaveAs.UseVisualStyleBackColor = true;
            btnSaveAs.Click += clearBttn_Click;
            // 
            // btnRefresh
            // 
            btnRefresh.Image = ImageResources.GetBitmap89();
            btnRefresh.Location = new Point(121, 6);
            btnRefresh.Margin = new Padding(6);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(110, 44);
            btnRefresh.TabIndex = 1;
            btnRefresh.Text = "&Refresh";
            btnRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip1.SetToolTip(btnRefresh, "Redraws drawing objects and refreshes entity information");
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += zoomBttn_Click;
            // 
            // btnTemplate
            // 
            btnTemplate.Image = ImageResources.GetBitmap12();
            btnTemplate.Location = new Point(479, 6);
            btnTemplate.Margin = new Padding(6);
            btnTemplate.Name = "btnTemplate";
            btnTemplate.Size = new Size(156, 44);
            btnTemplate.TabIndex = 4;
            btnTemplate.Text = "Load Template";
            btnTemplate.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip1.SetToolTip(btnTemplate, "Load a join template saved in a Word file");
            btnTemplate.UseVisualStyleBackColor = true;
            btnTemplate.Click += loadBttn_Click;
            // 
            // headerPanel
            // 
            headerPanel.Controls.Add(tableLayoutPanel1);
            headerPanel.Controls.Add(headerLbl);
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Location = new Point(0, 0);
            headerPanel.Margin = new Padding(6);
            headerPanel.Name = "headerPanel";
            headerPanel.Size = new Size(873, 180);
            headerPanel.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 7;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(endZUpDown, 6, 2);
            tableLayoutPanel1.Controls.Add(endYUpDown, 4, 2);
            tableLayoutPanel1.Controls.Add(endXUpDown, 5, 2);
            tableLayoutPanel1.Controls.Add(startZUpDown, 6, 1);
            tableLayoutPanel1.Controls.Add(startYUpDown, 4, 1);
            tableLayoutPanel1.Controls.Add(startXUpDown, 5, 1);
            tableLayoutPanel1.Controls.Add(label3, 1, 0);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(label4, 0, 2);
            tableLayoutPanel1.Controls.Add(label7, 5, 0);
            tableLayoutPanel1.Controls.Add(label8, 4, 0);
            tableLayoutPanel1.Controls.Add(label9, 6, 0);
            tableLayoutPanel1.Controls.Add(endCbo, 1, 2);
            tableLayoutPanel1.Controls.Add(startCbo, 1, 1);
            tableLayoutPanel1.Controls.Add(startMouse, 2, 1);
            tableLayoutPanel1.Controls.Add(endMouse, 2, 2);
            tableLayoutPanel1.Controls.Add(sourceLabel, 2, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 36);
            tableLayoutPanel1.Margin = new Padding(6);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            tableLayoutPanel1.Size = new Size(873, 144);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // endZUpDown
            // 
            endZUpDown.DecimalPlaces = 3;
            endZUpDown.Location = new Point(723, 79);
            endZUpDown.Margin = new Padding(6);
            endZUpDown.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            endZUpDown.Minimum = new decimal(new int[] { 1000000000, 0, 0, int.MinValue });
            endZUpDown.Name = "endZUpDown";
            endZUpDown.Size = new Size(139, 29);
            endZUpDown.TabIndex = 16;
            // 
            // endYUpDown
            // 
            endYUpDown.DecimalPlaces = 3;
            endYUpDown.Location = new Point(421, 79);
            endYUpDown.Margin = new Padding(6);
            endYUpDown.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            endYUpDown.Minimum = new decimal(new int[] { 1000000000, 0, 0, int.MinValue });
            endYUpDown.Name = "endYUpDown";
            endYUpDown.Size = new Size(139, 29);
            endYUpDown.TabIndex = 14;
            // 
            // endXUpDown
            // 
            endXUpDown.DecimalPlaces = 3;
            endXUpDown.Location = new Point(572, 79);
            endXUpDown.Margin = new Padding(6);
            endXUpDown.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            endXUpDown.Minimum = new decimal(new int[] { 1000000000, 0, 0, int.MinValue });
            endXUpDown.Name = "endXUpDown";
            endXUpDown.Size = new Size(139, 29);
            endXUpDown.TabIndex = 15;
            // 
            // startZUpDown
            // 
            startZUpDown.DecimalPlaces = 3;
            startZUpDown.Location = new Point(723, 31);
            startZUpDown.Margin = new Padding(6);
            startZUpDown.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            startZUpDown.Minimum = new decimal(new int[] { 1000000000, 0, 0, int.MinValue });
            startZUpDown.Name = "startZUpDown";
            startZUpDown.Size = new Size(139, 29);
            startZUpDown.TabIndex = 10;
            // 
            // startYUpDown
            // 
            startYUpDown.DecimalPlaces = 3;
            startYUpDown.Location = new Point(421, 31);
            startYUpDown.Margin = new Padding(6);
            startYUpDown.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            startYUpDown.Minimum = new decimal(new int[] { 1000000000, 0, 0, int.MinValue });
            startYUpDown.Name = "startYUpDown";
            startYUpDown.Size = new Size(139, 29);
            startYUpDown.TabIndex = 8;
            // 
            // startXUpDown
            // 
            startXUpDown.DecimalPlaces = 3;
            startXUpDown.Location = new Point(572, 31);
            startXUpDown.Margin = new Padding(6);
            startXUpDown.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            startXUpDown.Minimum = new decimal(new int[] { 1000000000, 0, 0, int.MinValue });
            startXUpDown.Name = "startXUpDown";
            startXUpDown.Size = new Size(139, 29);
            startXUpDown.TabIndex = 9;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(77, 0);
            label3.Margin = new Padding(6, 0, 6, 0);
            label3.Name = "label3";
            label3.Size = new Size(97, 25);
            label3.TabIndex = 0;
            label3.Text = "Station ID";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = DockStyle.Fill;
            label2.Location = new Point(6, 25);
            label2.Margin = new Padding(6, 0, 6, 0);
            label2.Name = "label2";
            label2.Size = new Size(59, 48);
            label2.TabIndex = 5;
            label2.Text = "Start:";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Dock = DockStyle.Fill;
            label4.Location = new Point(6, 73);
            label4.Margin = new Padding(6, 0, 6, 0);
            label4.Name = "label4";
            label4.Size = new Size(59, 48);
            label4.TabIndex = 11;
            label4.Text = "End:";
            label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(572, 0);
            label7.Margin = new Padding(6, 0, 6, 0);
            label7.Name = "label7";
            label7.Size = new Size(26, 25);
            label7.TabIndex = 3;
            label7.Text = "X";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(421, 0);
            label8.Margin = new Padding(6, 0, 6, 0);
            label8.Name = "label8";
            label8.Size = new Size(25, 25);
            label8.TabIndex = 2;
            label8.Text = "Y";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(723, 0);
            label9.Margin = new Padding(6, 0, 6, 0);
            label9.Name = "label9";
            label9.Size = new Size(24, 25);
            label9.TabIndex = 4;
            label9.Text = "Z";
            // 
            // endCbo
            // 
            endCbo.Location = new Point(77, 79);
            endCbo.Margin = new Padding(6);
            endCbo.Name = "endCbo";
            endCbo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            endCbo.Size = new Size(271, 36);
            endCbo.TabIndex = 12;
            endCbo.Leave += endCbo_Leave;
            // 
            // startCbo
            // 
            startCbo.Location = new Point(77, 31);
            startCbo.Margin = new Padding(6);
            startCbo.Name = "startCbo";
            startCbo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            startCbo.Size = new Size(271, 36);
            startCbo.TabIndex = 6;
            startCbo.Leave += startCbo_Leave;
            // 
            // startMouse
            // 
            startMouse.AutoSize = true;
            startMouse.CheckAlign = ContentAlignment.MiddleCenter;
            startMouse.Location = new Point(360, 31);
            startMouse.Margin = new Padding(6);
            startMouse.Name = "startMouse";
            startMouse.Size = new Size(22, 21);
            startMouse.TabIndex = 7;
            startMouse.UseVisualStyleBackColor = true;
            startMouse.CheckedChanged += startMouse_CheckedChanged;
            // 
            // endMouse
            // 
            endMouse.AutoSize = true;
            endMouse.CheckAlign = ContentAlignment.MiddleCenter;
            endMouse.Location = new Point(360, 79);
            endMouse.Margin = new Padding(6);
            endMouse.Name = "endMouse";
            endMouse.Size = new Size(22, 21);
            endMouse.TabIndex = 13;
            endMouse.UseVisualStyleBackColor = true;
            endMouse.CheckedChanged += endMouse_CheckedChanged;
            // 
            // sourceLabel
            // 
            sourceLabel.AutoSize = true;
            sourceLabel.Location = new Point(360, 0);
            sourceLabel.Margin = new Padding(6, 0, 6, 0);
            sourceLabel.Name = "sourceLabel";
            sourceLabel.Size = new Size(49, 25);
            sourceLabel.TabIndex = 1;
            sourceLabel.Text = "From:";
            // 
            // headerLbl
            // 
            headerLbl.Dock = DockStyle.Top;
            headerLbl.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            headerLbl.Location = new Point(0, 0);
            headerLbl.Margin = new Padding(6, 0, 6, 0);
            headerLbl.Name = "headerLbl";
            headerLbl.Size = new Size(873, 36);
            headerLbl.TabIndex = 0;
            headerLbl.Text = "Join Definition Editor";
            headerLbl.TextAlign = ContentAlignment.TopCenter;
            // 
            // richEditControl1
            // 
            richEditControl1.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            richEditControl1.Dock = DockStyle.Fill;
            richEditControl1.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            richEditControl1.Location = new Point(0, 180);
            richEditControl1.Margin = new Padding(6);
            richEditControl1.Name = "richEditControl1";
            richEditControl1.Options.Behavior.Printing = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
            richEditControl1.Options.Behavior.SaveAs = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
            richEditControl1.Options.Behavior.ShowPopupMenu = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
            richEditControl1.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            richEditControl1.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            richEditControl1.ReadOnly = true;
            richEditControl1.Size = new Size(873, 510);
            richEditControl1.TabIndex = 2;
            toolTip1.SetToolTip(richEditControl1, "Shows the join definition as word in a text file.");
            richEditControl1.Views.PrintLayoutView.PageHorizontalAlignment = DevExpress.XtraRichEdit.RichEditPageHorizontalAlignment.Left;
            // 
            // ucJoin
            // 
            AutoScaleDimensions = new SizeF(11F, 24F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(richEditControl1);
            Controls.Add(headerPanel);
            Controls.Add(toolStrip);
            Margin = new Padding(6);
            Name = "ucJoin";
            Size = new Size(873, 746);
            toolStrip.ResumeLayout(false);
            headerPanel.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)endZUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)endYUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)endXUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)startZUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)startYUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)startXUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)endCbo.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)startCbo.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Override Functions
        protected override void Dispose(bool disposing)
        {
            // The only thing added to components here is the tooltip, so this releases it before
            // the base control disposes its child controls.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region IEditContainer Members

        public bool Close()
        {
            // Close, Save and CanClose always report success, so the container never waits on this
            // editor.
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
        /// Print requests from the container take the same path as the Print button.
        /// </summary>
        public void Print()
        {
            print();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// This handler writes nothing to the job itself. It asks the container to clear its
        /// current editor and removes the drawn join line only if that returns true. With no
        /// container set it does nothing.
        /// </summary>
        void saveBttn_Click(object sender, EventArgs e)
        {
            // Graphics are removed only when the container accepts clearing the current editor.
            if (container != null && container.SetCurrentEditor(null))
            {
                removeJoinGraphics();
            }
        }
        #endregion

        #region Load Source

        /// <summary>
        /// Stores the container and fills both station lists from its approved pegs.
        /// </summary>
        public void SetContainer(IEditContainer ic)
        {
            container = ic;

            // The wait cursor covers the peg scan below and is reset at the end of the method.
            Cursor.Current = Cursors.WaitCursor;
            if (!Cacheing.Cache.ContainsKey("PegSelectCache"))
            {
                // Sorting is off while adding so each Add does not re-sort; it is turned on once
                // the list is complete.
                startCbo.Properties.Sorted = false;

                // Only rows the container reports as approved are added, with surrounding spaces
                // trimmed. For example, approved IDs " P1 " and "A2" plus an unapproved "B3" give
                // the sorted list "A2", "P1".
                foreach (PegRow r in ic.Data.Peg.Rows)
                {
                    if (container.IsPegApproved(r))
                    {
                        startCbo.Properties.Items.Add(r.PegID.Trim());
                    }
                }
                startCbo.Properties.Sorted = true;

                // The first control caches its Properties object, and later controls copy from it
                // with Assign. The approved-peg list is therefore built once per cache lifetime,
                // and pegs approved later will not appear until that cache entry is removed.
                Cacheing.Cache["PegSelectCache"] = startCbo.Properties;
            }
            else
            {
                // Assign copies the cached list and settings into this control's own Properties,
                // so later editors skip the scan of the peg table.
                startCbo.Properties.Assign(Cacheing.Cache["PegSelectCache"] as DevExpress.XtraEditors.Repository.RepositoryItem);
            }
            // The end list is copied from the start list, so both offer the same approved pegs.
            endCbo.Properties.Assign(startCbo.Properties);
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Public Accessors
        /// <summary>
        /// Getting returns the job the boxes are bound to; setting moves the whole editor onto a
        /// new job.
        /// </summary>
        public JoinJob Job
        {
            get { return mJoinJob; }
            set
            {
                mJoinJob = value;
                // A null job is stored as is, but the station text and the bindings are left
                // pointing at the previous job.
                if (mJoinJob != null)
                {
                    // Only the names are copied here; the boxes take their values from the new job
                    // through the bindings below.
                    startCbo.Text = mJoinJob.StartPointName;
                    endCbo.Text = mJoinJob.EndPointName;

                    // Old bindings are cleared first: WinForms throws when a second binding is
                    // added for the same property. Otherwise the boxes would also stay tied to the
                    // previous job object.
                    startXUpDown.DataBindings.Clear();
                    startYUpDown.DataBindings.Clear();
                    startZUpDown.DataBindings.Clear();
                    startXUpDown.DataBindings.Add("Value", mJoinJob, "SStartX", true, DataSourceUpdateMode.OnPropertyChanged);
                    startYUpDown.DataBindings.Add("Value", mJoinJob, "SStartY", true, DataSourceUpdateMode.OnPropertyChanged);
                    startZUpDown.DataBindings.Add("Value", mJoinJob, "StartZ", true, DataSourceUpdateMode.OnPropertyChanged);

                    endXUpDown.DataBindings.Clear();
                    endYUpDown.DataBindings.Clear();
                    endZUpDown.DataBindings.Clear();
                    endXUpDown.DataBindings.Add("Value", mJoinJob, "SEndX", true, DataSourceUpdateMode.OnPropertyChanged);
                    endYUpDown.DataBindings.Add("Value", mJoinJob, "SEndY", true, DataSourceUpdateMode.OnPropertyChanged);
                    endZUpDown.DataBindings.Add("Value", mJoinJob, "EndZ", true, DataSourceUpdateMode.OnPropertyChanged);
                }
            }
        }
        #endregion

        #region User Interface
        void startCbo_Leave(object sender, EventArgs e)
        {
            // The lookup uses the trimmed text while the stored name keeps the text as typed, so "
            // P1 " finds peg P1 but is saved as the name " P1 ".
            PegRow row = container.LookupApprovedPeg(startCbo.Text.Trim());
            // The typed name is stored even when it matches no approved peg. In that case the
            // boxes are unlocked so coordinates can be typed in by hand.
            mJoinJob.StartPointName = startCbo.Text;
            if (row != null)
            {
                Peg p = PegServices.FromRow(row);
                // Setting Value pushes the peg's coordinates into the job through the binding. The
                // boxes are then locked so they cannot drift from the approved peg.
                startXUpDown.Value = (Decimal)p.SX;
                startYUpDown.Value = (Decimal)p.SY;
                // X and Y come from the peg built from the row, while Z is read straight from the
                // row.
                startZUpDown.Value = (Decimal)row.Z;
                startXUpDown.Enabled = false;
                startYUpDown.Enabled = false;
                startZUpDown.Enabled = false;
            }
            else
            {
                // A failed lookup also unlocks boxes that an earlier match had locked, and they
                // keep the coordinates they last held.
                startXUpDown.Enabled = true;
                startYUpDown.Enabled = true;
                startZUpDown.Enabled = true;
            }
            // The line is redrawn whether or not a peg was found.
            updateGraphics();
        }

        void endCbo_Leave(object sender, EventArgs e)
        {
            // Mirrors startCbo_Leave for the end station: trimmed lookup, untrimmed name, lock on
            // a match, unlock otherwise, then redraw.
            PegRow row = container.LookupApprovedPeg(endCbo.Text.Trim());
            mJoinJob.EndPointName = endCbo.Text;
            if (row != null)
            {
                Peg p = PegServices.FromRow(row);
                endXUpDown.Value = (Decimal)p.SX;
                endYUpDown.Value = (Decimal)p.SY;
                endZUpDown.Value = (Decimal)row.Z;
                endXUpDown.Enabled = false;
                endYUpDown.Enabled = false;
                endZUpDown.Enabled = false;
            }
            else
            {
                endXUpDown.Enabled = true;
                endYUpDown.Enabled = true;
                endZUpDown.Enabled = true;
            }
            updateGraphics();
        }

        private void updateGraphics()
        {
            // The line runs from the job's StartPoint to its EndPoint, which follow the boxes
            // through the bindings, so this must run after any box values are set.
            updateGraphics(ref joinLine, new LineStringZ(new SPoint3D[] { mJoinJob.StartPoint, mJoinJob.EndPoint }));
            // The active view is refreshed after each change so the new line shows at once.
            container.Graphics.Refresh(Settings.GetInstance().ActiveView);
        }

        private void disposeOf(ref IGraphicElement elem)
        {
            if (elem != null)
            {
                // Failures are swallowed. If RemoveElement throws, elem stays non-null and is
                // retried on the next call.
                try
                {
                    container.Graphics.RemoveElement(elem);
                    elem.Dispose();
                    elem = null;
                }
                catch { }
            }
        }

        private void removeJoinGraphics()
        {
            // If removal fails, joinLine stays set, and the view is still refreshed.
            disposeOf(ref joinLine);

            container.Graphics.Refresh(Settings.GetInstance().ActiveView);
        }

        private void updateGraphics(ref IGraphicElement elem, Geometry geom)
        {
            // A null geometry leaves any existing line in place.
            if (geom.IsNull) return;

            if (elem == null)
            {
                elem = container.Graphics.CreateElement(geom, null);
            }
            else
            {
                // The new element is created before the old one is replaced. If ReplaceElement
                // throws, the new one is added on its own. The old element is disposed either way,
                // so elem always ends up holding the new line.
                IGraphicElement ng = container.Graphics.CreateElement(geom, null);
                bool failed = false;
                try
                {
                    container.Graphics.ReplaceElement(elem, ng);
                }
                catch (Exception)
                {
                    failed = true;
                }

                if (failed)
                {
                    container.Graphics.AddElement(ng);
                }
                elem.Dispose();
                elem = ng;
            }
        }

        private void zoomBttn_Click(object sender, EventArgs e)
        {
            // The view is padded by a factor of 0.30 around the join's bounds so both ends sit
            // inside the frame rather than on its edge.
            BoundingBox bb = mJoinJob.Bounds.ExpandByFactor(0.30);
            // This zoom to the job's padded bounds is the handler's only action.
            container.Graphics.ZoomTo(Settings.GetInstance().ActiveView, bb.Lower.X, bb.Lower.Y, bb.Lower.Z, bb.Upper.X, bb.Upper.Y, bb.Upper.Z);
        }
        #endregion

        #region Mouse Point Selection
        private void startMouse_CheckedChanged(object sender, EventArgs e)
        {
            // Only one pick mode is active at a time. Unchecking the other box runs its handler
            // first, which turns point events off; the lines below then set them again.
            if (startMouse.Checked && endMouse.Checked) endMouse.Checked = false;
            if (startMouse.Checked)
            {
                // The prompt and callback go to the graphics view, which calls
                // graphicsMousePointSelection when a point is clicked.
                container.Graphics.EnablePointEvents("Pick start point", new PointEventDelegate(graphicsMousePointSelection), null);
            }
            else
            {
                // An empty prompt and a null callback turn point picking off.
                container.Graphics.EnablePointEvents(string.Empty, null, null);
            }
        }

        private void endMouse_CheckedChanged(object sender, EventArgs e)
        {
            // Same one-at-a-time rule as startMouse_CheckedChanged, with the roles swapped.
            if (endMouse.Checked && startMouse.Checked) startMouse.Checked = false;
            if (endMouse.Checked)
            {
                container.Graphics.EnablePointEvents("Pick end point", new PointEventDelegate(graphicsMousePointSelection), null);
            }
            else
            {
                container.Graphics.EnablePointEvents(string.Empty, null, null);
            }
        }

        private void graphicsMousePointSelection(IGraphics sender, PointEventArgs e)
        {
            // A Peg is built from the clicked X and Y only to obtain its SX/SY values. Z is taken
            // from the click as is.
            Peg peg = new Peg()
            {
                X = e.X,
                Y = e.Y,
                Z = e.Z,
            };

            // Start takes precedence, and the return below stops a click from also filling the end
            // point.
            if (startMouse.Checked)
            {
                startXUpDown.Value = Convert.ToDecimal(peg.SX);
                startYUpDown.Value = Convert.ToDecimal(peg.SY);
                startZUpDown.Value = Convert.ToDecimal(e.Z);

                // This text replaces the station name in the box; no peg lookup is run here, so
                // the boxes stay editable.
                startCbo.Text = "Click Table";
                // Unchecking fires CheckedChanged, which turns point events off, so each pick
                // takes a single click.
                startMouse.Checked = false;
                updateGraphics();
                return;
            }
            // Reached only when the start pick is off, and handled the same way as the start
            // branch.
            if (endMouse.Checked)
            {
                endXUpDown.Value = Convert.ToDecimal(peg.SX);
                endYUpDown.Value = Convert.ToDecimal(peg.SY);
                endZUpDown.Value = Convert.ToDecimal(e.Z);
                endCbo.Text = "Click Table";
                endMouse.Checked = false;
                updateGraphics();
            }
        }
        #endregion

        #region Save and Load
        private void clearBttn_Click(object sender, EventArgs e)
        {
            // Only the preview text is cleared; the job and its drawn line are left as they are.
            richEditControl1.Text = string.Empty;
        }

        private void loadBttn_Click(object sender, EventArgs e)
        {
            // When GetTemplate gives back null, nothing is appended and the preview is unchanged.
            WordDocument wd = TemplateFunctions.GetTemplate(container, "Join");
            if (wd != null)
            {
                // The filler turns the Word template into RTF text filled from the current job.
                TemplateFiller tf = new TemplateFiller(wd);

                // The filled template is appended, so loading twice shows it twice until Clear
                // empties the preview.
                richEditControl1.Document.AppendRtfText(tf.GetRtfText(mJoinJob));
            }
        }

        private void printBttn_Click(object sender, EventArgs e)
        {
            print();
        }

        private void print()
        {
            // Printing uses the job and its description, not the preview text shown in the
            // control.
            IEditContainerFunctions.PrintJobAsRtf("Join", mJoinJob, mJoinJob.Description, container, this);
        }
        #endregion
    }
}

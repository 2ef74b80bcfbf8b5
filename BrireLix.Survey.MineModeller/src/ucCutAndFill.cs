// The cut and fill screen that ucMain opens, written over 027's CutAndFillJob (the first commit holds the job, not the screen):
// the new and base surfaces and the perimeter come from the drawing's selection, the cell size is typed;
// Calculate runs the job on its default levels, made afresh each time, and shows the cut and fill of each level and their totals.
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// An editor panel built around one CutAndFillJob: the grids are bound straight to the job's
    /// lists, so any change made to those lists here is followed by RefreshDataSource or by
    /// assigning Job again, or the grids keep showing the old rows.
    /// </summary>
    public class ucCutAndFill : UserControl, IEditorDocument
    {
        private IEditContainer container;
        /// <summary>
        /// Replaced through the Job setter, never directly, so the cell size box, grid bindings and
        /// labels stay in step with it.
        /// </summary>
        private CutAndFillJob job = new CutAndFillJob();

        /// <summary>
        /// A job whose CellSize falls outside 0.01 to 100000 makes the Job setter throw when it
        /// assigns Value.
        /// </summary>
        private readonly NumericUpDown txtCellSize = new NumericUpDown { DecimalPlaces = 2, Minimum = 0.01M, Maximum = 100000 };
        /// <summary>
        /// Field names must match the item properties they show, because GridColumn.FieldName binds
        /// by name.
        /// </summary>
        private readonly GridControl newSurfaces = JobGrid("ID", "Area");
        private readonly GridControl baseSurfaces = JobGrid("ID", "Area");
        private readonly GridControl levels = JobGrid("From", "To", "Cut", "Fill");
        private readonly Label txtPerimeter = new Label { AutoSize = true };
        private readonly Label txtTotals = new Label { Dock = DockStyle.Bottom, Height = 20 };

        public ucCutAndFill()
        {
            var tabs = new TabControl { Dock = DockStyle.Fill };
            AddPage(tabs, "New Surfaces", newSurfaces);
            AddPage(tabs, "Base Surfaces", baseSurfaces);
            AddPage(tabs, "Levels", levels);
            var options = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            options.Controls.AddRange(new Control[] { new Label { Text = "Cell size", AutoSize = true }, txtCellSize,
                JobButton("Add New Surfaces", (s, e) => AddSurfaces(job.NewSurfaces, newSurfaces)),
                JobButton("Add Base Surfaces", (s, e) => AddSurfaces(job.BaseSurfaces, baseSurfaces)),
                JobButton("Set Perimeter", btnPerimeter_Click), txtPerimeter, JobButton("Clear", btnClear_Click),
                JobButton("Calculate", btnCalculate_Click), JobButton("Close", (s, e) => container?.SetCurrentEditor(null)) });
            // WinForms docks the last added control first, so options (Top) and totals (Bottom)
            // claim their edges and the Fill tabs, added first, take the remaining space.
            Controls.Add(tabs);
            Controls.Add(options);
            Controls.Add(txtTotals);
            // Goes through the setter so the initial, empty job is shown and its totals label is
            // filled.
            Job = job;
        }

        /// <summary>A read-only grid showing the given fields of the job's items.</summary>
        internal static GridControl JobGrid(params string[] fields)
        {
            var grid = new GridControl { Dock = DockStyle.Fill };
            var view = new GridView { GridControl = grid };
            // The grids only display results; items are added through the buttons, not typed in.
            view.OptionsBehavior.Editable = false;
            for (int i = 0; i < fields.Length; i++)
                view.Columns.Add(new GridColumn { Caption = fields[i], FieldName = fields[i], Visible = true, VisibleIndex = i });
            grid.MainView = view;
            return grid;
        }

        internal static void AddPage(TabControl tabs, string text, Control control)
        {
            var page = new TabPage(text);
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
        }

        internal static Button JobButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// These three return true unconditionally, so this panel never refuses the host a close or
        /// save.
        /// </summary>
        public bool Close() { return true; }
        public bool Save() { return true; }
        public bool CanClose() { return true; }

        public void Print()
        {
            IEditContainerFunctions.PrintJobAsRtf(CutAndFillJob.TemplateName, job, "Cut and Fill: " + job.DateCreated.ToString(), container, this);
        }

        public void SetContainer(IEditContainer ic)
        {
            container = ic;
            // AddSurfaces, btnPerimeter_Click and btnCalculate_Click use container without a null
            // check, so this must run before those buttons are used.
            IEditContainerFunctions.InitJob(job, container);
        }

        /// <summary>Gets or sets the job being viewed.</summary>
        public CutAndFillJob Job
        {
            get { return job; }
            set
            {
                job = value;
                txtCellSize.Value = (decimal)job.CellSize;
                newSurfaces.DataSource = job.NewSurfaces;
                baseSurfaces.DataSource = job.BaseSurfaces;
                levels.DataSource = job.Levels;
                ShowResults();
            }
        }

        /// <summary>Adds each selected surface to the list.</summary>
        private void AddSurfaces(IList items, GridControl grid)
        {
            // The count taken before the loop shows whether anything was added: with two lines and
            // one TIN selected, one item is added and no message appears, and non-TIN elements are
            // skipped silently.
            int count = items.Count;
            foreach (IGraphicElement ge in container.Graphics.GetSelectedElements())
                if (ge.AsGeometry() is TinZ tin)
                    items.Add(new CutAndFillJob.CutAndFillItem { ID = ge.ID, Surface = tin, ExternalGeometry = ge });
            if (items.Count == count)
                MessageBox.Show("You need to select one or more surfaces before trying this job.", container.AppName);
            // The grid does not see additions to the list on its own.
            grid.RefreshDataSource();
        }

        /// <summary>The job restores only a line string as its perimeter: the first selected one is taken.</summary>
        private void btnPerimeter_Click(object sender, EventArgs e)
        {
            // With no line string selected this sets null, which clears any perimeter set earlier.
            job.Perimeter = container.Graphics.GetSelectedElements().Select(ge => ge.AsGeometry()).OfType<LineStringZ>().FirstOrDefault();
            ShowResults();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            job.NewSurfaces.Clear();
            job.BaseSurfaces.Clear();
            job.Perimeter = null;
            job.Levels.Clear();
            // Re-runs the setter, which also resets the cell size box to job.CellSize, so a typed
            // value that Calculate has not yet stored is lost.
            Job = job;
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            // The only place the typed cell size reaches the job.
            job.CellSize = (double)txtCellSize.Value;
            job.Levels.Clear(); // the job's default levels are made afresh for the surfaces of this run
            try
            {
                job.Calculate();
            }
            catch (Exception ex)
            {
                // Refreshing still happens after a failure, so the grid and totals show whatever
                // the job holds at that point.
                MessageBox.Show(ex.Message, container.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            levels.RefreshDataSource();
            ShowResults();
        }

        private void ShowResults()
        {
            txtPerimeter.Text = job.Perimeter == null ? "No perimeter" : "Perimeter set";
            // Totals are shown to three decimals, e.g. 12.3456 appears as 12.346.
            txtTotals.Text = "Total cut: " + job.TotalCut.ToString("0.000") + "   Total fill: " + job.TotalFill.ToString("0.000");
        }
    }
}

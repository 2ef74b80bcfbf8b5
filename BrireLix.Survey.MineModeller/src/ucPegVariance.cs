/*
 * Shows a read-only grid of pegs with how far each has moved compared with an earlier job result.
 * From the grid the user can pan or zoom the model view to the selected pegs, export or print the
 * grid, or move the selected pegs into another peg group. SetContainer must be called before Pegs
 * is set, because each PegVariance is built from the container's data set, and the row colouring,
 * view commands and group menu all use the container. Shown coordinates are the stored ones
 * rotated: X is minus the stored Y and Y is the stored X. The pan and zoom commands undo this
 * rotation before calling the graphics layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModeller.Properties;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
    public partial class ucPegVariance : UserControl, IEditorDocument
    {
        /// <summary>
        /// The list assigned through Pegs. It is kept as given; the grid binds to pegv, not to this
        /// list.
        /// </summary>
        private List<MineModellerData.PegRow> pegs;
        /// <summary>
        /// One wrapper per peg, in the same order as pegs. This is the grid's data source, so
        /// GetRow on a selected row handle returns one of these.
        /// </summary>
        private List<PegVariance> pegv;
        private IEditContainer ic;

        public ucPegVariance()
        {
            InitializeComponent();
        }

        public List<MineModellerData.PegRow> Pegs
        {
            get => pegs;
            // Needs ic to be set first, because ic.Data is read for each peg. A null value fails
            // in the foreach. The old wrapper list is replaced, not merged.
            set
            {
                pegs = value;
                pegv = new List<PegVariance>();
                foreach (var v in pegs)
                {
                    pegv.Add(new PegVariance(v, ic.Data));
                }
                this.gridControl1.DataSource = this.pegv;
            }
        }

        /// <summary>
        /// The Close button calls this. It releases the container's current editor and does nothing
        /// when no container has been set.
        /// </summary>
        private void ucPegVariance_Move(object sender, EventArgs e)
        {
            if (ic != null)
            {
                ic.SetCurrentEditor(null);
            }
        }

        public void SetContainer(IEditContainer ic)
        {
            this.ic = ic;
        }

        private void ucPegVariance_CloseMdiChild(object sender, EventArgs e)
        {
            BoundingBox box = BoundingBox.Null;
            if (box.Width().Equals(0.0) && box.Height().Equals(0.0) && box.Depth().Equals(0.0))
            {
                box = box.Expand(10.0);
            }
            box = box.ExpandByFactor(0.3);
            ic.Graphics.ZoomTo(Settings.GetInstance().ActiveView, box.Lower.X, box.Lower.Y, box.Lower.Z, box.Upper.X, box.Upper.Y, box.Upper.Z);
        }

        private void mnuPegVariance_ExportToExcel_Click(object sender, EventArgs e)
        {
            Export.ExportToExcel(gridView1);
        }

        private void mnuPegVariance_ExportToCSV_Click(object sender, EventArgs e)
        {
            Export.ExportToCsv(gridView1);
        }

        /// <summary>
        /// Close, Save and CanClose always return true, so the host never waits on this control.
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

        public void Print()
        {
            // CreateDocument builds the printable pages from gridControl1 through the link. It
            // must run before the preview, or the preview has nothing new to show.
            this.printableComponentLink1.CreateDocument();
            this.printableComponentLink1.ShowRibbonPreviewDialog();
        }

        private void printToolStrip1_PrintClick(object sender, EventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Rows with no earlier result have a null Delta and are drawn grey. Rows whose Delta is
        /// strictly greater than the container's peg variance tolerance are drawn red. A Delta
        /// equal to the tolerance keeps the default colour. The tolerances are fetched again for
        /// each row that is styled.
        /// </summary>
        private void gridView1_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            PegVariance row = this.gridView1.GetRow(e.RowHandle) as PegVariance;
            if (row != null)
            {
                if (!row.Delta.HasValue)
                {
                    e.Appearance.ForeColor = Color.Gray;
                }
                else
                {
                    double delt = row.Delta.Value;

                    ErrorTolerances et = ic.GetErrorTolerances();
                    if (delt > et.PegVarianceTolerance)
                    {
                        e.Appearance.ForeColor = Color.Red;
                    }
                }
            }
        }

        private void mnuPegVariancePanTo_Click(object sender, EventArgs e)
        {
            // Averages the shown coordinates of the selected rows. With no selection the totals
            // stay zero, and the pan goes to the origin.
            int[] rows = this.gridView1.GetSelectedRows();
            double xtotal = 0.0;
            double ytotal = 0.0;
            double ztotal = 0.0;
            foreach (int i in rows)
            {
                PegVariance row = this.gridView1.GetRow(i) as PegVariance;

                xtotal += row.X;
                ytotal += row.Y;
                ztotal += row.Z;
            }
            if (rows.Length > 0)
            {
                xtotal /= rows.Length;
                ytotal /= rows.Length;
                ztotal /= rows.Length;
            }
            // Turns the averaged shown coordinates back into stored ones. A peg stored at X=100,
            // Y=200 is shown as X=-200, Y=100, and (ytotal, -xtotal) gives back (100, 200).
            ic.Graphics.PanTo(Settings.GetInstance().ActiveView, ytotal, -xtotal, ztotal);
        }

        private void mnuPegVarianceZoomTo_Click(object sender, EventArgs e)
        {
            int[] rows = this.gridView1.GetSelectedRows();
            BoundingBox box = BoundingBox.Null;
            foreach (int i in rows)
            {
                PegVariance row = this.gridView1.GetRow(i) as PegVariance;
                // (row.Y, -row.X) is the stored (X, Y), so the box is built in model coordinates.
                box.UnionWithSPoint3D(new SPoint3D(row.Y, -row.X, row.Z));
            }
            // A fixed pad of 2 first, so that a single peg still gives a box with extent. Then a
            // 30% margin is added.
            box = box.Expand(2.0);
            box = box.ExpandByFactor(0.3);
            // Small boxes are scaled up by 25 divided by their size. A box of size 10 is expanded
            // by a factor of 2.5, so the zoom is never tighter than this.
            if (box.Size() < 25.0)
            {
                box = box.ExpandByFactor(25.0 / box.Size());
            }
            ic.Graphics.ZoomTo(Settings.GetInstance().ActiveView, box.Lower.X, box.Lower.Y, box.Lower.Z, box.Upper.X, box.Upper.Y, box.Upper.Z);
        }

        private void mnuMShotMoveSelectedToGroup_DropDownOpening(object sender, EventArgs e)
        {
            // The submenu is rebuilt each time the Tools menu opens. Clearing it first stops group
            // entries from being added again on every open.
            this.mnuMShotMoveSelectedToGroup.DropDownItems.Clear();
            foreach (var v in ic.Data.PegGroup.Rows)
            {
                var row = v as MineModellerData.PegGroupRow;
                // The container's current group is left out, since moving pegs into the group they
                // are already in is not offered.
                if (row.PegGroupCode != ic.CurrentGroup)
                {
                    var item = this.mnuMShotMoveSelectedToGroup.DropDownItems.Add(row.PegGroupName) as ToolStripMenuItem;
                    // The group code is kept in Tag. MoveSelectedPegsToGroup_Click reads it back,
                    // while the menu text shows the group name.
                    item.Tag = row.PegGroupCode;
                    item.Click += new EventHandler(this.MoveSelectedPegsToGroup_Click);
                }
            }
        }

        private void MoveSelectedPegsToGroup_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            string tar = item.Tag.ToString();
            int[] rows = this.gridView1.GetSelectedRows();
            if (rows == null || rows.Length == 0)
            {
                MessageBox.Show(Resources.NoPegsSelected);
                return;
            }
            // Any answer other than Yes, including Cancel or closing the box, stops the move
            // before anything is loaded.
            if (MessageBox.Show(Resources.WarningMoveTo + item.Text + Resources.WarningCannotBeUndone, "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Works on a copy of the data with the target group's pegs loaded into it, and
                // that copy is what PegServices receives.
                var d = Utilities.CloneWithMetadata(ic.Data);
                var ik = ic.GetDAL();
                ik.LoadPegData(d, tar);
                var pegs = new List<Peg>();
                foreach (var i in rows)
                {
                    MineModellerData.PegRow peg = (this.gridView1.GetRow(i) as PegVariance).PegRow;
                    var pl = new Peg();
                    // Optional columns are copied only when not null. Reading a null column on a
                    // typed row throws, so each one is checked first.
                    if (!peg.IsBackSightPegIDNull())
                        pl.BacksightPegID = peg.BackSightPegID;
                    if (!peg.IsFloorElevationNull())
                        pl.FloorElevation = peg.FloorElevation;
                    if (!peg.IsGradeElevationNull())
                        pl.GradeElevation = peg.GradeElevation;
                    // Uses the stored X and Y, not the rotated values the grid shows.
                    pl.Location = new SPoint3D(peg.X, peg.Y, peg.Z);
                    pl.Name = peg.PegID;
                    pl.PegGroup = tar;
                    pl.PegType = peg.PegTypeCode;
                    if (!peg.IsReefElevationNull())
                        pl.ReefElevation = peg.ReefElevation;
                    if (!peg.IsWorkplaceIDNull())
                        pl.Workplace = peg.WorkplaceID;
                    pegs.Add(pl);
                }
                SurveyJob job = new SurveyJob()
                {
                    Surveyor = frmLogin.CurrentFullUserName(),
                    DateCreated = DateTime.Now,
                    Description = Resources.MovedPegs,
                    Type = Resources.MoveSelected
                };
                var psrv = new PegServices(d, ik);
                // pegs is never empty here, because an empty selection has already returned.
                // pegs[0].PegGroup is the target code tar.
                psrv.CreateOrUpdatePeg(pegs, job, pegs[0].PegGroup, false);
            }
            catch (Exception ex)
            {
                // Any failure while loading or saving is reported to the user with its message.
                // The finally block then restores the cursor.
                MessageBox.Show(Resources.ErrorCouldNotMovevPegs + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Wraps one PegRow for the grid. The comparison result is looked up once, in the
        /// constructor, and the difference values are worked out each time they are read.
        /// </summary>
        public class PegVariance
        {
            private MineModellerData.PegRow peg;
            private MineModellerData.PegJobResultRow pegr;

            public PegVariance(MineModellerData.PegRow pegRow, MineModellerData data)
            {
                peg = pegRow;
                // Single quotes in the peg ID are doubled so the DataTable filter stays valid, and
                // a null ID is matched as an empty string. Matches are sorted by JOB_STAMP in
                // ascending order.
                var r = data.PegJobResult.Select("POINT_ID = '" + (peg.PegID ?? "").Replace("'", "''") + "'", "JOB_STAMP");
                // With fewer than two results there is nothing to compare against, so pegr stays
                // null and DX, DY, DZ and Delta are all null.
                if (r == null || r.Length < 2)
                {
                    pegr = null;
                    return;
                }
                // The second result in JOB_STAMP order is the one compared with the peg's current
                // position.
                pegr = r[1] as MineModellerData.PegJobResultRow;
            }
            public MineModellerData.PegRow PegRow { get => this.peg; }
            public string PegID { get => peg.PegID; }
            public string PegType { get => peg.PegTypeCode; }
            public string Workplace { get => peg.WorkplaceID; }
            /// <summary>
            /// X and Y use the same rotation as DX and DY, so the shown positions and differences
            /// agree.
            /// </summary>
            public double X { get => -peg.Y; }
            public double Y { get => peg.X; }
            public double Z { get => peg.Z; }
            public DateTime Date { get => peg.PegJobRow.JobDate; }
            public double? DX
            {
                get
                {
                    if (pegr == null)
                        return null;
                    return -(peg.Y - pegr.Y);
                }
            }
            public double? DY
            {
                get
                {
                    if (pegr == null)
                        return null;
                    return (peg.X - pegr.X);
                }
            }
            public double? DZ
            {
                get
                {
                    if (pegr == null)
                        return null;
                    return (peg.Z - pegr.Z);
                }
            }
            public double? Delta
            {
                get
                {
                    if (pegr == null)
                        return null;
                    // The casts are safe, since pegr is non-null here. For example, DX=3, DY=4,
                    // DZ=0 gives a Delta of 5.
                    double x = (double)DX, y = (double)DY, z = (double)DZ;

                    return Math.Sqrt(x * x + y * y + z * z);
                }
            }
        }
    }
}

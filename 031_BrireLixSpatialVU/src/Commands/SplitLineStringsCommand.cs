using BrireLix.Spatial.VU.Scene;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>
    /// Takes the highlighted line strings as the lines to split and sets up tracking for picking
    /// the cutting lines.
    /// </summary>
    public class SplitLineStringsCommand : DrawCommandBase
    {
        List<Geometry> gg;
        Cursor currentCursor;
        public SplitLineStringsCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Split line strings"; }
        }

        protected override void OnStartup()
        {
            // AutoEnd is turned off so tracking goes on past a single pick.
            AutoEnd = false;
            currentCursor = Manager.Cursor;
            // The list is captured once at startup, so later selection changes do not affect which
            // lines are split.
            gg = Manager.HighlightedGeometries().Where(f => f is LineStringZ).ToList();
            if (gg.Count() == 0)
            {
                MessageBox.Show("You must first select the line strings which are to be split.", "No line strings selected.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FireOnEnded();
                return;
            }
            Initialize();
        }

        private void Initialize()
        {
            Manager.TrackedLineString = new LineStringZ();
            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = false;
            Manager.Prompt("Pick lines to split highlighted line strings.");
        }
        protected override void OnCleanup()
        {
            Manager.TrackingLineStringActive = false;
            Manager.Cursor = currentCursor;
        }
        private bool splitInPlace = false;
        public bool SplitInPlace { get => splitInPlace; set => splitInPlace = value; }

        protected override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (gg == null)
            {
                FireOnEnded();
                return;
            }
            Geometry cutter = GetTrackedLinestring().Project2D();
            Manager.TrackingLineStringActive = false;
            try
            {
                foreach (LineStringZ target in gg)
                {
                    // The line is cut in plan; each piece is taken back from the 3D line between the
                    // lengths at its ends, so it keeps the line's heights.
                    var plan = (LineString)target.Project2D();
                    var pieces = plan.SplitWithLinestring(cutter) as MultiLineString;
                    if (pieces == null)
                        continue;
                    var newlyAdded = new List<Geometry>();
                    for (int i = 0; i < pieces.Count; i++)
                    {
                        double from = target.LengthAtIndex(PlanIndex(plan, pieces[i][0])), to = target.LengthAtIndex(PlanIndex(plan, pieces[i][pieces[i].VertexCount - 1]));
                        newlyAdded.Add(target.SegmentAtLocation(Math.Min(from, to), Math.Max(from, to)));
                    }
                    Manager.Cursor = Cursors.WaitCursor;
                    target.Highlighted = false;
                    if (Manager.NewObjectlayer != null && Manager.NewObjectlayer.AllowGraphicEditing && Manager.NewObjectlayer.Data != null)
                    {
                        foreach (var piece in newlyAdded)
                            AddNewGeometry(piece, Name);
                    }
                    else
                    {
                        var dr = target.Tag as DataRow;
                        var layer = target.GetLayer();
                        foreach (var piece in newlyAdded)
                        {
                            var newRow = layer.AddGeometry(piece);
                            for (int i = 0; i < dr.Table.Columns.Count; i++)
                                if (dr.Table.Columns[i].DataType != typeof(Geometry) && !dr.Table.Columns[i].ReadOnly)
                                    newRow[i] = dr[i];
                        }
                        Manager.SetUndoRows(UndoItem.State.Added, newlyAdded, Name);
                    }
                    if (SplitInPlace)
                    {
                        target.GetLayer().DeleteGeometry(target);
                        Manager.SetUndoRows(UndoItem.State.Deleted, new List<Geometry> { target }, Name);
                    }
                }
                Manager.FireHighlightedChanged();
                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error splitting line strings: " + ex.Message);
            }
            FireOnEnded();
        }

        /// <summary>The fractional vertex index of a point on the plan line.</summary>
        static double PlanIndex(LineString plan, SPoint2D p)
        {
            GeometryOps.SquareDistanceBetween(p, plan.LineVertices, out SPoint2D near, out int i);
            return i + near.DistanceTo(plan[i]) / plan[i].DistanceTo(plan[i + 1]);
        }


    }
}

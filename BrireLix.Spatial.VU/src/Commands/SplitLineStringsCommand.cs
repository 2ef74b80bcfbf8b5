/*
 * Splits the highlighted line strings wherever a line the user draws crosses them in plan. Startup
 * captures the highlighted line strings and starts an unfilled tracked line that serves as the
 * cutter. A double click projects the cutter to 2D; for each target it collects cut positions as
 * fractional vertex indexes and builds one piece between each consecutive pair, joining the two
 * end pieces of a closed line. The pieces go through AddNewGeometry when the new-object layer
 * allows graphic editing and has data; otherwise they go into the target's own layer with the
 * source row's copyable columns and an undo entry. With SplitInPlace set, the original is also
 * deleted and its deletion recorded for undo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Scene;
namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>
    /// Takes the highlighted line strings as the lines to split and sets up tracking for picking
    /// the cutting lines.
    /// </summary>
    public class SplitLineStringsCommand : DrawCommandBase
    {
        /// <summary>
        /// Line strings to split, fixed at startup; it stays null if startup has not run, and the
        /// double click then just ends the command.
        /// </summary>
        List<Geometry> gg;
        /// <summary>
        /// Cursor saved at startup and restored by OnCleanup.
        /// </summary>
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
            // With no line strings selected the command ends straight away, before tracking is set
            // up.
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
            // A fresh empty line string becomes the cutter, tracked with fill off.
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
        /// <summary>
        /// When true, each line that was split is deleted from its layer after its pieces are
        /// added.
        /// </summary>
        private bool splitInPlace = false;
        public bool SplitInPlace { get => splitInPlace; set => splitInPlace = value; }

        protected override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (gg == null)
            {
                FireOnEnded();
                return;
            }
            // The cutter is taken in plan, so its heights play no part in where the cuts fall.
            var cutter = (LineString)GetTrackedLinestring().Project2D();
            Manager.TrackingLineStringActive = false;
            try
            {
                foreach (LineStringZ target in gg)
                {
                    // The cuts are found in plan on the 3D line's own segments, as fractional vertex indexes; the pieces
                    // lie between consecutive cuts and keep the line's heights, and a closed line's two end pieces are one.
                    var cuts = new SortedSet<double> { 0, target.VertexCount - 1 };
                    // Segment i crossed at fraction t gives cut i + t; a 4-vertex line crossed
                    // halfway along its second segment gets 1.5 between the defaults 0 and 3, and
                    // a crossing at a shared vertex is reported by both segments but kept once by
                    // the set.
                    for (int i = 0; i < target.VertexCount - 1; i++)
                        foreach (double t in Crossings(target[i].Project(), target[i + 1].Project(), cutter))
                            cuts.Add(i + t);
                    var at = cuts.ToList();
                    var newlyAdded = new List<Geometry>();
                    // Gaps of 1e-9 or less give no piece, so near-coincident cuts do not produce
                    // degenerate lines.
                    for (int i = 0; i < at.Count - 1; i++)
                        if (at[i + 1] - at[i] > 1e-9)
                            newlyAdded.Add(Piece(target, at[i], at[i + 1]));
                    // Fewer than two pieces means the cutter did not divide this line, so it is
                    // left as it was.
                    if (newlyAdded.Count < 2)
                        continue;
                    // The first piece's vertices after its start are added to the end of the last
                    // piece; cuts at 1.5 and 3.2 on a closed 6-vertex line give 1.5–3.2 and 3.2–5
                    // followed by 0–1.5, and a closed line cut once becomes one piece that opens
                    // at the cut.
                    if (target.IsClosed() == 1)
                    {
                        LineStringZ first = (LineStringZ)newlyAdded[0], last = (LineStringZ)newlyAdded[newlyAdded.Count - 1];
                        for (int k = 1; k < first.VertexCount; k++)
                            last.Add(first[k]);
                        newlyAdded.RemoveAt(0);
                    }
                    Manager.Cursor = Cursors.WaitCursor;
                    // The original loses its highlight whether or not it is deleted below.
                    target.Highlighted = false;
                    // On this route the pieces go through AddNewGeometry and no attributes are
                    // copied here.
                    if (Manager.NewObjectlayer != null && Manager.NewObjectlayer.AllowGraphicEditing && Manager.NewObjectlayer.Data != null)
                    {
                        foreach (var piece in newlyAdded)
                            AddNewGeometry(piece, Name);
                    }
                    else
                    {
                        // Each new row copies every column of the source row except geometry-typed
                        // and read-only ones.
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
                // Raised once, after all targets have been handled.
                Manager.FireHighlightedChanged();
                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                // An exception stops the remaining targets; lines already split stay split.
                MessageBox.Show("Error splitting line strings: " + ex.Message);
            }
            // Runs after success or error, so each double click ends the command.
            FireOnEnded();
        }

        /// <summary>Where the plan segment a-b meets the cutter (SPoint2D.Intersect), as fractions of a-b; a segment with no
        /// length in plan crosses nothing.</summary>
        static IEnumerable<double> Crossings(SPoint2D a, SPoint2D b, LineString cutter)
        {
            double length = a.DistanceTo(b);
            if (length == 0)
                yield break;
            var pt = new SPoint2D[2];
            var pos1 = new int[2];
            var pos2 = new int[2];
            // Each cutter segment is tested in turn, so several crossings come out in cutter
            // order; the caller's sorted set puts them in order along the line.
            for (int j = 0; j < cutter.VertexCount - 1; j++)
            {
                // n is the number of points written into pt, and each point becomes a fraction,
                // its distance from a divided by the segment length.
                int n = SPoint2D.Intersect(a, b, cutter[j], cutter[j + 1], ref pt, ref pos1, ref pos2, Parameters.TheParameters.TOLERANCE2D);
                for (int k = 0; k < n; k++)
                    yield return a.DistanceTo(pt[k]) / length;
            }
        }

        /// <summary>The line between two fractional vertex indexes.</summary>
        static LineStringZ Piece(LineStringZ line, double from, double to)
        {
            // Starts and ends at interpolated points and keeps every whole vertex strictly between
            // them; 1.5 to 3.2 gives the midpoint of segment 1, vertices 2 and 3, then the point a
            // fifth of the way along segment 3.
            var piece = new LineStringZ();
            piece.Add(At(line, from));
            for (int k = (int)from + 1; k < to; k++)
                piece.Add(line[k]);
            piece.Add(At(line, to));
            return piece;
        }

        static SPoint3D At(LineStringZ line, double index)
        {
            // Clamping i to the second-to-last vertex lets the final index map to the last vertex
            // with fraction 1; on a 5-vertex line, index 4 gives i = 3 and line[4].
            int i = Math.Min((int)index, line.VertexCount - 2);
            return line[i] + (line[i + 1] - line[i]) * (index - i);
        }


    }
}

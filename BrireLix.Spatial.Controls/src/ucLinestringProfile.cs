using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// The profile page of the geometry properties window: the geometry's vertices walked as a
    /// LinestringProfile and sampled every Interval (along the 3D or the plan length), one row per
    /// sample with distance, position and the chosen elevation, slope and angle columns.
    /// </summary>
    public class ucLinestringProfile : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        private Geometry geometry;
        private double interval = 1.0;
        private bool use3DDistance, showAngle, showAngleDegrees, showElevation = true, showSlope;

        public ucLinestringProfile()
        {
            Controls.Add(grid);
        }

        public Geometry Geometry { get => geometry; set { geometry = value; Rebuild(); } }
        public double Interval { get => interval; set { interval = value; Rebuild(); } }
        public bool Use3DDistance { get => use3DDistance; set { use3DDistance = value; Rebuild(); } }
        public bool ShowAngle { get => showAngle; set { showAngle = value; Rebuild(); } }
        public bool ShowAngleDegrees { get => showAngleDegrees; set { showAngleDegrees = value; Rebuild(); } }
        public bool ShowElevation { get => showElevation; set { showElevation = value; Rebuild(); } }
        public bool ShowSlope { get => showSlope; set { showSlope = value; Rebuild(); } }
        /// <summary>Column widths of the profile grid, as "width;width;…".</summary>
        public string LayoutSettings
        {
            get => string.Join(";", grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
            set
            {
                var widths = (value ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < widths.Length && i < grid.Columns.Count; i++)
                    if (int.TryParse(widths[i], out int w)) grid.Columns[i].Width = w;
            }
        }

        /// <summary>The profile samples of the current geometry (none when it has no vertices).</summary>
        public IEnumerable<BrireLix.Spatial.SqlServer.SegmentProfile.Entry> Entries()
        {
            var points = (geometry as IVertexEnumerable)?.Vertices.ToList();
            if (points == null || points.Count < 2)
                return Enumerable.Empty<BrireLix.Spatial.SqlServer.SegmentProfile.Entry>();
            var profile = new LinestringProfile(points);
            return use3DDistance ? profile.GetProfile3D(interval) : profile.GetProfile2D(interval);
        }

        private void Rebuild()
        {
            string layout = LayoutSettings;
            grid.Rows.Clear();
            grid.Columns.Clear();
            foreach (string name in Headers())
                grid.Columns.Add(name, name);
            foreach (var entry in Entries())
                grid.Rows.Add(Values(entry).Cast<object>().ToArray());
            LayoutSettings = layout;
        }

        private IEnumerable<string> Headers()
        {
            yield return "Distance";
            yield return "X";
            yield return "Y";
            if (showElevation) yield return "Z";
            if (showSlope) yield return "Slope";
            if (showAngle) yield return "Angle";
            if (showAngleDegrees) yield return "Angle (degrees)";
        }

        private IEnumerable<double> Values(BrireLix.Spatial.SqlServer.SegmentProfile.Entry e)
        {
            yield return use3DDistance ? e.Distance : e.Distance2D;
            yield return e.X;
            yield return e.Y;
            if (showElevation) yield return e.Z;
            if (showSlope) yield return e.Slope;
            if (showAngle) yield return e.SlopeAngle;
            if (showAngleDegrees) yield return e.SlopeAngleDegrees;
        }

        /// <summary>Copies the profile as tab-separated text; headerOnly copies the column names alone.</summary>
        public void CopyToClipBoard(bool headerOnly)
        {
            var sb = new StringBuilder(string.Join("\t", Headers())).AppendLine();
            if (!headerOnly)
                foreach (var entry in Entries())
                    sb.AppendLine(string.Join("\t", Values(entry)));
            Clipboard.SetText(sb.ToString());
        }
    }

    /// <summary>
    /// The geometry properties window as an add-in sees it when it customizes the inspector
    /// (InspectCommand.NotifyInspection): the geometries shown, the bar manager and the change events.
    /// </summary>
    public interface IGeometryPropertiesHandler
    {
        Geometry CurrentGeometry { get; }
        System.Collections.Generic.IList<Geometry> Geometries { get; }
        DevExpress.XtraBars.BarManager BarManager { get; }
        event EventHandler OnCustomize;
        event EventHandler OnGeometryChanged;
    }
}

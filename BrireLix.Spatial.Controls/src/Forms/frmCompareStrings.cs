// The string comparison window CompareStringsCommand opens (exists nowhere else). Among the line-string tools, it takes
// the first two highlighted line strings as the plan and the actual line (Swap exchanges them) and shows the route deviation
// of the actual from the plan through 022's PathComparer (Geometry.RouteCompare), in plan.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public class frmCompareStrings : Form
    {
        private readonly Label lblResult = new Label { Dock = DockStyle.Fill };
        private readonly Button cmdCompare = new Button { Name = "cmdCompare", Text = "Compare" };
        private readonly Button cmdSwap = new Button { Name = "cmdSwap", Text = "Swap" };
        private bool swapped;

        public frmCompareStrings()
        {
            Text = "Compare Strings";
            Width = 360;
            Height = 180;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cmdCompare, cmdSwap });
            Controls.Add(lblResult);
            Controls.Add(buttons);
            cmdCompare.Click += (s, e) => Compare();
            cmdSwap.Click += (s, e) => { swapped = !swapped; Compare(); };
        }

        public SceneManager Manager { get; set; }

        private void Compare()
        {
            List<Geometry> lines = Manager.HighlightedGeometries().Where(g => g.Dimension == GeoDataDimension.Line).Take(2).ToList();
            if (lines.Count < 2)
            {
                lblResult.Text = "Highlight two line strings: the plan and the actual line.";
                return;
            }
            if (swapped)
                lines.Reverse();
            var comparer = lines[0].Project2D().RouteCompare(lines[1].Project2D());
            lblResult.Text = String.Format("Plan: {0}\nActual: {1}\nAverage route deviation: {2:F3}\nMaximum route deviation: {3:F3}",
                Describe(lines[0]), Describe(lines[1]), comparer.AverageRouteDeviation, comparer.MaxRouteDeviation);
        }

        private static string Describe(Geometry line) => (Layer.FromObject(line)?.Description ?? "") + " " + line.GeometryType;
    }
}

/*
 * Lets the user drag a circle in the active scene, then highlights or un-highlights the visible,
 * selectable geometries that a view-aligned cone built from that circle intersects. While the left
 * button is held, OnMouseMove moves endP and asks for a redraw, and OnDrawDynamics paints the
 * circle, its radius line and a distance label. GetCircleDiameter measures startP to endP,
 * geodetically when projection units exist, and may snap endP so the distance lands on a multiple
 * of SnapInterval, using GoalSeek to find the scale. OnMouseUp repeats that measurement, builds
 * the cone, walks layers and scenes, and ends the command after one circle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BrireLix.Spatial.VU.Scene;

namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>
    /// mySelect picks the mode: true replaces the current selection, null adds hits to it, and
    /// false removes hits from it.
    /// </summary>
    public class SelectCircleCommand : CommandHandlerBase
    {
        /// <summary>
        /// Circle centre in world coordinates; it follows the mouse until the left button is
        /// pressed.
        /// </summary>
        private SPoint3D startP;
        /// <summary>
        /// Rim point in world coordinates; GetCircleDiameter may move it along the centre-to-rim
        /// direction when snapping.
        /// </summary>
        private SPoint3D endP;
        /// <summary>
        /// Cursor in use before startup, put back by OnCleanup.
        /// </summary>
        private Cursor currentCursor;
        /// <summary>
        /// Half-transparent fill (alpha 128) shared by the circle and the label background.
        /// </summary>
        private Brush bgBrush = new SolidBrush(Color.FromArgb(128, Color.DarkGray));
        private Font writeFont = new Font("Arial", 8, FontStyle.Bold);
        /// <summary>
        /// Cursors are loaded from resources found through this type; currentWorkingCursor chooses
        /// one by mode.
        /// </summary>
        Cursor SelectCursor = new Cursor(typeof(SelectCircleCommand), "SelectCircle.cur");
		Cursor SelectCursorNull = new Cursor(typeof(SelectCircleCommand), "SelectCircleNull.cur");
		Cursor DeselectCursor = new Cursor(typeof(SelectCircleCommand), "SelectCircleClear.cur");
        private bool? mySelect;
        /// <summary>
        /// Snap step in the same unit as the measured distance: metres by default, or the ellipsoid
        /// axis unit.
        /// </summary>
        private int mySnapInterval = 500;
        private bool mySnap = true;

        public SelectCircleCommand(bool? select)
        {
            mySelect = select;
        }

        private Cursor currentWorkingCursor()
        {
            if (!mySelect.HasValue)
                return SelectCursorNull;

            if (mySelect.Value)
                return SelectCursor;
            return DeselectCursor;
        }

        protected override void OnStartup()
        {
            currentCursor = Manager.Cursor;
            Manager.Cursor = currentWorkingCursor();
            Manager.Prompt("Specify circle diameter");

            // Removed again in OnCleanup; removing a new delegate instance works because delegates
            // with the same target and method compare equal.
            Manager.DrawDynamics += new SceneManager.DrawDynamicsDelegate(OnDrawDynamics);
        }
        protected override void OnCleanup()
        {
            Manager.Cursor = currentCursor;
            Manager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(OnDrawDynamics);
        }

        public override string Name
        {
            get { return "Select circle"; }
        }
        public int SnapInterval
        {
            get { return mySnapInterval; }
            set { mySnapInterval = value; }
        }
        public bool Snap
        {
            get { return mySnap; }
            set { mySnap = value; }
        }
        private void OnDrawDynamics(SpatialVUScene drawer, Graphics graphicsSpace)
        {
            if (graphicsSpace != null)
            {

                string units;
                double units_in_crs;
                // Measuring first matters: it may snap endP, so the circle drawn below already
                // shows the snapped rim.
                GetCircleDiameter(out units, out units_in_crs);

                PointF startScreenF = drawer.WorldCoordsToScreenF(startP);
                PointF endScreenF = drawer.WorldCoordsToScreenF(endP);
                // Screen radius is the pixel distance between centre and rim, so the circle stays
                // round on screen.
                float cRadius = (float)Math.Sqrt((startScreenF.X - endScreenF.X) * (startScreenF.X - endScreenF.X) + (startScreenF.Y - endScreenF.Y) * (startScreenF.Y - endScreenF.Y));

                RectangleF r = new RectangleF(startScreenF.X - cRadius, startScreenF.Y - cRadius, 2 * cRadius, 2 * cRadius);
                graphicsSpace.FillEllipse(bgBrush, r);
                graphicsSpace.DrawEllipse(new Pen(Color.Black, 1), r.Left, r.Top, r.Width, r.Height);

                graphicsSpace.DrawLine(new Pen(Color.Black, 1), startScreenF, endScreenF);

                string s = units_in_crs.ToString("#,###.###") + units;
                SizeF extent = graphicsSpace.MeasureString(s, writeFont);

                // Default label spot: 8 px right of the circle, with its bottom at the centre's
                // height.
                PointF loc = new PointF(startScreenF.X + cRadius + 8, startScreenF.Y - extent.Height);
                // The label moves inside when it fits with 20% to spare; e.g. a radius of 100 px
                // and a label 60 px wide gives 72 < 100, placing it at centre X + 20, midway along
                // the radius.
                if (extent.Width * 1.2 < cRadius)
                {
                    loc = new PointF(startScreenF.X + (cRadius - extent.Width) / 2, startScreenF.Y - extent.Height);
                }
                graphicsSpace.FillRectangle(bgBrush, new RectangleF(loc, extent));
                graphicsSpace.DrawString(s, writeFont, new SolidBrush(Color.Black), loc);
            }
        }
        /// <summary>
        /// Returns the distance from startP to endP and its unit: Euclidean length by default,
        /// replaced by DistVincenty when projection data with units is present and the result is
        /// not NaN.
        /// </summary>
        private void GetCircleDiameter(out string units, out double units_in_crs)
        {
            // A scene with no projection has data without units, which the distance routine cannot use.
            var projection_data = Manager.ProjectionData?.Units != null ? Manager.ProjectionData : null;

            // Default unit when there is no usable projection or it names no ellipsoid axis unit.
            units = "m";

            var diff = (endP - startP);
            var cRadiusInCRS = diff.Length();
            units_in_crs = cRadiusInCRS;
            if (projection_data != null)
            {
                if (!string.IsNullOrWhiteSpace(projection_data.EllipsoidAxisUnit))
                {
                    units = projection_data.EllipsoidAxisUnit;
                }
                var dist = projection_data.DistVincenty(startP.X, startP.Y, endP.X, endP.Y);
                if (!double.IsNaN(dist))
                {
                    units_in_crs = dist;
                }
            }
            // Snapping is skipped while Shift alone is held or when Snap is off.
            if ((Control.ModifierKeys != Keys.Shift) && Snap)
            {
                // Rounds to the nearest multiple: 1,240 with interval 500 gives round(2.48) = 2,
                // so 1,000. Distances under half an interval round to 0 and are left unsnapped by
                // the check below; a SnapInterval of 0 yields NaN here, which also fails the
                // check.
                double proposedSnap = Math.Round(units_in_crs / SnapInterval) * SnapInterval;
                if (proposedSnap > 0)
                {
                    // GoalSeek finds the factor x on diff whose distance equals the snap; with a
                    // 1,240 m drag and a 1,000 m target it converges near x = 0.806. Each probe
                    // overwrites endP, which is then set again from the result below.
                    double what = GoalSeek((x) =>
                    {
                        endP = startP + (diff * x);

                        var dist = (endP - startP).Length();
                        if (projection_data != null)
                        {
                            var vdist = projection_data.DistVincenty(startP.X, startP.Y, endP.X, endP.Y);
                            if (!double.IsNaN(vdist))
                                dist = vdist;
                        }
                        return dist;
                    }, 1, proposedSnap, 0.1, 0.01);
                    endP = startP + (diff * what);
                    // Recomputed from the final endP so the label shows the distance actually
                    // reached rather than the target.
                    units_in_crs = (projection_data != null ? projection_data.DistVincenty(startP.X, startP.Y, endP.X, endP.Y) : (endP - startP).Length());
                }
            }
        }

        /// <summary>
        /// Finds x where fun(x) reaches target for an increasing fun: it first walks from start in
        /// steps of delta until the target is bracketed, then bisects until the two bracket values
        /// differ by at most epsilon or maxIter halvings are done.
        /// </summary>
        public double GoalSeek(Func<double, double> fun, double start, double target, double delta = 0.1, double epsilon = 0.01, int maxIter = 10000)
        {
            double a;
            double b;
            double fa;
            double fb;
            double initial = fun(start);
            // Large values get a looser tolerance of 10.
            if (initial > 1e6)
            {
                epsilon = 10;
            }
            // Walks upward until fun(b) >= target; with start 1 and delta 0.1, b tries 1.1, 1.2
            // and so on.
            if (initial < target)
            {
                a = start;
                fa = initial;
                b = a + delta;
                while (true)
                {
                    fb = fun(b);
                    if (fb >= target)
                        break;
                    b = b + delta;
                }
            }
            else
            {
                // Walks downward instead; in the 1,240 to 1,000 example fun(0.9) = 1,116 is still
                // above, and fun(0.8) = 992 stops the walk, bracketing [0.8, 0.9].
                b = start;
                fb = initial;
                a = b - delta;
                while (true)
                {
                    fa = fun(a);
                    if (fa <= target)
                        break;
                    a = a - delta;
                }
            }
            int iterations = 0;
            do
            {
                double mid = (a + b) / 2;
                double fm = fun(mid);

                // Keeps fa <= target < fb while halving the bracket on each pass.
                if (fm > target)
                {
                    b = mid;
                    fb = fm;
                }
                else
                {
                    a = mid;
                    fa = fm;
                }
                iterations += 1;
            } while ((fb - fa) > epsilon && iterations < maxIter);
            return (a + b) / 2;
        }
        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Pressing fixes the centre and starts with a zero radius.
                startP = Manager.MouseWorldLocation();
                endP = Manager.MouseWorldLocation();
            }
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                endP = Manager.MouseWorldLocation();
                Manager.RefreshDynamics();
            }
            else
            {
                // Without the left button the centre tracks the cursor.
                startP = Manager.MouseWorldLocation();
            }
        }
        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    Manager.Cursor = Cursors.WaitCursor;
                    // Final rim from the release position, snapped by the call below.
                    endP = Manager.MouseWorldLocation();
                    string units;
                    double units_in_crs;
                    GetCircleDiameter(out units, out units_in_crs);
                    // d uses the snapped endP in world units, not the geodetic distance.
                    var d = (endP - startP).Length();
                    // A click without a drag only redraws; the return still runs the finally
                    // block, so the command ends.
                    if (d == 0)
                    {
                        Manager.RefreshScenes();
                        return;
                    }

                    // Cone depth along view Z, at least 0.01 so that axis never has zero length.
                    Double cRadius = Math.Max(Manager.ActiveScene.ViewDepth, 0.01);

                    // Setup Cone to look down at location
                    SPoint3D axis = Manager.ActiveScene.ViewXVector * d;
                    SPoint3D axis2 = Manager.ActiveScene.ViewYVector * d;
                    SPoint3D axis3 = Manager.ActiveScene.ViewZVector * cRadius;
                    var selectionCone = new Cone(startP, axis, axis2, axis3, 1);
                    // Replace mode clears the current selection before the hits are applied.
                    if (mySelect == true)
                    {
                        foreach (Geometry g in Manager.HighlightedGeometries())
                        {
                            g.Highlighted = false;
                        }
                    }


                    // Cleared so an earlier Escape does not stop this pass.
                    Manager.EscapeKeyCancelRequested = false;
                    {
                        bool value2;
                        {

                            // Target state: true for the replace and add modes, false for
                            // deselect.
                            value2 = (mySelect == true || !mySelect.HasValue);

                            int count = 0;

                            HashSet<Layer> filled = new HashSet<Layer>();

                            foreach (Layer layer in Manager.LayerSet.ItemsPlusDescendents)
                            {
                                foreach (SpatialVUScene ActiveScene in Manager.SceneList)
                                {
                                    // A layer is tested once per scene where it is visible and
                                    // selectable; a geometry flipped in one scene fails the
                                    // Highlighted != value2 test in later scenes.
                                    if ((layer.ActuallyVisible(ActiveScene.SceneSettings)) && (layer.Selectable))
                                    {
                                        var l = layer.DisplayedGeometries[ActiveScene.SceneSettings];
                                        if (l == null)
                                            continue;

                                        filled.Add(layer);

                                        foreach (Geometry ge in l)
                                        {

                                            // Only geometries not already in the target state are
                                            // counted and tested.
                                            if (ge != null && ge.Visible && ge.Selectable && ge.Highlighted != value2)
                                            {

                                                count++;
                                                // After every 1,000 candidates DoEvents processes
                                                // pending input so Escape can set the cancel flag;
                                                // this break leaves only the geometry loop.
                                                if (count % 1000 == 0)
                                                {
                                                    Application.DoEvents();

                                                    if ((Manager == null) || (Manager.EscapeKeyCancelRequested))
                                                    {
                                                        break;
                                                    }
                                                }

                                                // Gives the cone the geometry's SRID before the
                                                // intersection test.
                                                selectionCone.SRID = ge.SRID;

                                                // Only a result of 1 counts as a hit; an exception
                                                // from the test leaves the geometry unchanged.
                                                try
                                                {

                                                    if (selectionCone.Intersects(ge) == 1)
                                                    {
                                                        ge.Highlighted = value2;
                                                        if (value2)
                                                            Manager.LastSelected = ge;
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }
                                    }
                                }

                                // Stops the layer walk after a cancel.
                                if ((Manager == null) || (Manager.EscapeKeyCancelRequested))
                                {
                                    break;
                                }
                            }

                            // Redraw SceneManager
                            Manager.RefreshScenes();
                        }
                    }
                }
                finally
                {
                    // The finally block runs on every exit, including the zero-radius return, so
                    // listeners are told about the highlight change and the command ends.
                    if (Manager != null)
                    {
                        Manager.FireHighlightedChanged();
                    }
                    FireOnEnded();
                }
            }
        }
    }
}

/*
 * Draws a circle or arc on the XY plane through three clicked points. Mouse moves keep the pending
 * point at the cursor and rebuild the preview, and left clicks place the points one stage at a
 * time. The third click commits the arc, or an ellipse with the same centre and axes when Fill is
 * set, and a right click steps back a stage. Radius, Fill, MakeCircle and the geometry fields come
 * from DrawCircleCommandBase.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Forms;
using BrireLix.Spatial.Operators;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Draw circle from 3 points on 2D XY plane
    /// </summary>
    public class DrawCircle3Points2DCommand : DrawCircleCommandBase
    {
        public override string Name
        {
            get
            {
                return "DrawCircle3Points2D";
            }
        }
        SPoint2D p1;
        SPoint2D p2;
        SPoint2D p3;
        /// <summary>
        /// 0, 1 and 2 mean waiting for the first, second and third point; the third click returns
        /// it to 0.
        /// </summary>
        int stage = 0;
        /// <summary>
        /// Points are passed to Arc in click order. When the radius is not locked, the Arc is built
        /// from the three points alone and its Vx length is fed back through SetRadius, so the
        /// shown radius tracks the preview; when it is locked, Radius goes in between p2 and p3.
        /// </summary>
        protected override void BuildGeometry()
        {
            geometryEllipse = null;
            if (this.Manager != null)
            {
                if (RadiusLocked)
                {
                    geometry = new Arc(p1, p2, Radius, p3 , MakeCircle);
                    if (Fill)
                        geometryEllipse = new Ellipse(geometry.Center, geometry.Vx, geometry.Vy);
                }
                else
                {
                    geometry = new Arc(p1, p2, p3 , MakeCircle);

                    if (Fill)
                        geometryEllipse = new Ellipse(geometry.Center, geometry.Vx, geometry.Vy);
                    SetRadius(geometry.Vx.Length());
                }
            }
            else
                geometry = null;
        }


        protected override void SetPrompt()
        {
            if (this.Manager == null) return;
            switch (stage)
            {
                case 0:
                    this.Manager.Prompt("Click on first point on circle");
                    break;
                case 1:
                    this.Manager.Prompt("Click on second point on circle");
                    break;
                case 2:
                    this.Manager.Prompt("Click on third point on circle");
                    break;
            }

        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (stage == 0)
                {
                    // Zeroing an unlocked radius keeps the previous circle's value from showing on
                    // the new one.
                    if (!RadiusLocked)
                        SetRadius(0);
                    // Until a later point is clicked, it sits on the earlier one, so every stage
                    // has three points to build from.
                    p1 = Manager.MouseWorldLocation().Project();
                    p2 = p1;
                    p3 = p1;
                    stage++;
                    BuildGeometry();
                    this.Refresh();
                    SetPrompt();
                }
                else if (stage == 1)
                {
                    p2 = Manager.MouseWorldLocation().Project();
                    p3 = p2;
                    stage++;
                    BuildGeometry();
                    this.Refresh();
                    SetPrompt();
                }
                else
                {
                    // The final point is taken from the click itself, and the geometry is rebuilt
                    // before it is committed.
                    p3 = Manager.MouseWorldLocation().Project();
                    BuildGeometry();

                    if (Fill)
                        base.AddNewGeometry(geometryEllipse,"Place circle");
                    else
                        base.AddNewGeometry(geometry,"Place circle");
                    // Resets for the next circle; p1 and p2 move to the last click and are
                    // replaced by the next mouse move.
                    stage = 0;
                    SetPrompt();
                    p1 = p3;
                    p2 = p3;
                    BuildGeometry();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Stepping back keeps the old point values; the next mouse move replaces the point
                // that is now pending.
                if (stage > 0)
                {
                    stage--;
                    BuildGeometry();
                    this.Refresh();
                    SetPrompt();
                }
            }
        }
        /// <summary>
        /// The mouse moves only the pending point: p1 at stage 0, p2 together with p3 at stage 1,
        /// and p3 at stage 2.
        /// </summary>
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (stage == 0)
            {
                p1 = Manager.MouseWorldLocation().Project();
                p2 = p1;
                p3 = p1;
                BuildGeometry();
                this.Refresh();
            }
            else if (stage == 1)
            {
                p2 = Manager.MouseWorldLocation().Project();
                p3 = p2;
                BuildGeometry();
                this.Refresh();
            }
            else
            {
                p3 = Manager.MouseWorldLocation().Project();
                BuildGeometry();
                this.Refresh();
            }
        }
        protected override void DrawEffects(SpatialVUScene scene, Graphics g)
        {
            // Markers appear only for points already placed; the pending one is shown by the
            // preview itself.
            if (stage >= 1)
                DrawPointMarker(scene, g, p1);
            if (stage >= 2)
                DrawPointMarker(scene, g, p2);
        }
    }
}

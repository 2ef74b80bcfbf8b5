/*
 * Draws a circle or arc on the XY plane from two points on it and a mid point, clicked in that
 * order. Mouse moves keep the pending point under the cursor and rebuild the preview through
 * BuildGeometry. The third left click commits the arc, or the filled ellipse when Fill is set, and
 * a right click steps back one stage. The geometry fields, radius settings and AddNewGeometry come
 * from DrawCircleCommandBase.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Draw circle from point,point,mid point on 2D XY plane
    /// </summary>
    public class DrawCirclePointPointMid2DCommand : DrawCircleCommandBase
    {
        public override string Name
        {
            get
            {
                return "DrawCirclePointPointMid2D";
            }
        }
        SPoint2D p1;
        SPoint2D p2;
        SPoint2D p3;
        /// <summary>
        /// 0 waits for the first point, 1 for the second and 2 for the mid point; it never goes
        /// past 2 because the third click resets it to 0.
        /// </summary>
        int stage = 0;
        /// <summary>
        /// Rebuilds the preview from p1, p2 and p3. The mid point p3 goes in as the middle Arc
        /// argument and p2 goes last, the reverse of DrawCircle3Points2DCommand. With an unlocked
        /// radius, the radius is read back as the length of the arc's Vx axis; with a locked
        /// radius, the stored Radius is passed in instead.
        /// </summary>
        protected override void BuildGeometry()
        {
            geometryEllipse = null;
            if (this.Manager != null)
            {
                if (RadiusLocked)
                {
                    geometry = new Arc(p1, p3, Radius, p2 , MakeCircle);
                    // The filled version is built from the arc's centre and axes.
                    if (Fill)
                        geometryEllipse = new Ellipse(geometry.Center, geometry.Vx, geometry.Vy);
                }
                else
                {
                    geometry = new Arc(p1, p3, p2 , MakeCircle);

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
                    this.Manager.Prompt("Click on mid point on circle");
                    break;
            }

        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (stage == 0)
                {
                    // An unlocked radius is zeroed at the start of each new circle so the previous
                    // value does not carry over.
                    if (!RadiusLocked)
                        SetRadius(0);
                    // Mouse positions are reduced to 2D with Project(); p2 and p3 start on p1 so
                    // the preview has three points before the next move.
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
                    // The commit rebuilds from the click position itself rather than relying on
                    // the last mouse-move preview.
                    p3 = Manager.MouseWorldLocation().Project();
                    BuildGeometry();

                    if (Fill)
                        base.AddNewGeometry(geometryEllipse,"Place circle");
                    else
                        base.AddNewGeometry(geometry,"Place circle");
                    // After committing, p1 and p2 are moved to the last click so the preview
                    // restarts there; the next mouse move at stage 0 overwrites them.
                    stage = 0;
                    SetPrompt();
                    p1 = p3;
                    p2 = p3;
                    BuildGeometry();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click goes back one stage; the dropped point keeps its value until the
                // next mouse move overwrites it.
                if (stage > 0)
                {
                    stage--;
                    BuildGeometry();
                    this.Refresh();
                    SetPrompt();
                }
            }
        }
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // The mouse moves only the pending point: p1 at stage 0, p2 together with p3 at stage
            // 1, and p3 at stage 2.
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
            // Markers show only the points already placed: p1 from stage 1 on, and p2 at stage 2.
            if (stage >= 1)
                DrawPointMarker(scene, g, p1);
            if (stage == 2)
                DrawPointMarker(scene, g, p2);
        }
    }
}

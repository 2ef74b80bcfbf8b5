/*
 * Draws a circle on the XY plane from a centre click and a radius click. While the first click is
 * pending, the centre follows the mouse; after it, mouse moves set the radius to the cursor's
 * distance from the centre unless RadiusLocked is set. The second click commits the last preview,
 * as an ellipse when Fill is set, and a right click goes back to picking the centre.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Draw circle from center radius on 2D XY plane
    /// </summary>
    public class DrawCircleCenterRadius2DCommand : DrawCircleCommandBase
    {
        public override string Name
        {
            get
            {
                return "DrawCircleCenterRadius2D";
            }
        }
        SPoint2D center;

        int stage = 0;
        protected override void BuildGeometry()
        {
            geometryEllipse = null;
            if (this.Manager != null)
            {
                // Builds a full turn from 0 to 2π with axes along X and Y scaled by Radius; for a
                // Radius of 5 the axes are (5, 0) and (0, 5).
                geometry = new Arc(center, new SPoint2D(1, 0) * Radius, new SPoint2D(0, 1) * Radius,0,2*Math.PI, false);
                if (Fill) geometryEllipse = new Ellipse(geometry.Center, geometry.Vx, geometry.Vy);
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
                    this.Manager.Prompt("Click on circle center");
                    break;
                case 1:
                    this.Manager.Prompt("Click to choose circle radius");
                    break;
            }
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (stage == 0)
                {
                    // An unlocked radius starts from zero for each new circle.
                    if (!RadiusLocked) SetRadius(0);
                    center = Manager.MouseWorldLocation().Project();
                    stage++;
                    BuildGeometry();
                    this.Refresh();
                    SetPrompt();
                }
                else
                {
                    // No rebuild happens here, so the stored shape is the geometry built by the
                    // last mouse move or by the centre click.
                    if (Fill)
                        base.AddNewGeometry(geometryEllipse,"Place circle");
                    else
                        base.AddNewGeometry(geometry,"Place circle");         
                    
                    // Resetting to stage 0 lets the next circle start straight away; an unlocked
                    // radius is zeroed only on the next mouse move.
                    stage = 0;
                    SetPrompt();
                    BuildGeometry();
                }

            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click only matters once the centre is placed: it drops the centre back
                // to the mouse and clears an unlocked radius.
                if (stage == 1)
                {
                    stage=0;
                    if (!RadiusLocked) SetRadius(0);
                    center = Manager.MouseWorldLocation().Project();
                    BuildGeometry();
                    this.Refresh();
                    SetPrompt();
                }
            }

        }
        protected override void DrawEffects(SpatialVUScene scene, Graphics g)
        {
            // The centre marker appears only after the centre has been clicked.
            if (stage == 1)
                DrawPointMarker(scene, g, center);
        }
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (stage == 0)
            {
                if (!RadiusLocked) SetRadius(0);
                center = Manager.MouseWorldLocation().Project();
            }
            else
            {
                if (!RadiusLocked)
                {
                    // The radius is the distance from centre to cursor: a centre at (2, 3) and a
                    // cursor at (5, 7) give the vector (3, 4) and a radius of 5.
                    SPoint2D v = Manager.MouseWorldLocation().Project() - center;
                    SetRadius(v.Length());
                }
            }
            BuildGeometry();
            this.Refresh();
        }
    }
}

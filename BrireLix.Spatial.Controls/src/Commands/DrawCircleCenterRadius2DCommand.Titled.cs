/*
 * Draws a full 2D circle from a centre click and a radius set by the mouse. In mode 0 the centre
 * follows the mouse with the radius at zero; after the first click the radius follows the distance
 * from the centre to the mouse. The second click adds the circle, or an ellipse when Fill is set,
 * and starts over; a right click in mode 1 drops the centre.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DrawCircleCenterRadius2DCommand : DrawCircleCommandBase
    {
        private SPoint2D p;

        /// <summary>
        /// 0 while choosing the centre, 1 while choosing the radius.
        /// </summary>
        private int m_mode;

        public DrawCircleCenterRadius2DCommand()
        {

        }

        public override string Name
        {
            get => "2D Circle Center/Radius";
        }

        protected override void BuildGeometry()
        {
            geometryEllipse = null;

            if(Manager != null)
            {
                // Axes (1,0) and (0,1) scaled by Radius, with angles 0 to 2π, give a full circle,
                // so MakeCircle is not consulted. Example: radius 5 gives axes (5,0) and (0,5).
                geometry = new Arc(p, new SPoint2D(1, 0) * Radius,
                                            new SPoint2D(0, 1) * Radius, 0, System.Math.PI * 2);

                if (Fill == true)
                {
                    geometryEllipse = new Ellipse(geometry.Center, geometry.Vx, geometry.Vy);
                }
            }
            else
            {
                geometry = null;
            }
        }

        protected override void SetPrompt()
        {
            if (Manager == null)
            {
                return;
            }

            switch (m_mode)
            {
                case 0:
                {
                    Manager.Prompt("Click to set middle point of circle to center..");
                    break;
                }
                case 1:
                {
                    Manager.Prompt("Click to set middle point of circle radius handle..");
                    break;
                }
            }
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (m_mode == 0)
                {
                    if (RadiusLocked == false)
                    {
                        SetRadius(0);
                    }

                    p = Manager.MouseWorldLocation().Project();

                    m_mode++;

                    BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
                else
                {
                    // The circle added is the one last built by a mouse move; the click position
                    // itself is not read.
                    if (Fill == true)
                    {
                        base.AddNewGeometry(geometryEllipse, "2D Circle");
                    }
                    else
                    {
                        base.AddNewGeometry(geometry, "2D Circle");
                    }

                    m_mode = 0;

                    SetPrompt();

                    // Rebuilds the preview for mode 0 with the radius kept from the last circle.
                    BuildGeometry();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Cancels the centre: the radius is cleared unless locked and the centre moves to
                // the mouse.
                if (m_mode == 1)
                {
                    m_mode = 0;

                    if (RadiusLocked == false)
                    {
                        SetRadius(0);
                    }

                    this.p = Manager.MouseWorldLocation().Project();

                    this.BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
            }
        }

        protected override void DrawEffects(SpatialVUScene scene, Graphics g)
        {
            if(m_mode == 1)
            {
                DrawPointMarker(scene, g, p);
            }
        }

        /// <summary>
        /// A locked radius is never changed here, so in mode 1 the circle keeps its size.
        /// </summary>
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (m_mode == 0)
            {
                if(RadiusLocked == false)
                {
                    SetRadius(0);   
                }

                this.p = Manager.MouseWorldLocation().Project();
            }
            else
            {
                if(RadiusLocked == false)
                {
                    // Example: centre (2,3) and mouse (5,7) give a difference of (3,4) and a
                    // radius of 5.
                    SPoint2D diff = Manager.MouseWorldLocation().Project() - this.p;
                    SetRadius(diff.Length());
                }
            }

            this.BuildGeometry();

            base.Refresh();
        }
    }
}

/*
 * Draws a full 3D circle lying in the view plane from a centre click and a radius set by the
 * mouse. The centre follows the mouse until the first click, then the radius follows the mouse's
 * distance from the centre measured in the view plane. The second click adds the ArcZ and starts
 * over; a right click in mode 1 drops the centre.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DrawCircleCenterRadiusCommand : DrawCircleCommandBase
    {
        private SPoint3D p;

        private int m_mode;

        public DrawCircleCenterRadiusCommand()
        {

        }

        public override string Name
        {
            get => "3D Circle Center/Radius";
        }

        protected override void BuildGeometry()
        {
            if(Manager != null)
            {
                // The view's X and Y vectors scaled by Radius form the axes, so the circle faces
                // the viewer; angles 0 to 2π make it full, and MakeCircle is not consulted.
                geometryZ = new ArcZ(p, Manager.ActiveScene.ViewXVector * Radius,
                                            Manager.ActiveScene.ViewYVector * Radius, 0, System.Math.PI * 2);
            }
            else
            {
                geometryZ = null;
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

                    p = Manager.MouseWorldLocation();

                    m_mode++;

                    BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
                else
                {
                    // Adds the circle from the last mouse move; the click location is not read.
                    this.AddNewGeometry(geometryZ, "3D Circle");

                    m_mode = 0;

                    SetPrompt();

                    BuildGeometry();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Returns to centre picking, clearing the radius unless locked and moving the
                // centre to the mouse.
                if (m_mode == 1)
                {
                    m_mode = 0;

                    if (RadiusLocked == false)
                    {
                        SetRadius(0);
                    }

                    this.p = Manager.MouseWorldLocation();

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
        /// Mode 0 moves the centre and resets a free radius to zero; mode 1 sets a free radius from
        /// the mouse. Both then rebuild and refresh.
        /// </summary>
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (m_mode == 0)
            {
                if(RadiusLocked == false)
                {
                    SetRadius(0);   
                }

                this.p = Manager.MouseWorldLocation();
            }
            else
            {
                if(RadiusLocked == false)
                {
                    SPoint3D diff = Manager.MouseWorldLocation() - this.p;
                    // Removes the part of the offset along the view Z vector. Example: with view Z
                    // (0,0,1), an offset of (3,4,12) becomes (3,4,0), giving radius 5.
                    diff = diff - Manager.ActiveScene.ViewZVector * (diff.Dot((Manager.ActiveScene.ViewZVector)));
                    SetRadius(diff.Length());
                }
            }

            this.BuildGeometry();

            base.Refresh();
        }
    }
}

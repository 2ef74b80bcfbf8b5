/*
 * Draws a 3D circle or arc through three clicked world points, with a live preview. A mode counter
 * holds how many points are fixed; mouse moves update the current point and collapse the later
 * ones onto it, and left clicks fix it and advance. The third click adds an ArcZ and starts the
 * next circle at the last point; a right click steps back one point.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DrawCircle3PointsCommand : DrawCircleCommandBase
    {
        private SPoint3D p1;
        private SPoint3D p2;
        private SPoint3D p3;

        /// <summary>
        /// 0 to 2, the count of fixed points; it picks the point under the mouse, the prompt and
        /// the markers.
        /// </summary>
        private int m_mode;

        public DrawCircle3PointsCommand()
        {

        }

        public override string Name
        {
            get => "3D Circle 3 Points";
        }

        /// <summary>
        /// Only the ArcZ is built here; Fill changes just the on-screen fill that the base class
        /// draws.
        /// </summary>
        protected override void BuildGeometry()
        {
            if (Manager != null)
            {
                if (RadiusLocked == false)
                {
                    geometryZ = new ArcZ(p1, p2, p3, MakeCircle);
                    // SetRadius stores the measured length of Vx3D without rebuilding, so the
                    // locked-radius branch can reuse it.
                    this.SetRadius(geometryZ.Vx3D.Length());
                }
                else
                {
                    // With the radius locked, the overload that takes it between the second and
                    // third points is used.
                    geometryZ = new ArcZ(p1, p2, Radius, p3, MakeCircle);
                }
            }
            else
            {
                geometryZ = null;
            }
        }

        protected override void SetPrompt()
        {
            if(Manager == null)
            {
                return;
            }

            switch(m_mode)
            {
                case 0:
                {
                    Manager.Prompt("Click to set first point of circle..");
                    break;
                }
                case 1:
                {
                    Manager.Prompt("Click to set second point of circle..");
                    break;
                }
                case 2:
                {
                    Manager.Prompt("Click to set third point of circle..");
                    break;
                }
            }
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                if(m_mode == 0)
                {
                    if(this.RadiusLocked == false)
                    {
                        SetRadius(0);
                    }

                    // Points are full 3D mouse world locations, not projected.
                    p1 = Manager.MouseWorldLocation();
                    p2 = p1;
                    p3 = p1;

                    m_mode++;

                    BuildGeometry();

                    base.Refresh();

                    this.SetPrompt();
                }
                else if(m_mode == 1)
                {
                    p2 = Manager.MouseWorldLocation();
                    p3 = p2;

                    m_mode++;

                    BuildGeometry();

                    base.Refresh();

                    this.SetPrompt();
                }
                else
                {
                    p3 = Manager.MouseWorldLocation();

                    BuildGeometry();
                    // BuildGeometry runs first so the added arc uses the third point read at click
                    // time.
                    this.AddNewGeometry(geometryZ, "3D Circle");

                    m_mode = 0;

                    this.SetPrompt();


                    // Seeding the next circle with the last click makes the following preview
                    // start there.
                    p1 = p3;
                    p2 = p3;

                    BuildGeometry();
                }
            }
            else if(e.Button == MouseButtons.Right)
            {
                if(m_mode > 0)
                {
                    // Points are kept; the next mouse move overwrites the current point and the
                    // ones after it.
                    m_mode--;

                    BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
            }
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if(m_mode == 0)
            {
                p1 = Manager.MouseWorldLocation();
                p2 = p1;
                p3 = p1;

                BuildGeometry();

                base.Refresh();
            }
            else if(m_mode == 1)
            {
                p2 = Manager.MouseWorldLocation();
                p3 = p2;

                BuildGeometry();

                base.Refresh();
            }
            else
            {
                p3 = Manager.MouseWorldLocation();

                BuildGeometry();

                base.Refresh();
            }
        }

        /// <summary>
        /// p1 is marked once fixed (mode 1 and up), p2 from mode 2.
        /// </summary>
        protected override void DrawEffects(SpatialVUScene scene, Graphics g)
        {
            if(m_mode >= 1)
            {
                DrawPointMarker(scene, g, p1);
            }

            if (m_mode >= 2)
            {
                DrawPointMarker(scene, g, p2);
            }
        }

    }
}

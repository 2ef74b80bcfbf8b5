/*
 * Draws a 3D circle or arc from two clicked world points and a circumference point, with a live
 * preview. A mode counter tracks fixed points; mouse moves update the current point and collapse
 * the later ones onto it, and left clicks fix it and advance. The third click adds an ArcZ and
 * seeds the next circle at that point; a right click steps back one point.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DrawCirclePointPointMidCommand : DrawCircleCommandBase
    {
        private SPoint3D p1;
        private SPoint3D p2;
        private SPoint3D p3;
        
        /// <summary>
        /// 0 to 2, the count of fixed points; it drives the moving point, the prompt and the
        /// markers.
        /// </summary>
        private int m_mode;

        public DrawCirclePointPointMidCommand()
        {

        }

        public override string Name
        {
            get => "3D Circle P-P-M";
        }

        protected override void BuildGeometry()
        {
            if(Manager != null)
            {
                if(RadiusLocked == false)
                {
                    // The circumference point p3 is passed second, between the two clicked points;
                    // the radius is read back from the length of Vx3D.
                    geometryZ = new ArcZ(p1, p3, p2, this.MakeCircle);
                    SetRadius(geometryZ.Vx3D.Length());
                }
                else
                {
                    // A locked radius uses the overload with the radius after the circumference
                    // point.
                    geometryZ = new ArcZ(p1, p3, Radius, p2, this.MakeCircle);
                }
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
                        Manager.Prompt("Click to set circumference point of circle..");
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

                    p1 = Manager.MouseWorldLocation();
                    p2 = p1;
                    p3 = p1;

                    m_mode++;

                    BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
                else if (m_mode == 1)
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
                    // Built just before adding, so the ArcZ uses the point read at click time.
                    this.AddNewGeometry(geometryZ, "3D Circle");

                    m_mode = 0;

                    SetPrompt();


                    // Seeds the next circle's points at the last click so its preview starts
                    // there.
                    p1 = p3;
                    p2 = p3;

                    BuildGeometry();

                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (m_mode > 0)
                {
                    // The points stay; the next mouse move overwrites the current point and the
                    // ones after it.
                    m_mode--;

                    BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
            }
        }

        /// <summary>
        /// Full 3D mouse positions are used without projection; each move rebuilds and redraws the
        /// preview.
        /// </summary>
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (m_mode == 0)
            {
                p1 = Manager.MouseWorldLocation();
                p2 = p1;
                p3 = p1;

                BuildGeometry();

                base.Refresh();
            }
            else if (m_mode == 1)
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
        /// p1 is marked from mode 1 and p2 from mode 2; the circumference point is not marked.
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

/*
 * Measures the angle between two lines picked in a SpatialVUScene and shows it in an always-on-top
 * form as an acute and an obtuse value. The Select button clears the scene selection, makes a
 * SelectClickCommand current and subscribes to the engine's CommandEnded. When a
 * SelectClickCommand ends, the handler gathers the highlighted geometries of every top-level layer
 * and, through getAllObjects, of all their descendants. Only when exactly two are found does it
 * build a JoinJob from each one's 3D start and end points and fill both boxes from the difference
 * of their HA values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
    public partial class AngleTool : Form
    {
        /// <summary>
        /// Set only by the scene constructor; the parameterless constructor leaves it null, so
        /// Select needs a form built with a scene.
        /// </summary>
        private SpatialVUScene Scene;

        public AngleTool()
        {
            InitializeComponent();
        }

        public AngleTool(SpatialVUScene scene)
        {
            InitializeComponent();
            this.Scene = scene;
            // TopMost keeps the form above other windows while lines are being picked in the
            // scene.
            TopMost = true;
        }

        public double Acute
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(this.textAcute.Text))
                {
                    return Convert.ToDouble(this.textAcute.Text);
                }
                else
                    return -1.0;
            }
            set
            {
                this.textAcute.EditValue = value;
            }
        }

        /// <summary>
        /// Same rules as Acute for the obtuse box, including -1.0 when the box is blank.
        /// </summary>
        public double Obtuse
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(this.textObtuse.Text))
                {
                    return Convert.ToDouble(this.textObtuse.Text);
                }
                else
                    return -1.0;
                
            }
            set
            {
                this.textObtuse.EditValue = value;
            }
        }

        /// <summary>
        /// Clearing the selection first means the geometries counted when the command ends are only
        /// those picked during this command.
        /// </summary>
        void bnSelect_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Select two lines to determine angle in between lines.", "Toleranceman");
            Scene.Engine.UnSelectAll();
            Scene.Engine.CurrentCommand = new SelectClickCommand();
            // The result is produced later in Engine_CommandEnded; this line only arms the
            // command.
            Scene.Engine.CommandEnded += new EventHandler(Engine_CommandEnded);

        }

        /// <summary>
        /// Command ends from any other command type are ignored.
        /// </summary>
        void Engine_CommandEnded(object sender, EventArgs e)
        {
            if (sender is SelectClickCommand)
            {
                List<Geometry> tmpObjectsList = new List<Geometry>();
                // Each top-level layer's descendants are added before its own highlighted
                // geometries, so which line is index 0 and which is index 1 depends on the layer
                // tree.
                foreach (Layer lyr in Scene.Layers)
                {
                    tmpObjectsList.AddRange(getAllObjects(lyr));
                    foreach (Geometry geom in lyr.HighlightedGeometries())
                    {
                        tmpObjectsList.Add(geom);
                    }
                }
                // Any other count, including zero or three, leaves both boxes unchanged.
                if (tmpObjectsList.Count == 2)
                {
                    JoinJob firstObj = new JoinJob();
                    // The endpoints come back as geometries, and only their X, Y and Z values go
                    // into the new SPoint3D points for the JoinJob.
                    Geometry pnt = tmpObjectsList[0].Project3D().StartPoint3D();
                    Geometry pnt2 = tmpObjectsList[0].Project3D().EndPoint3D();
                    firstObj.StartPoint = new SPoint3D(pnt.X, pnt.Y, pnt.Z);
                    firstObj.EndPoint = new SPoint3D(pnt2.X, pnt2.Y, pnt2.Z);

                    JoinJob secondObj = new JoinJob();
                    Geometry pnt3 = tmpObjectsList[1].Project3D().StartPoint3D();
                    Geometry pnt4 = tmpObjectsList[1].Project3D().EndPoint3D();
                    secondObj.StartPoint = new SPoint3D(pnt3.X, pnt3.Y, pnt3.Z);
                    secondObj.EndPoint = new SPoint3D(pnt4.X, pnt4.Y, pnt4.Z);

                    // The difference is folded into 0-180 first; acute and obtuse are then supplementary.
                    // For a difference of 120 or 240, acute = 60 and obtuse = 120. At exactly 90, both show 90.
                    double tempAngle = Math.Abs(firstObj.HA - secondObj.HA);
                    // Rounding to 2 decimals happens before the comparison with 90, so a folded
                    // difference of 89.999 becomes 90.0 and both boxes show 90.
                    tempAngle = Math.Round(tempAngle > 180.0 ? 360.0 - tempAngle : tempAngle, 2);

                    this.Acute = tempAngle <= 90.0 ? tempAngle : Math.Round(180.0 - tempAngle, 2);
                    this.Obtuse = tempAngle >= 90.0 ? tempAngle : Math.Round(180.0 - tempAngle, 2);
                }                
            }
        }

        /// <summary>
        /// Recurses depth-first through lyr.Children and adds each child's subtree results before
        /// that child's own highlighted geometries. The highlighted geometries of lyr itself are
        /// not included, because the caller adds them. A layer with no children returns an empty
        /// list.
        /// </summary>
        private List<Geometry> getAllObjects(Layer lyr)
        {
            List<Geometry> tmpList = new List<Geometry>();
            foreach (Layer child in lyr.Children)
            {
                tmpList.AddRange(getAllObjects(child));
                foreach (Geometry geom in child.HighlightedGeometries())
                {
                    tmpList.Add(geom);
                }
            }
            return tmpList;
        }
    }
}

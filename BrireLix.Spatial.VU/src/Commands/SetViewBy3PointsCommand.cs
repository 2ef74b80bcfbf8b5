/*
 * Reorients the active scene's view onto the plane through three clicked points. OnStartup turns
 * on an unfilled tracked line string. Each mouse down checks it, and once it holds three vertices
 * after filtering, fits a plane, builds an axis frame from it, hands that frame to
 * SetViewOrientation and ends the command.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Scene;

namespace BrireLix.Spatial.VU.Commands
{
    public class SetViewBy3PointsCommand : DrawCommandBase
    {
        public SetViewBy3PointsCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Set view by 3 points"; }
        }

        protected override void OnStartup()
        {
            Manager.TrackedLineString = new LineStringZ();
            Manager.TrackingLineStringActive = true;
            Manager.FillTrackLineString = false;
            Manager.Prompt("Specify view's 3 points");
        }
        protected override void OnCleanup()
        {
            Manager.TrackingLineStringActive = false;
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            LineStringZ l = GetTrackedLinestring();
            // Filtered with a 0.000001 tolerance before the count is checked; with fewer than
            // three vertices the command keeps waiting.
            l.FilterDistanceInPlace(0.000001);
            if (l.VertexCount == 3)
            {
                SPoint3D n = new SPoint3D();
                SPoint3D a = new SPoint3D();
                l.FitPlane(ref n, ref a);
                // Flips the fitted normal so it lies within 90 degrees of the current view Z.
                if (n.Dot(Manager.ActiveScene.ViewZVector) < 0)
                {
                    n *= -1;
                }
                var x = (Manager.ActiveScene.ViewXVector * n).Normalize();
                // A normalized vector has length 1, so a length under 0.5 means the product was
                // degenerate, and GetANormal supplies a substitute axis.
                if (x.Length() < 0.5)
                {
                    x = n.GetANormal();
                }
                var y = n * x;
                Manager.ActiveScene.SetViewOrientation(y, x, n, a);
                FireOnEnded();
            }
        }
    }
}

/*
 * View commands for the focused scene: a zoom that fits layers, fixed standard views, relative
 * views derived from the current view state, and two drag commands that set a view across or along
 * a dragged line. Every view change saves the scene state before applying the new one. The
 * one-shot commands work in OnStartup and end at once. The drag commands stay active: they
 * subscribe a painter for the rubber-band line on startup, remove it on cleanup, and end only when
 * a release produces a view.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Does nothing unless a current layer exists. It then fits to the layers returned by the
    /// GetSelectedLayers delegate if one is set, and otherwise to the current layer alone.
    /// </summary>
    public class ZoomFitLayerCommand : CommandHandlerBase
    {
        public override string Name { get { return "Zoom Fit Layer"; } }
        protected override void OnStartup()
        {
            if (Manager.CurrentLayer != null)
            {
                if (Manager.GetSelectedLayers != null)
                {
                    var layers = Manager.GetSelectedLayers.Invoke();
                    Manager.FocusedScene.ZoomFit(layers);
                }
                else
                    Manager.FocusedScene.ZoomFit(Manager.CurrentLayer);
            }
            FireOnEnded();
        }
    }
    /// <summary>
    /// Standard views: each one saves the focused scene's state, applies a fixed LocationBookmark
    /// and ends.
    /// </summary>
    public class ViewTopCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewTop"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(VU.LocationBookmark.Top);
            FireOnEnded();
        }
    }
    public class ViewPosXCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewPosX"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(VU.LocationBookmark.PosX);
            FireOnEnded();
        }
    }
    public class ViewNegXCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewNegX"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(VU.LocationBookmark.NegX);
            FireOnEnded();
        }
    }
    public class ViewPosYCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewPosY"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(VU.LocationBookmark.PosY);
            FireOnEnded();
        }
    }
    public class ViewNegYCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewNegY"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(VU.LocationBookmark.NegY);
            FireOnEnded();
        }
    }
    public class ViewBottomCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewBottom"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(VU.LocationBookmark.Bottom);
            FireOnEnded();
        }
    }
    public class ViewOrthoCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewOrtho"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(VU.LocationBookmark.Ortho);
            FireOnEnded();
        }
    }
    /// <summary>
    /// Takes the view state returned by FromLeft and shifts it by half the world width along the
    /// negative view X vector; with a WorldWidth of 200, the shift is 100 units.
    /// </summary>
    public class ViewFromLeftCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewFromLeft"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromLeft().Shift(Manager.FocusedScene.ViewXVector * (-Manager.FocusedScene.WorldWidth / 2)));
            FireOnEnded();
        }
    }
    /// <summary>
    /// Mirrors the left view, using FromRight and a positive half-width shift along the view X
    /// vector.
    /// </summary>
    public class ViewFromRightCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewFromRight"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromRight().Shift(Manager.FocusedScene.ViewXVector * (Manager.FocusedScene.WorldWidth / 2)));
            FireOnEnded();
        }
    }

    /// <summary>
    /// Shifts the state by half the world height along the view Y vector; the bottom view below
    /// uses the negative shift.
    /// </summary>
    public class ViewFromTopCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewFromTop"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromTop().Shift(Manager.FocusedScene.ViewYVector * (Manager.FocusedScene.WorldHeight / 2)));
            FireOnEnded();
        }
    }

    public class ViewFromBottomCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewFromBottom"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromBottom().Shift(Manager.FocusedScene.ViewYVector * (-Manager.FocusedScene.WorldHeight / 2)));
            FireOnEnded();
        }
    }
    /// <summary>
    /// The FromOrtho state is applied as it is, with no shift.
    /// </summary>
    public class ViewFromOrthoCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewFromOrtho"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromOrtho());
            FireOnEnded();
        }
    }

    /// <summary>
    /// Shifts the state by the full view depth along the view Z vector.
    /// </summary>
    public class ViewFromBackCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewFromBack"; } }
        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromBack().Shift(Manager.FocusedScene.ViewZVector * Manager.FocusedScene.ViewDepth));
            FireOnEnded();
        }
    }
    /// <summary>
    /// Section view: a left drag across the scene turns the view to look across the dragged line,
    /// sized so the line fills the view width with a margin.
    /// </summary>
    public class ViewSectionCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewSection"; } }
        protected override void OnStartup()
        {
            Manager.Prompt("Drag along section to view");
            Manager.DrawDynamics += Manager_DrawDynamics;
        }

        protected override void OnCleanup()
        {
            // Removing the handler here keeps the rubber-band painter from running after the
            // command ends.
            Manager.DrawDynamics -= Manager_DrawDynamics;
        }
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Only a left-button drag moves the end point; RefreshDynamics then redraws the
            // rubber-band line.
            if (e.Button == MouseButtons.Left)
            {
                endPos = Manager.MouseWorldLocation();
                Manager.RefreshDynamics(null);
            }
        }
        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                startPos = Manager.MouseWorldLocation();
            }
        }
        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                endPos = Manager.MouseWorldLocation();
                Manager.FocusedScene.GetViewWorldSize(out var w, out var h);

                var v = (endPos - startPos);
                var length = v.Length();
                // A click without a drag leaves both the view and the command unchanged, so the
                // user can drag again.
                if (length < 0.001) return;

                VU.LocationBookmark nv = new VU.LocationBookmark();
                // The new scale is the current one times length / w × 1.1. For example, w = 100
                // and length = 50 give 0.55 times the current scale.
                nv.ViewScale = Manager.FocusedScene.ViewScale * length / w * 1.1;
                nv.Vx = v.Normalize();
                // The new axes are built from the drag direction and the current view Z vector and
                // then normalized, so the result depends on the current view as well as on the
                // drag.
                nv.Vz = (nv.Vx * Manager.FocusedScene.ViewZVector).Normalize();
                nv.Vy = nv.Vx * nv.Vz;
                // The center is the drag midpoint moved against Vy by h × length / w / 2. For
                // example, w = 100, h = 60 and length = 50 give 60 × 50 / 100 / 2 = 15.
                nv.ViewCenter = (endPos + startPos) / 2 - nv.Vy * (h * length / w / 2);
                // Only the center and the scale are applied from this bookmark; depth is not used.
                nv.UseDepth = false;
                nv.UseCenter = true;
                nv.UseScale = true;

                Manager.FocusedScene.SaveState();
                Manager.FocusedScene.SetViewState(nv);
                FireOnEnded();
            }
        }

        SPoint3D startPos, endPos;
        /// <summary>
        /// Draws the dragged line with a 3-pixel gray pen at alpha 192, between the screen
        /// positions of both ends.
        /// </summary>
        private void Manager_DrawDynamics(SpatialVUScene scene, System.Drawing.Graphics g)
        {
            var pt1 = scene.WorldCoordsToScreenF(startPos);
            var pt2 = scene.WorldCoordsToScreenF(endPos);

            using (var pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(192, System.Drawing.Color.Gray), 3))
                g.DrawLine(pen, pt1, pt2);

        }
    }
    /// <summary>
    /// Along-section view: the dragged line becomes the viewing direction, and the view depth is
    /// set to the line's length.
    /// </summary>
    public class ViewAlongSectionCommand : CommandHandlerBase
    {
        public override string Name { get { return "ViewAlongSection"; } }
        protected override void OnStartup()
        {
            Manager.Prompt("Drag along section to view along");
            Manager.DrawDynamics += Manager_DrawDynamics;
        }

        protected override void OnCleanup()
        {
            Manager.DrawDynamics -= Manager_DrawDynamics;
        }
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                endPos = Manager.MouseWorldLocation();
                Manager.RefreshDynamics(null);
            }
        }
        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                startPos = Manager.MouseWorldLocation();
            }
        }
        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                endPos = Manager.MouseWorldLocation();
                Manager.FocusedScene.GetViewWorldSize(out var w, out var h);

                var v = (endPos - startPos);
                var length = v.Length();
                if (length < 0.001) return;

                VU.LocationBookmark nv = new VU.LocationBookmark();
                // Vz points from the start of the drag towards its end.
                nv.Vz = v.Normalize();
                nv.Vx = Manager.FocusedScene.ViewZVector * nv.Vz;
                var vl = nv.Vx.Length();
                // Vx is built from the current view Z vector and the drag direction. If its length
                // is under 0.1, the command returns without changing the view and stays active.
                if (vl < 0.1) return;
                // Dividing by its length makes Vx a unit vector.
                nv.Vx = nv.Vx / vl;
                nv.Vy = nv.Vx * nv.Vz;
                // The view starts at the drag start and reaches as deep as the drag length. The
                // current scale is kept because UseScale is false.
                nv.ViewCenter = startPos;
                nv.ViewDepth = length;
                nv.UseDepth = true;
                nv.UseCenter = true;
                nv.UseScale = false;

                Manager.FocusedScene.SaveState();
                Manager.FocusedScene.SetViewState(nv);
                FireOnEnded();
            }
        }

        SPoint3D startPos, endPos;

        private void Manager_DrawDynamics(SpatialVUScene scene, System.Drawing.Graphics g)
        {
            // Skips drawing when either the scene or the graphics object is missing.
            if (scene == null || g == null) return;
            var pt1 = scene.WorldCoordsToScreenF(startPos);
            var pt2 = scene.WorldCoordsToScreenF(endPos);

            using (var pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(192, System.Drawing.Color.Gray), 3))
                g.DrawLine(pen, pt1, pt2);

        }
    }
}

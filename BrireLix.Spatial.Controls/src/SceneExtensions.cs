/*
 * Attaches a title bar, a horizontal scroll bar and a vertical scroll bar to a scene view and
 * keeps them laid out around it. CreateSceneControls builds the three controls and parents them to
 * the given container, or to the scene itself when there is no container. When a container is
 * given, it also hooks the container's Resize so that SizeScene lays the controls out again. The
 * Get lookups find each piece by its type among a control's children. The scroll-bar lookups also
 * search that control's siblings for a bar whose View is the control. The ActualScene helpers give
 * the space left after the bars are subtracted.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Editors;
using BrireLix.Spatial.Controls.StoryBoard;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Controls.VirtualTree;
using BrireLix.Spatial.Controls.Extensions;

namespace BrireLix.Spatial.Controls
{

    public static class SceneExtensions
    {

        /// <summary>
        /// Layout is wired up only when a container is passed; without one, the bars sit inside the
        /// scene and no resize handler is attached.
        /// </summary>
        public static void CreateSceneControls(this SpatialVUScene scene, Control parent = null)
        {
            CreateHorizontalScroll(scene, parent);
            CreateTitleBar(scene, parent);
            CreateVerticalScroll(scene, parent);

            if (parent != null)
            {
                // Any dock style on the container is cleared, so its size comes from its own
                // bounds rather than from docking in its parent.
                if (parent.Dock != DockStyle.None)
                {
                    parent.Dock = DockStyle.None;
                }
                // The handler is static, so every container passed here shares it and the sender
                // tells which one to lay out; the direct call then gives the first layout at once.
                parent.Resize += Parent_Resize;
                SizeScene(parent);
            }
        }

        private static void Parent_Resize(object sender, EventArgs e)
        {
            SizeScene(sender as Control);
        }

        /// <summary>
        /// Lays out the title bar across the top at its own height, the horizontal bar along the
        /// bottom, the vertical bar on the right between them, and the scene in the rest. Example:
        /// a 400x300 container with a 20-high title, a 17-wide vertical bar and a 17-high
        /// horizontal bar puts the scene at (3,20), sized 380x263.
        /// </summary>
        private static void SizeScene(Control ctl)
        {
            if (ctl != null)
            {
                Control scene = ctl.GetScene() as Control;
                ucTitleBar ucTitle = ctl.GetSceneTitleBar();
                SpatialVUVScrollBar vsc = ctl.GetSceneVScrollBar();
                SpatialVUHScrollBar hsc = ctl.GetSceneHScrollBar();

                ucTitle?.SetBounds(0, 0, ctl.Width, ucTitle.Height);
                vsc?.SetBounds(ctl.Width - vsc.Width, ucTitle == null ? 0 : ucTitle.Height, vsc.Width, ctl.Height - hsc.Height - (ucTitle == null ? 0 : ucTitle.Height));
                hsc?.SetBounds(0, ctl.Height - hsc.Height, ctl.Width, hsc.Height);
                // Math.Max keeps the scene at least 1x1 even when the container is smaller than
                // its bars.
                scene?.SetBounds(3, ucTitle == null ? 0 : ucTitle.Height, Math.Max(ctl.Width - 3 - (vsc == null ? 0 : vsc.Width), 1), Math.Max(ctl.Height - (ucTitle == null ? 0 : ucTitle.Height) - (hsc == null ? 0 : hsc.Height), 1));

            }

        }

        public static void CreateVerticalScroll(SpatialVUScene scene, Control parent = null)
        {
            SpatialVUVScrollBar ctl = new SpatialVUVScrollBar();
            ctl.Parent = (parent == null ? scene : parent);
            ctl.View = scene;
        }

        public static void CreateHorizontalScroll(SpatialVUScene scene, Control parent = null)
        {
            SpatialVUHScrollBar ctl = new SpatialVUHScrollBar();
            ctl.Parent = (parent == null ? scene : parent);
            ctl.View = scene;
        }

        public static void CreateTitleBar(this SpatialVUScene scene, Control parent = null)
        {
            ucTitleBar ctl = new ucTitleBar();

            ctl.Parent = (parent == null ? scene : parent);
            ctl.Scene = scene;

        }
        /// <summary>
        /// Returns the first direct child that is a scene, or null; children of children are not
        /// searched.
        /// </summary>
        public static SpatialVUScene GetScene(this System.Windows.Forms.Control parent)
        {
            foreach (object o in parent.Controls)
            {
                SpatialVUScene scene = o as SpatialVUScene;
                if (scene != null)
                {
                    return scene;
                }
            }

            return null;
        }
        public static ucTitleBar GetSceneTitleBar(this System.Windows.Forms.Control parent)
        {
            foreach (object o in parent.Controls)
            {
                ucTitleBar scene = o as ucTitleBar;
                if (scene != null)
                {
                    return scene;
                }
            }

            return null;
        }
        /// <summary>
        /// Top edge of the drawing area: the title bar height, or 0 when there is no title bar.
        /// </summary>
        public static int ActualSceneTop(this System.Windows.Forms.Control parent)
        {
            ucTitleBar ucTitle = parent.GetSceneTitleBar();
            if (ucTitle != null)
            {
                return ucTitle.Height;
            }
            return 0;
        }
        /// <summary>
        /// Subtracts only the horizontal bar; the title bar height is not taken off here.
        /// </summary>
        public static int ActualSceneHeight(this Control parent)
        {
            SpatialVUHScrollBar hsc = parent.GetSceneHScrollBar();
            return parent.Height - (hsc == null ? 0 : hsc.Height);
        }
        public static int ActualSceneWidth(this Control parent)
        {
            SpatialVUVScrollBar vsc = parent.GetSceneVScrollBar();
            return parent.Width - (vsc == null ? 0 : vsc.Width);
        }
        /// <summary>
        /// Searches the control's own children first, which is where the bars go when no container
        /// was given. It then searches its parent's children, which is where they go when a
        /// container was given, and there it accepts only a bar whose View is this control.
        /// </summary>
        public static SpatialVUHScrollBar GetSceneHScrollBar(this System.Windows.Forms.Control parent)
        {
            foreach (object o in parent.Controls)
            {
                SpatialVUHScrollBar scene = o as SpatialVUHScrollBar;
                if (scene != null)
                {
                    return scene;
                }
            }

            foreach (object o in parent.Parent.Controls)
            {
                SpatialVUHScrollBar scene = o as SpatialVUHScrollBar;
                if (scene != null && scene.View == parent)
                {
                    return scene;
                }
            }

            return null;
        }
        /// <summary>
        /// Same two-step search as the horizontal lookup, applied to the vertical bar.
        /// </summary>
        public static SpatialVUVScrollBar GetSceneVScrollBar(this System.Windows.Forms.Control parent)
        {
            foreach (object o in parent.Controls)
            {
                SpatialVUVScrollBar scene = o as SpatialVUVScrollBar;
                if (scene != null)
                {
                    return scene;
                }
            }

            foreach (object o in parent.Parent.Controls)
            {
                SpatialVUVScrollBar scene = o as SpatialVUVScrollBar;
                if (scene != null && scene.View == parent)
                {
                    return scene;
                }
            }

            return null;
        }
    }
}

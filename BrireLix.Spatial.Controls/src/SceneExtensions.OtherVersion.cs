/*
 * Builds and lays out the parts around a map scene. Scroll bars and a title bar are created as
 * children of a host control, or of the scene itself when no host is given, and each is bound to
 * the scene. When a host is given, its Resize event runs a manual layout that finds each part by
 * type among the host's direct children and sets its bounds: title bar across the top, horizontal
 * bar along the bottom, vertical bar on the right between them, and the scene filling the rest.
 * The Actual* helpers work out the scene's top, height and width from whichever parts are present.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.MapControl;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Convenience extensions for creating scenes
    /// </summary>
    public static class SceneExtensions
    {
        public static void CreateSceneControls(this SpatialVUScene scene, Control parent = null)
        {
            // The order fixes the child order in the parent; layout later looks children up by
            // type, so each kind should appear only once.
            CreateHorizontalScroll(scene, parent);
            scene.CreateTitleBar(parent);
            CreateVerticalScroll(scene, parent);
            if (parent != null)
            {
                // Docking would fight the manual SetBounds layout, so any dock style is cleared
                // first.
                if (parent.Dock != DockStyle.None) parent.Dock = DockStyle.None;
                // Each call adds another handler, so calling this twice for the same parent runs
                // the layout twice on every resize.
                parent.Resize += Parent_Resize;
                // Layout is applied once right away, since Resize fires only on later size
                // changes.
                Parent_Resize(parent, null);
            }

        }

        /// <summary>
        /// Adapts the event signature; a sender that is not a Control becomes null, and the
        /// overload then does nothing.
        /// </summary>
        private static void Parent_Resize(object parent, EventArgs e)
        {
            Parent_Resize(parent as Control);
        }

        private static void Parent_Resize(Control parent)
        {
            if (parent != null)
            {
                Control sceneControl = parent.GetScene();
                var titlebar = parent.GetSceneTitleBar();
                var vScrollBar = parent.GetSceneVScrollBar();
                var hScrollBar = parent.GetSceneHScrollBar();
                // The title bar keeps its own height and spans the full width.
                if (titlebar != null)
                    titlebar.SetBounds(0, 0, parent.Width, titlebar.Height);
                if (vScrollBar != null)
                    vScrollBar.SetBounds(parent.Width - vScrollBar.Width, titlebar == null ? 0 : titlebar.Height, vScrollBar.Width, parent.Height - hScrollBar.Height - (titlebar == null ? 0 : titlebar.Height));
                // The horizontal bar spans the full width under everything else, so the vertical
                // bar stops above it.
                if (hScrollBar != null)
                    hScrollBar.SetBounds(0, parent.Height - hScrollBar.Height, parent.Width, hScrollBar.Height);
                // The scene is inset 3 pixels from the left, and its width and height are clamped
                // to at least 1. For example, a 400×300 host with a 20-high title bar, a 17-wide
                // vertical bar and a 17-high horizontal bar places the scene at (3,20) with size
                // 380×263.
                if (sceneControl != null)
                    sceneControl.SetBounds(3, titlebar == null ? 0 : titlebar.Height, Math.Max(parent.Width - 3 - (vScrollBar == null ? 0 : vScrollBar.Width), 1), Math.Max(parent.Height - (titlebar == null ? 0 : titlebar.Height) - (hScrollBar == null ? 0 : hScrollBar.Height), 1));
            }
        }

        public static void CreateVerticalScroll(SpatialVUScene scene, Control parent = null)
        {
            SpatialVUVScrollBar _vScroll;
            _vScroll = new SpatialVUVScrollBar();
            // With no parent the scroll bar sits inside the scene itself.
            _vScroll.Parent = parent == null ? scene : parent;
            _vScroll.View = scene;
        }
        public static void CreateHorizontalScroll(SpatialVUScene scene, Control parent = null)
        {
            SpatialVUHScrollBar _hScroll;
            _hScroll = new SpatialVUHScrollBar();
            _hScroll.Parent = parent == null ? scene : parent;
            _hScroll.View = scene;
        }

        /// <summary>
        /// Unlike the two scroll-bar creators, this is an extension method, which is why
        /// CreateSceneControls calls it through the scene.
        /// </summary>
        public static void CreateTitleBar(this SpatialVUScene scene, Control parent = null)
        {
            ucTitleBar _titleBar;
            _titleBar = new ucTitleBar();
            _titleBar.Parent = parent == null ? scene : parent;
            _titleBar.Scene = scene;
        }

        public static SpatialVUScene GetScene(this Control parent)
        {
            // Returns the first matching child; the other Get lookups below work the same way.
            foreach (object ctl in parent.Controls) {
                SpatialVUScene match = ctl as SpatialVUScene;
                if (match != null) return match; 
            }
            // Null means no child of that type, which is why Parent_Resize checks each lookup
            // before using it.
            return null;


        }

        public static ucTitleBar GetSceneTitleBar(this Control parent)
        {
            foreach (object ctl in parent.Controls)
            {
                ucTitleBar match = ctl as ucTitleBar;
                if (match != null) return match;
            }
            return null;

        }

        public static int ActualSceneTop(this Control parent)
        {
            // This matches the top edge Parent_Resize gives the scene.
            var t = parent.GetSceneTitleBar();
            if(t!= null) return t.Height;
            return 0;
        }
        public static int ActualSceneHeight(this Control parent)
        {
            var h = parent.GetSceneHScrollBar();
            // Only the horizontal bar is subtracted here, not the title bar; ActualSceneTop gives
            // the title height separately.
            return parent.Height - (h == null? 0: h.Height);   
        }

        public static int ActualSceneWidth(this Control parent)
        {
            var v = parent.GetSceneVScrollBar();
            // This width does not subtract the 3-pixel left inset that Parent_Resize applies to
            // the scene.
            return parent.Width - (v == null ? 0 : v.Width);
        }

        public static SpatialVUHScrollBar GetSceneHScrollBar(this Control parent)
        {
            foreach (object ctl in parent.Controls)
            {
                SpatialVUHScrollBar match = ctl as SpatialVUHScrollBar;
                if (match != null) return match;
            }
            return null;
        }

        /// <summary>
        /// Only direct children are searched; a bar nested in another child control is not found.
        /// </summary>
        public static SpatialVUVScrollBar GetSceneVScrollBar(this Control parent)
        {
            foreach (object ctl in parent.Controls)
            {
                SpatialVUVScrollBar match = ctl as SpatialVUVScrollBar;
                if (match != null) return match;
            }
            return null;
        }


    }
}

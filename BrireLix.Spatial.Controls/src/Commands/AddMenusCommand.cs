/*
 * These command handlers each override OnStartup to open a tool window, reset the focused scene's
 * view, or start a mouse gesture that builds a new view. Most window commands search
 * Application.OpenForms for an open instance of their form type and activate it instead of making
 * a second one. The grid and pivot commands also match on the current layer, and StatsCommand
 * keeps its own static map from layer to window. View commands call SaveState on the focused scene
 * before SetViewState, passing either a fixed LocationBookmark or one derived from the current
 * view state. ViewAlongSectionCommand and ViewSectionCommand take a start point on left mouse
 * down, track the end while dragging and draw a rubber-band line through DrawDynamics, then build
 * a LocationBookmark on mouse up.
 */
using System.Collections.Generic;
using DevExpress.XtraBars;
using BrireLix.Spatial.Controls.Forms.Cam;
using BrireLix.Spatial.Controls.Forms.Data;
using BrireLix.Spatial.Controls.Forms.Manufacturing;
using BrireLix.Spatial.Controls.Forms.Search;
using BrireLix.Spatial.Controls.Forms.Syntax;
using BrireLix.Spatial.Controls.Forms.Topology;
using BrireLix.Spatial.Controls.Themes;
using BrireLix.Spatial.Controls.Xml;
using BrireLix.Spatial.Generators.UserTools.Collection;
using BrireLix.Spatial.Generators.UserTools.DataWrapper;
using BrireLix.Spatial.Generators.UserTools.Draw;
using BrireLix.Spatial.Generators.UserTools.File;
using BrireLix.Spatial.Generators.UserTools.Layers;
using BrireLix.Spatial.Generators.UserTools.Selection;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.UI;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Opens a single frmSetViewCenter window owned by the active scene, or brings the open one
    /// forward; unlike most commands here it does not call FireOnEnded after showing the window.
    /// </summary>
    public class SetViewCenterCommand : CommandHandlerBase
    {
        public SetViewCenterCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136118849);

        protected override void OnStartup()
        {
            frmSetViewCenter f = null;

            // Application.OpenForms is searched so that running the command again reuses the open
            // window rather than creating another; the break keeps the first match.
            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is frmSetViewCenter)
                {
                    f = x as frmSetViewCenter;
                    break;
                }
            }

            if (f == null)
            {
                f = new frmSetViewCenter();
                // Manager is assigned before Show, so the form already holds the command's manager
                // when it first appears.
                f.Manager = Manager;
                // Show with the active scene as owner is modeless, so OnStartup returns without
                // waiting for the window to close.
                f.Show(Manager.ActiveScene);
            }
            else
            {
                f.Activate();
            }
        }
    }

    /// <summary>
    /// Opens or activates a frmGetOrientation window placed just above the mouse pointer; it does
    /// not call FireOnEnded.
    /// </summary>
    public class SetViewOrientationCommand : CommandHandlerBase
    {
        /// <summary>
        /// The constructor always assigns this field, so the initializer value is replaced whenever
        /// an instance is made.
        /// </summary>
        string _angleDisplayFormat = global::StringTable.alp(-136118837);

        public SetViewOrientationCommand(string angleDisplayFormat)
            : base()
        {
            _angleDisplayFormat = angleDisplayFormat;
        }

        /// <summary>
        /// Read-write access to the format string passed at construction; nothing shown here hands
        /// it to the form.
        /// </summary>
        public string AngleDisplayFormat { get => _angleDisplayFormat; set => _angleDisplayFormat = value; }

        public override string Name => global::StringTable.alp(-136118820);

        protected override void OnStartup()
        {
            frmGetOrientation f = null;

            // This loop has no break, so if several frmGetOrientation forms are open, the last one
            // in OpenForms is kept.
            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is frmGetOrientation)
                {
                    f = x as frmGetOrientation;
                }
            }

            if (f == null)
            {
                f = new frmGetOrientation();
                f.Manager = Manager;
                // Sets the form's top-left corner at the cursor's X and at the cursor's Y minus
                // the form height, so the new window sits directly above the pointer. For example,
                // a cursor at (500, 400) and a form height of 120 put the corner at (500, 280).
                f.SetDesktopLocation(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y - f.Height);
                f.Show(Manager.ActiveScene);
            }
            else
            {
                f.Activate();
            }
        }
    }

    /// <summary>
    /// Opens or activates the single frmAddCircle window, then ends the command at once while the
    /// window stays open.
    /// </summary>
    public class ShowDrawCircleCommand : CommandHandlerBase
    {
        public ShowDrawCircleCommand()
            : base()
        {
        }
        public override string Name => global::StringTable.alp(-136118793);

        protected override void OnStartup()
        {
            frmAddCircle f = null;

            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is frmAddCircle)
                {
                    f = x as frmAddCircle;
                    break;
                }
            }

            if (f == null)
            {
                f = new frmAddCircle();
                f.Manager = Manager;
                // ShowAtCursor runs before Show, so the position is set before the window is first
                // displayed.
                f.ShowAtCursor();
                f.Show(Manager.ActiveScene);
            }
            else
            {
                f.Activate();
            }
            // FireOnEnded runs on both branches, new form or reactivated one, and is not tied to
            // the form closing.
            FireOnEnded();
        }
    }

    /// <summary>
    /// Same open-or-activate pattern as the circle command, for the frmDrawRectangle form in the
    /// Forms namespace.
    /// </summary>
    public class ShowDrawRectangleCommand : CommandHandlerBase
    {
        public ShowDrawRectangleCommand()
            : base()
        {
        }
        public override string Name => global::StringTable.alp(-136121581);

        protected override void OnStartup()
        {
            Forms.frmDrawRectangle f = null;

            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is Forms.frmDrawRectangle)
                {
                    f = x as Forms.frmDrawRectangle;
                    break;
                }
            }

            if (f == null)
            {
                f = new Forms.frmDrawRectangle();
                f.Manager = Manager;
                // Positions the new form at the cursor before it is shown modeless with the active
                // scene as owner.
                f.ShowAtCursor();
                f.Show(Manager.ActiveScene);
            }
            else
            {
                f.Activate();
            }
            FireOnEnded();
        }
    }

    /// <summary>
    /// Shows the colour palette through the static frmColours.ShowColours entry point, passing the
    /// active scene, then ends.
    /// </summary>
    public class ShowPaletteCommand : CommandHandlerBase
    {
        public ShowPaletteCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119290);

        protected override void OnStartup()
        {
            frmColours.ShowColours(Manager.ActiveScene);
            FireOnEnded();
        }
    }

    /// <summary>
    /// Shows the currently selected geometries in one frmGeometryList window and reloads the list
    /// on every run.
    /// </summary>
    public class ShowSelectedCommand : CommandHandlerBase
    {
        /// <summary>
        /// The layer tree control given at construction; it is handed only to a frmGeometryList
        /// that this command creates.
        /// </summary>
        readonly ucLayerSet _treeLayerControl;

        public ShowSelectedCommand(ucLayerSet treeLayerControl)
            : base()
        {
            _treeLayerControl = treeLayerControl;
        }

        public override string Name => global::StringTable.alp(-136119277);

        protected override void OnStartup()
        {
            frmGeometryList f = null;

            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is frmGeometryList)
                {
                    f = x as frmGeometryList;
                    break;
                }
            }

            // TreeLayerControl is set only on a new form, so a reused form keeps the control it
            // was given when it was first created.
            if (f == null)
            {
                f = new frmGeometryList();
                f.TreeLayerControl = _treeLayerControl;
            }

            // Manager and the loaded geometries are set on every run, for new and reused forms
            // alike, so the list follows the current selection.
            f.Manager = Manager;
            f.LoadSelectedGeometries();

            // A new form, or an open one that is not visible, is shown with the active scene as
            // owner; a visible one is only activated. This command does not call FireOnEnded.
            if (!f.Visible)
                f.Show(Manager.ActiveScene);
            else
                f.Activate();
        }
    }

    /// <summary>
    /// Derives from DrawCommandBase rather than CommandHandlerBase but follows the same
    /// open-or-activate pattern, here for frmSmooth.
    /// </summary>
    public class SmoothCommand : DrawCommandBase
    {
        public SmoothCommand()
            : base()
        {
        }
        public override string Name => global::StringTable.alp(-136119252);

        protected override void OnStartup()
        {
            frmSmooth f = null;

            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is frmSmooth)
                {
                    f = x as frmSmooth;
                    break;
                }
            }

            if (f == null)
            {
                f = new frmSmooth();
                f.Manager = Manager;
                f.ShowAtCursor();
                f.Show(Manager.ActiveScene);
            }
            else
            {
                f.Activate();
            }
            FireOnEnded();
        }
    }

    /// <summary>
    /// Shows one frmLayerStats window per layer for the current layer, tracked in a static
    /// dictionary rather than by searching OpenForms.
    /// </summary>
    public class StatsCommand : CommandHandlerBase
    {
        /// <summary>
        /// Static, so every StatsCommand instance shares this map; while a layer's window is open,
        /// running the command again activates that window instead of adding one.
        /// </summary>
        static Dictionary<VU.Layer, frmLayerStats> Forms = new Dictionary<VU.Layer, frmLayerStats>();

        public StatsCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119245);

        protected override void OnStartup()
        {
            // The current layer is read once; the same reference is the dictionary key and the
            // value captured by the close handler.
            VU.Layer currLayer = Manager.CurrentLayer;

            if (currLayer != null)
            {
                frmLayerStats fStats;

                // A layer with no entry gets a new window, registered before it is shown, with a
                // handler that removes the entry when the window closes, so the next run for that
                // layer creates a fresh form.
                if (!Forms.TryGetValue(currLayer, out fStats))
                {
                    fStats = new frmLayerStats
                    {
                        Layer = currLayer
                    };

                    Forms[currLayer] = fStats;
                    // The lambda captures currLayer, so closing the window removes the key it was
                    // added under, even if the manager's current layer has changed since.
                    fStats.FormClosed += (sender, e) => Forms.Remove(currLayer);
                    fStats.Show(Manager.ActiveScene);
                }
                else
                {
                    fStats.Activate();
                }
            }
            else
            {
                // With no current layer only a message box appears and no window is opened.
                System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136120718));
            }
            // Reached on all three paths (new window, reactivated window, or no layer).
            FireOnEnded();
        }
    }

    /// <summary>
    /// Shows the offline synchronisation dialog modally for the manager's layer set, then ends.
    /// </summary>
    public class SynchronizeOfflineCommand : CommandHandlerBase
    {
        public SynchronizeOfflineCommand()
            : base()
        {
        }
        public override string Name => global::StringTable.alp(-136119230);

        protected override void OnStartup()
        {
            try
            {
                // ShowDialog blocks until the dialog closes, and the using block then disposes the
                // form.
                using (Forms.frmSyncOffline f = new Forms.frmSyncOffline
                {
                    LayerSet = Manager.LayerSet
                })
                {
                    f.ShowDialog();
                }
                FireOnEnded();
            }
            catch (System.Exception e)
            {
                // Any exception from building or showing the dialog is caught here, and its
                // Message is appended to a string-table text in a message box.
                System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119195) + e.Message);
            }
        }
    }

    /// <summary>
    /// Opens the tessellation form, or makes the open one visible again and activates it.
    /// </summary>
    public class TessellateCommand : CommandHandlerBase
    {
        public TessellateCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119173);

        protected override void OnStartup()
        {
            Forms.Draw.TessellationForm f = null;

            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is Forms.Draw.TessellationForm)
                {
                    f = x as Forms.Draw.TessellationForm;
                    break;
                }
            }

            if (f == null)
            {
                f = new Forms.Draw.TessellationForm();
                f.Manager = Manager;
                f.ShowAtCursor();
                f.Show(Manager.ActiveScene);
            }
            else
            {
                // Visible is set before Activate, so a form that was hidden but not closed appears
                // again rather than only taking focus.
                f.Visible = true;
                f.Activate();
            }
            FireOnEnded();
        }
    }

    /// <summary>
    /// Open-or-activate pattern for the single frmThin window, ending the command right after.
    /// </summary>
    public class ThinCommand : CommandHandlerBase
    {
        public ThinCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136120400);

        protected override void OnStartup()
        {
            frmThin f = null;

            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is frmThin)
                {
                    f = x as frmThin;
                    break;
                }
            }

            if (f == null)
            {
                f = new frmThin();
                f.Manager = Manager;
                f.ShowAtCursor();
                f.Show(Manager.ActiveScene);
            }
            else
            {
                f.Activate();
            }
            FireOnEnded();
        }
    }

    /// <summary>
    /// Open-or-activate pattern for the single frmTrimSurface window, ending the command right
    /// after.
    /// </summary>
    public class TrimCommand : CommandHandlerBase
    {
        public TrimCommand()
            : base()
        {
        }
        public override string Name => global::StringTable.alp(-136119158);

        protected override void OnStartup()
        {
            frmTrimSurface f = null;

            foreach (var x in System.Windows.Forms.Application.OpenForms)
            {
                if (x is frmTrimSurface)
                {
                    f = x as frmTrimSurface;
                    break;
                }
            }

            if (f == null)
            {
                f = new frmTrimSurface();
                f.Manager = Manager;
                f.ShowAtCursor();
                f.Show(Manager.ActiveScene);
            }
            else
            {
                f.Activate();
            }
            FireOnEnded();
        }
    }

    /// <summary>
    /// Two-point gesture that turns the view to look along a dragged line, starting at the press
    /// point and using the drag length as depth.
    /// </summary>
    public class ViewAlongSectionCommand : CommandHandlerBase
    {
        /// <summary>
        /// World positions of the gesture: Start is set on left button down and End follows the
        /// drag and is fixed on release. Both hold their default value until the first press, so
        /// the first dynamics draw uses those defaults.
        /// </summary>
        SPoint3D Start = default;
        SPoint3D End = default;

        public ViewAlongSectionCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119132);

        protected override void OnStartup()
        {
            // The prompt is shown and the rubber-band drawer is subscribed; the command then waits
            // for mouse events and does not end here.
            Manager.Prompt(global::StringTable.alp(-136119107));
            Manager.DrawDynamics += ViewAlongDrawDynamics;
        }

        /// <summary>
        /// Unsubscribes the drawer added in OnStartup, so the line stops being drawn once the
        /// command is cleaned up.
        /// </summary>
        protected override void OnCleanup()
        {
            Manager.DrawDynamics -= ViewAlongDrawDynamics;
        }

        /// <summary>
        /// End updates only while the left button is held, and each move asks the manager to
        /// refresh dynamics so the line can follow the pointer.
        /// </summary>
        protected override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                End = Manager.MouseWorldLocation();
                Manager.RefreshDynamics();
            }
        }

        /// <summary>
        /// Records the press point that becomes both the line's start and the new view centre.
        /// </summary>
        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Start = Manager.MouseWorldLocation();
            }
        }

        /// <summary>
        /// On left release, the drag becomes a new view frame: Vz along the drag, Vx and Vy from
        /// products with the current view axis.
        /// </summary>
        protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                LocationBookmark lbm;
                double mag;
                double hitWidth, hitHeight;
                SPoint3D Direction;
                double vectorToTargetLatitude;

                Manager.FocusedScene.GetViewWorldSize(out hitWidth, out hitHeight);

                lbm = new LocationBookmark();
                End = Manager.MouseWorldLocation();
                // Direction runs from the press point to the release point, and its length later
                // becomes the view depth.
                Direction = End - Start;
                mag = Direction.Length();

                // A drag shorter than 0.001 world units, such as a plain click, leaves the view
                // unchanged and returns without FireOnEnded.
                if (mag < 0.001)
                {
                    return;
                }

                lbm = new LocationBookmark();

                // The new viewing axis Vz is the unit drag direction.
                lbm.Vz = Direction.Normalize();
                // Vx is the cross product of the current view Z vector and Vz. For unit vectors
                // its length is the sine of the angle between them, so it shrinks toward zero as
                // the drag lines up with the line of sight.
                lbm.Vx = Manager.FocusedScene.ViewZVector * lbm.Vz;

                vectorToTargetLatitude = lbm.Vx.Length();
                // Lengths below 0.1 (an angle under about 5.7 degrees between the drag and the
                // current view axis) are rejected without changing the view, because the frame
                // would be poorly defined.
                if (vectorToTargetLatitude < 0.1)
                {
                    return;
                }

                // Dividing by the length makes Vx a unit vector, and Vy completes the frame. For
                // example, Vz = (1,0,0) and view Z = (0,0,1) give Vx = (0,1,0) and Vy =
                // (0,1,0)×(1,0,0) = (0,0,-1).
                lbm.Vx = lbm.Vx / vectorToTargetLatitude;
                lbm.Vy = lbm.Vx * lbm.Vz;

                // The view is centred on the press point with depth equal to the drag length; the
                // centre and depth flags are set and the scale flag is cleared.
                lbm.ViewCenter = Start;
                lbm.ViewDepth = mag;
                lbm.UseDepth = true;
                lbm.UseCenter = true;
                lbm.UseScale = false;

                // SaveState is called before SetViewState, following the order used by every view
                // command here.
                Manager.FocusedScene.SaveState();

                Manager.FocusedScene.SetViewState(lbm);

                FireOnEnded();
            }
        }

        /// <summary>
        /// Draws the gesture line from Start to End in screen coordinates and returns early if
        /// either argument is null.
        /// </summary>
        void ViewAlongDrawDynamics(SpatialVUScene scene, System.Drawing.Graphics graphics)
        {
            if (scene == null || graphics == null)
            {
                return;
            }

            // Both world points are converted with the scene passed in, so the line is drawn in
            // that scene's screen space.
            System.Drawing.PointF a = scene.WorldCoordsToScreenF(Start);
            System.Drawing.PointF b = scene.WorldCoordsToScreenF(End);

            // Gray with alpha 192 of 255 makes the line partly transparent, and the pen is width
            // 3; the using block disposes the pen after each draw.
            using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(192, System.Drawing.Color.Gray), 3))
                graphics.DrawLine(pen, a, b);
        }
    }

    /// <summary>
    /// Saves the focused scene's state and switches it to the fixed LocationBookmark.Bottom view.
    /// </summary>
    public class ViewBottomCommand : CommandHandlerBase
    {
        public ViewBottomCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119078);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(LocationBookmark.Bottom);
            FireOnEnded();
        }
    }

    /// <summary>
    /// Opens a data grid for the current layer, with one frmGrid per layer.
    /// </summary>
    public class ViewDrawingLayerDataCommand : CommandHandlerBase
    {
        public ViewDrawingLayerDataCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119051);

        protected override void OnStartup()
        {
            try
            {
                VU.Layer currLayer = Manager.CurrentLayer;

                // Without a current layer a message is shown and the command ends before any grid
                // work.
                if (currLayer == null)
                {
                    System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136120718));
                    FireOnEnded();
                    return;
                }

                // A layer whose Data is null gets a message instead of a grid.
                if (currLayer.Data != null)
                {
                    frmGrid f = null;

                    foreach (var x in System.Windows.Forms.Application.OpenForms)
                    {
                        // The match needs both the form type and the same Layer reference, so each
                        // layer keeps its own grid window.
                        if (x is frmGrid && (x as frmGrid).Layer == currLayer)
                        {
                            f = x as frmGrid;
                            break;
                        }
                    }

                    if (f == null)
                    {
                        f = new frmGrid();
                        f.Manager = Manager;
                        f.Layer = currLayer;
                        f.Text = global::StringTable.alp(-136118878) + currLayer.Description;
                        f.Show(Manager.ActiveScene);
                    }
                    else
                    {
                        // An existing grid for this layer is refreshed, set TopLevel, and
                        // activated rather than recreated.
                        f.RefreshData();
                        f.TopLevel = true;
                        f.Activate();
                    }

                    FireOnEnded();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119538));
                    FireOnEnded();
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions in the lookup or form setup are caught and shown with their Message.
                System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119505) + ex.Message);
            }
        }
    }

    /// <summary>
    /// Turns the current view to face from the back and shifts it along the current view Z vector
    /// by the current view depth.
    /// </summary>
    public class ViewFromBackCommand : CommandHandlerBase
    {
        public ViewFromBackCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119479);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            // All arguments are evaluated before SetViewState runs, so ViewZVector and ViewDepth
            // describe the old view. For example, a depth of 50 shifts the result 50 units along
            // the old ViewZVector.
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromBack().Shift(Manager.FocusedScene.ViewZVector * Manager.FocusedScene.ViewDepth));
            FireOnEnded();
        }
    }

    /// <summary>
    /// Turns the current view to face from below and moves it by half the visible world height
    /// against the view Y vector.
    /// </summary>
    public class ViewFromBottomCommand : CommandHandlerBase
    {
        public ViewFromBottomCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119462);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            // The shift is ViewYVector times -WorldHeight/2, read from the old view; a WorldHeight
            // of 200 moves it 100 units along -Y.
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromBottom().Shift(Manager.FocusedScene.ViewYVector * -Manager.FocusedScene.WorldHeight / 2));
            FireOnEnded();
        }
    }

    /// <summary>
    /// Turns the current view to face from the left and moves it by half the visible world width
    /// against the view X vector.
    /// </summary>
    public class ViewFromLeftCommand : CommandHandlerBase
    {
        public ViewFromLeftCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119439);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            // The shift is ViewXVector times -WorldWidth/2; a WorldWidth of 300 moves it 150 units
            // along -X of the old view.
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromLeft().Shift(Manager.FocusedScene.ViewXVector * -Manager.FocusedScene.WorldWidth / 2));
            FireOnEnded();
        }
    }

    /// <summary>
    /// Applies FromOrtho to the current view state without any shift.
    /// </summary>
    public class ViewFromOrthoCommand : CommandHandlerBase
    {
        public ViewFromOrthoCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119422);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromOrtho());
            FireOnEnded();
        }
    }

    /// <summary>
    /// Turns the current view to face from the right and moves it by half the visible width along
    /// the view X vector.
    /// </summary>
    public class ViewFromRightCommand : CommandHandlerBase
    {
        public ViewFromRightCommand()
            :base()
        {
        }

        public override string Name => global::StringTable.alp(-136119394);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            // Mirror of the left view, with +WorldWidth/2; a width of 300 gives a 150-unit shift
            // along +X.
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromRight().Shift(Manager.FocusedScene.ViewXVector * Manager.FocusedScene.WorldWidth / 2));
            FireOnEnded();
        }
    }

    /// <summary>
    /// Turns the current view to face from the top and moves it by half the visible height along
    /// the view Y vector.
    /// </summary>
    public class ViewFromTopCommand : CommandHandlerBase
    {
        public ViewFromTopCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119382);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            // Mirror of the bottom view, with +WorldHeight/2 along the old ViewYVector.
            Manager.FocusedScene.SetViewState(Manager.FocusedScene.GetViewState().FromTop().Shift(Manager.FocusedScene.ViewYVector * Manager.FocusedScene.WorldHeight / 2));
            FireOnEnded();
        }
    }

    /// <summary>
    /// Same per-layer grid flow as ViewDrawingLayerDataCommand, using its own message for a layer
    /// without data.
    /// </summary>
    public class ViewLayerDataCommand : CommandHandlerBase
    {
        public ViewLayerDataCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119356);

        protected override void OnStartup()
        {
            try
            {
                VU.Layer currLayer = Manager.CurrentLayer;

                if (currLayer == null)
                {
                    System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136120718));
                    FireOnEnded();
                    return;
                }

                if (currLayer.Data != null)
                {
                    frmGrid f = null;

                    foreach (var x in System.Windows.Forms.Application.OpenForms)
                    {
                        if (x is frmGrid && (x as frmGrid).Layer == currLayer)
                        {
                            f = x as frmGrid;
                            break;
                        }
                    }

                    if (f == null)
                    {
                        f = new frmGrid();
                        f.Manager = Manager;
                        f.Layer = currLayer;
                        f.Text = global::StringTable.alp(-136118878) + currLayer.Description;
                        f.Show(Manager.ActiveScene);
                    }
                    else
                    {
                        f.RefreshData();
                        f.TopLevel = true;
                        f.Activate();
                    }

                    // After a grid is created or activated, the manager, if not null, is told that
                    // UI windows changed; the drawing-layer version does not make this call.
                    Manager?.FireUIWindowsChanged();
                    FireOnEnded();

                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119344));
                    FireOnEnded();
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119505) + ex.Message);
            }
        }
    }

    /// <summary>
    /// Opens one pivot window per layer for the current layer, or activates the open one for that
    /// layer.
    /// </summary>
    public class ViewLayerPivotCommand : CommandHandlerBase
    {
        public ViewLayerPivotCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119309);

        protected override void OnStartup()
        {
            try
            {
                Layer currLayer = Manager.CurrentLayer;

                if (currLayer == null)
                {
                    System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136120718));
                    FireOnEnded();
                    return;
                }

                if (currLayer.Data != null)
                {
                    Forms.frmPivot f = null;

                    foreach (var x in System.Windows.Forms.Application.OpenForms)
                    {
                        // Matching on both the form type and the Layer reference keeps a separate
                        // pivot window for each layer.
                        if (x is Forms.frmPivot && (x as Forms.frmPivot).Layer == currLayer)
                        {
                            f = x as Forms.frmPivot;
                            break;
                        }
                    }

                    // A new pivot form gets the layer and a title built from a string-table text
                    // and the layer description; no Manager is assigned to it here.
                    if (f == null)
                    {
                        f = new Forms.frmPivot();
                        f.Layer = currLayer;
                        f.Text = global::StringTable.alp(-136119794) + currLayer.Description;
                        f.Show(Manager.ActiveScene);
                    }
                    else
                    {
                        f.TopLevel = true;
                        f.Activate();
                    }

                    // The manager, if present, is told that UI windows changed, then the command
                    // ends.
                    Manager?.FireUIWindowsChanged();
                    FireOnEnded();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119344));
                    FireOnEnded();
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119780) + ex.Message);
            }
        }
    }

    /// <summary>
    /// Saves state and switches to the fixed LocationBookmark.NegX view; the NegY, Ortho, PosX,
    /// PosY and Top commands below do the same with their own bookmarks.
    /// </summary>
    public class ViewNegXCommand : CommandHandlerBase
    {
        public ViewNegXCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119751);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(LocationBookmark.NegX);
            FireOnEnded();
        }
    }

    public class ViewNegYCommand : CommandHandlerBase
    {
        public ViewNegYCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119730);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(LocationBookmark.NegY);
            FireOnEnded();
        }
    }

    public class ViewOrthoCommand : CommandHandlerBase
    {
        public ViewOrthoCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119713);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(LocationBookmark.Ortho);
            FireOnEnded();
        }
    }

    public class ViewPosXCommand : CommandHandlerBase
    {
        public ViewPosXCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119697);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(LocationBookmark.PosX);
            FireOnEnded();
        }
    }

    public class ViewPosYCommand : CommandHandlerBase
    {
        public ViewPosYCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119684);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(LocationBookmark.PosY);
            FireOnEnded();
        }
    }

    /// <summary>
    /// Shows the current layer's relations in a modal dialog.
    /// </summary>
    public class ViewRelationsCommand : CommandHandlerBase
    {
        public ViewRelationsCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119667);

        protected override void OnStartup()
        {
            try
            {
                // The current layer must exist and be top-level; otherwise a message is shown and
                // the method returns before FireOnEnded.
                if (Manager.CurrentLayer == null || !Manager.CurrentLayer.IsTopLevel)
                {
                    System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119655));
                    return;
                }

                // The dialog is modal and disposed on exit, and it receives the layer's Relations
                // before it is shown.
                using (Forms.frmRelations f = new Forms.frmRelations())
                {
                    f.Relations = Manager.CurrentLayer.Relations;
                    f.ShowDialog();
                }

                FireOnEnded();
            }
            catch (System.Exception err)
            {
                System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119599) + err.Message);
            }
        }
    }

    /// <summary>
    /// Two-point gesture that sets a section view whose horizontal axis runs along the dragged line
    /// and whose scale fits the drag length.
    /// </summary>
    public class ViewSectionCommand : CommandHandlerBase
    {
        /// <summary>
        /// Same Start and End roles as in ViewAlongSectionCommand: Start is set on press, End
        /// during drag and on release.
        /// </summary>
        SPoint3D Start = default;
        SPoint3D End = default;

        public ViewSectionCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119568);

        protected override void OnStartup()
        {
            Manager.Prompt(global::StringTable.alp(-136120062));
            // Subscribes the rubber-band drawer, which OnCleanup removes.
            Manager.DrawDynamics += ViewDrawDynamics;
        }

        protected override void OnCleanup()
        {
            Manager.DrawDynamics -= ViewDrawDynamics;
        }

        protected override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only left-button drags move End and request a dynamics refresh.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                End = Manager.MouseWorldLocation();
                Manager.RefreshDynamics();
            }
        }

        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Start = Manager.MouseWorldLocation();
            }
        }

        protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // On left release, End is fixed and the section frame, scale and centre are
                // derived from the drag and the visible world size.
                End = Manager.MouseWorldLocation();
                LocationBookmark lbm;
                double hitDiagonal;
                double hitWidth, hitHeight;

                Manager.FocusedScene.GetViewWorldSize(out hitWidth, out hitHeight);
                lbm = new LocationBookmark();

                // The drag length sets both the scale factor and the centre offset; a drag under
                // 0.001 units returns with no view change.
                hitDiagonal = (End - Start).Length();
                if (hitDiagonal < 0.001)
                {
                    return;
                }

                // The current scale is multiplied by the drag length over the visible world width,
                // plus 10 percent. For example, scale 1, drag 80 and width 100 give 1 × 80 / 100 ×
                // 1.1 = 0.88.
                lbm = new LocationBookmark
                {
                    ViewScale = Manager.FocusedScene.ViewScale * hitDiagonal / hitWidth * 1.1
                };

                // Vx follows the drag, Vz is the normalized cross product of Vx with the current
                // view Z vector, and Vy = Vx × Vz completes the frame.
                lbm.Vx = (End - Start).Normalize();
                lbm.Vz = (lbm.Vx * Manager.FocusedScene.ViewZVector).Normalize();
                lbm.Vy = lbm.Vx * lbm.Vz;
                // The centre is the drag midpoint moved along -Vy by half the visible height,
                // converted with the same drag-to-width ratio. For example, height 60, drag 80 and
                // width 100 give an offset of 60 × 80 / 100 / 2 = 24.
                lbm.ViewCenter = (End + Start) / 2 - lbm.Vy * (hitHeight * hitDiagonal / hitWidth / 2);
                // Only the centre and scale flags are set, and depth is not applied, unlike the
                // along-section view.
                lbm.UseDepth = false;
                lbm.UseCenter = true;
                lbm.UseScale = true;


                // State is saved immediately before the new bookmark is applied.
                Manager.FocusedScene.SaveState();

                Manager.FocusedScene.SetViewState(lbm);

                FireOnEnded();
            }
        }

        /// <summary>
        /// Draws the gesture line in the given scene's screen coordinates.
        /// </summary>
        void ViewDrawDynamics(SpatialVUScene scene, System.Drawing.Graphics graphics)
        {
            System.Drawing.PointF a = scene.WorldCoordsToScreenF(Start);
            System.Drawing.PointF b = scene.WorldCoordsToScreenF(End);

            // Same partly transparent gray pen of width 3 as the along-section drawer, disposed
            // after each draw.
            using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(192, System.Drawing.Color.Gray), 3))
                graphics.DrawLine(pen, a, b);
        }
    }

    /// <summary>
    /// Saves state and switches to the fixed LocationBookmark.Top view.
    /// </summary>
    public class ViewTopCommand : CommandHandlerBase
    {
        public ViewTopCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136120019);

        protected override void OnStartup()
        {
            Manager.FocusedScene.SaveState();
            Manager.FocusedScene.SetViewState(LocationBookmark.Top);
            FireOnEnded();
        }
    }

    /// <summary>
    /// Runs the Voronoi diagram operation through the layer-operations object for this manager,
    /// then ends.
    /// </summary>
    public class VoronoiCommand : CommandHandlerBase
    {
        public VoronoiCommand()
            : base()
        {
        }
        public override string Name => global::StringTable.alp(-136120013);

        protected override void OnStartup()
        {
            // LayerOperationsFactory supplies the operations object for the manager, and
            // VoronoiDiagram is called on it.
            global::LayerOperationsFactory.GetLayerOperations(Manager).VoronoiDiagram();
            FireOnEnded();
        }
    }

    /// <summary>
    /// Opens the XML browser, or makes the open one visible again and activates it.
    /// </summary>
    public class XmlBrowserCommand : CommandHandlerBase
    {
        public XmlBrowserCommand()
            : base()
        {
        }

        public override string Name => global::StringTable.alp(-136119991);

        protected override void OnStartup()
        {
            try
            {
                Xml.dxXmlBrowser f = null;
                foreach (var x in System.Windows.Forms.Application.OpenForms)
                {
                    if (x is Xml.dxXmlBrowser)
                    {
                        f = x as Xml.dxXmlBrowser;
                        break;
                    }
                }

                if (f == null)
                {
                    f = new Xml.dxXmlBrowser();
                    f.Manager = Manager;
                    // The new browser is owned by FocusedScene, whereas the other commands pass
                    // ActiveScene.
                    f.Show(Manager.FocusedScene);
                }
                else
                {
                    // Setting Visible first brings back a browser that was hidden without being
                    // closed.
                    f.Visible = true;
                    f.Activate();
                }

                FireOnEnded();
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(global::StringTable.alp(-136119976) + ex.Message);
            }
        }
    }

    /// <summary>
    /// Zooms the focused scene to fit the selected layers, or to the current layer alone.
    /// </summary>
    public class ZoomFitLayerCommand : CommandHandlerBase
    {
        public ZoomFitLayerCommand()
            : base()
        {
        }
        public override string Name => global::StringTable.alp(-136119931);

        protected override void OnStartup()
        {
            // Nothing is zoomed when there is no current layer. Otherwise GetSelectedLayers is
            // tested against null and then invoked as a delegate member; when it is set, the zoom
            // fits the layers it returns, and when it is null, it fits the current layer.
            if (Manager.CurrentLayer != null)
                if (Manager.GetSelectedLayers != null)
                    Manager.FocusedScene.ZoomFit(Manager.GetSelectedLayers());
                else
                    Manager.FocusedScene.ZoomFit(Manager.CurrentLayer);
            // FireOnEnded runs whether or not a zoom happened.
            FireOnEnded();
        }
    }
}

/*
 * Lets the user click, or drag a box, on the active scene and shows the items hooked there in a
 * modeless properties window. Mouse down records the start point. Mouse move grows a rubber-band
 * rectangle, drawn through the manager's dynamics callback. Mouse up hooks geometries around that
 * rectangle and hands them to the window. Startup swaps in the inspect cursor and creates the
 * window once; cleanup restores the cursor, unhooks the drawing and closes the window, and closing
 * the window ends the command.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using DevExpress.XtraSplashScreen;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Generic inspector command
    /// </summary>
    public class InspectCommand : CommandHandlerBase
    {
        /// <summary>
        /// Loads the cursor from the Inspect.cur resource found relative to this type.
        /// </summary>
        private Cursor inspectCursor = new Cursor(typeof(InspectCommand), "Inspect.cur");

        private frmGeometryProperties inspectorForm;
        private Cursor savedViewCursor;
        private SPoint3D lastClickPos;
        private double lastx; // Last clicked scene screen coordinates in pixels, not necessarily a clicked point
        private double lasty; // may be end of a rubber band drag operation.
        private Rectangle zoomRect;
        public Action<BrireLix.Spatial.VU.Layer> IsolateLayer;
        /// <summary>
        /// Called once with each new window; a non-null string it returns is passed to the window's
        /// HandleCustomizations.
        /// </summary>
        public Func<IGeometryPropertiesHandler, string> NotifyInspection;

        /// <summary>
        /// Name of this command
        /// </summary>
        public override string Name
        {
            get { return "Inspect"; }
        }

        private void DrawDynamics(SpatialVUScene scene, Graphics g)
        {
            // Draws only on the active scene, so other scenes sharing the manager don't show the
            // box.
            if (scene != Manager.ActiveScene)
                return;
            using (SolidBrush sb = new SolidBrush(Color.FromArgb(128, Color.White)))
            {
                // Alpha 128 makes the white fill half-transparent, so items beneath stay visible
                // inside the black outline.
                g.FillRectangle(sb, zoomRect);
            }
            using (Pen sp = new Pen(Color.Black, 1))
            {
                g.DrawRectangle(sp, zoomRect);
            }
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lastClickPos = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
            }
            lastx = e.X;
            lasty = e.Y;
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            /* Update dynamic rubber-band zoom rectangle */
            if (e.Button == MouseButtons.Left)
            {
                if (zoomRect != Rectangle.Empty)
                {
                    // Redraws only when the rectangle actually changes, which avoids refreshes for
                    // repeated moves to the same pixel.
                    Rectangle r = Rectangle.FromLTRB(Math.Min((int)lastx, e.X), Math.Min((int)lasty, e.Y),
                        Math.Max((int)lastx, e.X), Math.Max((int)lasty, e.Y));
                    if (r != zoomRect)
                    {
                        zoomRect = r;
                        Manager.RefreshDynamics();
                    }
                }
                else
                {
                    // The first left-button move starts a zero-size rectangle at the mouse-down
                    // point.
                    zoomRect = new Rectangle(new Point((int)lastx, (int)lasty), new Size(0, 0));
                    Manager.RefreshDynamics();
                }
            }
        }

        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    if (inspectorForm != null)
                    {
                        inspectorForm.Geometries = null;
                        // Clears the window and marks it busy before hooking, so old results
                        // aren't shown while the search runs.
                        inspectorForm.ShowBusy = true;
                        inspectorForm.Text = "Inspecting...";
                    }

                    HookList hl = new HookList();
                    List<Geometry> gl = new List<Geometry>();
                    if (zoomRect.Width == 0 && zoomRect.Height == 0)
                    {
                        int res = Manager.HookResolution;
                        // A plain click becomes a square around the click point: with
                        // HookResolution 5 and a click at (100, 50), the box starts at (95, 45)
                        // and is 10 by 10.
                        zoomRect = new Rectangle((int)lastx - res, (int)lasty - res, 2 * res, 2 * res);
                    }
                    // Hooks at the rectangle's midpoint, with the mean of width and height as the
                    // third argument: a drag from (10, 20) to (110, 70) gives centre (60, 45) and
                    // 75.
                    if (Manager.ActiveScene.Hook(hl, (zoomRect.Left+zoomRect.Right)/2, (zoomRect.Top+zoomRect.Bottom)/2,
                      (zoomRect.Width+zoomRect.Height)/2))
                    {
                        foreach (HookDescriptor hook in hl)
                        {
                            gl.Add(hook.Geometry);
                        }
                    }
                    if (inspectorForm != null)
                    {
                        inspectorForm.Geometries = gl;
                    }

                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Unable to display inspector window: " + ex.Message);
                }

                // Reset after every release so the next click or drag starts a new rectangle.
                zoomRect = Rectangle.Empty;
            }
        }

        protected override void OnStartup()
        {
            savedViewCursor = Manager.Cursor;
            Manager.Cursor = inspectCursor;
            Manager.Prompt("Click or drag area of items to inspect");

            if (inspectorForm == null)
            {
                // The wait form covers building the window and is closed in finally, even when
                // creating the window throws.
                SplashScreenManager splashScreenManager = new SplashScreenManager(Manager.ActiveScene.FindForm(),
                   typeof(WaitForm1), true, true);
                try
                {
                    splashScreenManager.ShowWaitForm();

                    inspectorForm = new frmGeometryProperties(null,Manager);

                    inspectorForm.FormClosed += (s, ev) =>
                    {
                        // Clearing the field first lets cleanup skip closing a window that is
                        // already closed.
                        inspectorForm = null;
                        FireOnEnded();
                    };

                    inspectorForm.IsolateLayer = IsolateLayer;
                    var notify = NotifyInspection?.Invoke(inspectorForm);
                    if (notify != null)
                        inspectorForm.HandleCustomizations(notify);
                    inspectorForm.Show(Manager?.ActiveScene);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Unable to display inspector window: " + ex.Message);
                }
                finally
                {
                    if (splashScreenManager != null)
                    {
                        splashScreenManager.CloseWaitForm();
                    }
                }
                // Subscribed only when the window is created, matching the single unsubscribe in
                // cleanup.
                Manager.DrawDynamics += this.DrawDynamics;
            }
        }

        protected override void OnCleanup()
        {
            if (Manager != null)
            {
                Manager.AllowSaveState = true;
                Manager.Cursor = savedViewCursor;
                Manager.DrawDynamics -= this.DrawDynamics;
            }
            if (inspectorForm != null)
            {
                if (inspectorForm.Visible)
                    inspectorForm.Close();
                inspectorForm = null;
            }
            if (Manager != null)
            {
                // A final refresh removes any rubber-band box left on the scene.
                Manager.RefreshScenes();
            }
        }
    }

}

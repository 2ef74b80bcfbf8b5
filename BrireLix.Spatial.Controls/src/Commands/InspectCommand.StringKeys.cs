/*
 * Lets the user click or drag a rectangle in the active scene and shows the geometries found there
 * in a properties window. OnStartup swaps the cursor, opens that window once and subscribes a
 * painter for the rubber band. Mouse down records the anchor, and mouse move grows the screen
 * rectangle and repaints it. Mouse up hooks geometries around the rectangle, hands them to the
 * window and clears the rectangle. Closing the window ends the command, and OnCleanup restores the
 * cursor, unsubscribes the painter and closes the window.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System.Drawing;
using DevExpress.XtraSplashScreen;
using BrireLix.Spatial.Controls.LayerLoaders;

namespace BrireLix.Spatial.Controls.Commands
{
    public class InspectCommand : CommandHandlerBase {

        private Cursor mPreviousCursor;
        private frmGeometryProperties mFormProperties;
        private SPoint3D mSelectionStart;
        private Cursor mCursor = new System.Windows.Forms.Cursor(typeof(InspectCommand), "Resources.InspectCursor.cur");
        /// <summary>
        /// Screen position of the last press of any button. It anchors the drag rectangle and
        /// centres the click-sized rectangle.
        /// </summary>
        private double mSelectionStartScreenX, mSelectionStartScreenY;
        /// <summary>
        /// Rectangle.Empty means no drag is in progress. Width and height turn negative for
        /// leftward or upward drags.
        /// </summary>
        private Rectangle mSelectionRectangle;

        /// <summary>
        /// Passed to the properties window only when it is created, so setting it later does not
        /// reach an existing window.
        /// </summary>
        public Action<Layer> IsolateLayer;

        /// <summary>
        /// Called with the new properties window. A non-null string it returns is handed to
        /// HandleCustomizations.
        /// </summary>
        public Func<IGeometryPropertiesHandler, string> NotifyInspection;

        public InspectCommand() {
        }

        #region IVUCommand Members

        public override string Name {
            get { return "<STR_InspectCommand>"; }
        }

        #endregion

        #region Spatial Command Implementation

        /// <summary>
        /// Paints the rubber band only on the active scene, as a half-transparent white fill with a
        /// black one-pixel border.
        /// </summary>
        private void Manager_DrawDynamics(SpatialVUScene scene, Graphics g) {
            if (scene == Manager.ActiveScene) {
                // An upward or leftward drag has a negative size, so it is drawn normalised.
                Rectangle r = Rectangle.FromLTRB(Math.Min(this.mSelectionRectangle.Left, this.mSelectionRectangle.Right), Math.Min(this.mSelectionRectangle.Top, this.mSelectionRectangle.Bottom),
                    Math.Max(this.mSelectionRectangle.Left, this.mSelectionRectangle.Right), Math.Max(this.mSelectionRectangle.Top, this.mSelectionRectangle.Bottom));
                using (var brush = new SolidBrush(System.Drawing.Color.FromArgb(128, Color.White))) g.FillRectangle(brush, r);
                using (var pen = new Pen(Color.Black, 1)) g.DrawRectangle(pen, r);
            }
        }
        #endregion


        #region Implementation

        /// <summary>
        /// The screen anchor is stored for any button, the world point only for the left button.
        /// </summary>
        protected override void OnMouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                this.mSelectionStart = this.Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
            }

            this.mSelectionStartScreenX = e.X;
            this.mSelectionStartScreenY = e.Y;
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {

                // The first move with the left button held creates a zero-size rectangle at the
                // press point. Later moves resize it, and repaint only when the size changes. For
                // example, a press at (100,50) and a move to (130,40) give width 30 and height
                // -10.
                if (this.mSelectionRectangle != Rectangle.Empty) {

                    if (this.mSelectionRectangle.Height != e.Y - this.mSelectionRectangle.Y || this.mSelectionRectangle.Width != e.X - this.mSelectionRectangle.X) {
                        this.mSelectionRectangle.Height = e.Y - this.mSelectionRectangle.Y;
                        this.mSelectionRectangle.Width = e.X - this.mSelectionRectangle.X;

                        Manager.RefreshDynamics(null);
                    }

                }
                else {

                    this.mSelectionRectangle = new Rectangle(new Point((int)mSelectionStartScreenX, (int)mSelectionStartScreenY), new Size(0, 0));
                    Manager.RefreshDynamics(null);

                }

            }
        }

        protected override void OnMouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {

                try {
                    // The window is cleared and marked busy before the search, so old results are
                    // not shown while it runs.
                    if (this.mFormProperties != null) {
                        this.mFormProperties.Geometries = null;
                        this.mFormProperties.ShowBusy = true;
                        this.mFormProperties.Text = "Please Wait...";
                    }

                    HookList hooks = new HookList();

                    List<Geometry> geometries = new List<Geometry>();

                    // A plain click becomes a square of twice HookResolution around the press. For
                    // example, with HookResolution 5 and a press at (100,50) the square is
                    // (95,45,10,10), so the hook centre is (100,50) with radius 10. A drag from
                    // (100,50) with width 30 and height -10 hooks at (115,45) with radius 20.
                    if (this.mSelectionRectangle.Width == 0 && this.mSelectionRectangle.Height == 0) {
                        int pixelSize = this.Manager.HookResolution;
                        this.mSelectionRectangle = new Rectangle((int)mSelectionStartScreenX - pixelSize, (int)mSelectionStartScreenY - pixelSize, 2 * pixelSize, 2 * pixelSize);
                    }
                    // Hooks at the rectangle centre with a radius equal to the mean of width and
                    // height, taken as absolute values so the drag direction does not matter.
                    if (this.Manager.ActiveScene.Hook(hooks, (this.mSelectionRectangle.Left + this.mSelectionRectangle.Right) / 2, (this.mSelectionRectangle.Top + this.mSelectionRectangle.Bottom) / 2, (Math.Abs(this.mSelectionRectangle.Width) + Math.Abs(this.mSelectionRectangle.Height)) / 2)) {
                        foreach (HookDescriptor hook in hooks) {
                            geometries.Add(hook.Geometry);
                        }
                    }

                    // The list is set even when empty, replacing the null set before the search.
                    if (this.mFormProperties != null) {
                        this.mFormProperties.Geometries = geometries;
                    }

                }
                catch (Exception ex) {
                    System.Windows.Forms.MessageBox.Show("<STR_InspectCommandException>" + ex.Message);
                }

                // Reset even after an exception, so the next press starts a new rectangle.
                this.mSelectionRectangle = Rectangle.Empty;

            }
        }

        protected override void OnStartup() {
            // Saved so OnCleanup can put the previous cursor back.
            this.mPreviousCursor = this.Manager.Cursor;
            this.Manager.Cursor = this.mCursor;
            this.Manager.Prompt("<STR_InspectCommandPromptCommand>");

            // Only runs while no properties window exists, so the painter is subscribed once for
            // each window. The subscription sits outside the try block and happens even if
            // creating the window failed.
            if (this.mFormProperties == null) {
                var splash = new SplashScreenManager(Manager.ActiveScene.FindForm(), typeof(WaitForm1), true, true);

                try {
                    splash.ShowWaitForm();
                    this.mFormProperties = new frmGeometryProperties(null, this.Manager);
                    this.mFormProperties.FormClosed += new FormClosedEventHandler(mFormProperties_FormClosed);
                    this.mFormProperties.IsolateLayer = this.IsolateLayer;
                    string customizations = NotifyInspection?.Invoke(mFormProperties);
                    if (customizations != null)
                        this.mFormProperties.HandleCustomizations(customizations);
                    this.mFormProperties.Show(this.Manager?.ActiveScene);
                } catch (Exception ex) {
                    System.Windows.Forms.MessageBox.Show("<STR_InspectCommandException>" + ex.Message);
                } finally {
                    // The wait form is closed in finally, whether or not the window opened.
                    splash?.CloseWaitForm();
                }
                Manager.DrawDynamics+= new SceneManager.DrawDynamicsDelegate(Manager_DrawDynamics);
            }

        }

        protected override void OnCleanup() {
            if (this.Manager != null) {
                this.Manager.AllowSaveState = true;
                this.Manager.Cursor = this.mPreviousCursor;
                // Removing a new delegate instance works because delegates with the same target
                // and method compare equal.
                Manager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(Manager_DrawDynamics);
            }
            if (this.mFormProperties != null && this.mFormProperties.Visible) {
                // Close raises FormClosed, so mFormProperties_FormClosed also runs here.
                this.mFormProperties.Close();
            }
            // Cleared so the next startup creates a fresh window.
            this.mFormProperties = null;

            this.Manager?.RefreshScenes();
        }

        /// <summary>
        /// Closing the properties window, by the user or by OnCleanup, clears the reference and
        /// ends the command.
        /// </summary>
        private void mFormProperties_FormClosed(object sender, FormClosedEventArgs e) {
            this.mFormProperties = null;
            FireOnEnded();
        }
        #endregion
    }
}

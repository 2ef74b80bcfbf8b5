using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls {
    /// <summary>
    /// Get the current orientation
    /// </summary>
    public partial class frmGetOrientation : Form {

        /// <summary>
        /// constructor method
        /// </summary>
        public frmGetOrientation() {
            // create the form
            InitializeComponent();

            // wire up the mouse wheel events
            txtDip.MouseWheel += handleMouseWheel;
            txtDirection.MouseWheel += handleMouseWheel;
            txtRotation.MouseWheel += handleMouseWheel;

            // select all on focus setting for each of the text boxes
            ControlExtensions.SelectAllOnFocus(txtDip);
            ControlExtensions.SelectAllOnFocus(txtDirection);
            ControlExtensions.SelectAllOnFocus(txtRotation);
        }

        private double handleMouseWheel(int deltaDigit) {
            // Returns 10 raised to deltaDigit, with negative counts dividing. For example, -2
            // gives 0.01, 0 gives 1 and 3 gives 1000.
            double x = 1;
            if (deltaDigit < 0) {
                for (; deltaDigit < 0; deltaDigit++) x /= 10;
            } else if (deltaDigit > 0) {
                for (; deltaDigit > 0; deltaDigit--) x *= 10;
            }

            return x;
        }

        private double handleMouseWheel(TextBox target, int scale, double min, double max) {
            // convert the existing object to a double value
            double result = 0;
            NumberFormatter.TryParse(target.Text, out result);
            // The parsed value is clamped before it is stepped, so a typed value out of range is
            // first pulled to the bound.
            result = Math.Max(Math.Min(result, max), min);

            // if an existing selection is active the do not scale the value
            if (target.SelectionLength > 0) return result;

            // find the important digit markers
            int selectionMarker = target.SelectionStart;
            int decimalMarker = target.Text.IndexOf('.');
            if (decimalMarker < 0) decimalMarker = target.Text.Length;

            // calculate the scale
            int digits = decimalMarker - selectionMarker;
            // The step is a power of ten set by the caret's distance from the decimal point. For
            // "12.345", a caret at index 0 gives 100, at 1 gives 10, and at 4 gives 0.01; with no
            // '.', the end of the text counts as the point.
            double resolution = this.handleMouseWheel(digits);

            // determine the result
            result += resolution * scale;
            // The result is clamped again so that a step never leaves [min, max]. For example, 85
            // plus 10 with a max of 90 gives 90.
            result = Math.Max(Math.Min(result, max), min);

            // return the calculated value
            return result;
        }

        private void repositionText(TextBox target, string value) {
            // store the action for positioning the cursor back to the same place it is now
            int selectionCount = target.SelectionLength;
            int selectionMarker = target.SelectionStart;
            // The caret is remembered as its distance from the decimal point, not as an index.
            // This way it stays on the same digit when the new text has a different number of
            // leading digits.
            int decimalMarker = target.Text.IndexOf('.');
            if (decimalMarker < 0) decimalMarker = target.Text.Length ;
            int digitsAfter = decimalMarker - selectionMarker;

            // show the text to the textbox
            target.Text = value;

            // if there is no selection, then set the cursor to the same spot it was at before
            if (selectionCount == 0) {
                // store the action for positioning the cursor back to the same place it is now
                decimalMarker = target.Text.IndexOf('.');
                if (decimalMarker < 0) decimalMarker = target.Text.Length;
                // The same distance is applied to the new text. If the new text is shorter, the
                // position can go negative, and Math.Max keeps it at 0.
                selectionMarker = decimalMarker - digitsAfter ;

                // position the cursor
                target.SelectionStart = Math.Max(selectionMarker, 0);
                target.SelectionLength = 0;
            }
        }

        private void handleMouseWheel(object sender, MouseEventArgs e) {
            // calculate the new values
            if (txtDip.Focused) {
                // Only the sign of Delta is used, so each wheel event moves the value by exactly
                // one step. Only the focused box is changed, and dip is limited to ±90.
                Manager.FocusedScene.ViewDip = this.handleMouseWheel(txtDip, (e.Delta > 0) ? 1 : -1, -90, 90);
            } else if (txtDirection.Focused) {
                Manager.FocusedScene.ViewDirection = this.handleMouseWheel(txtDirection, (e.Delta > 0) ? 1 : -1, -360, 360);
            } else if (txtRotation.Focused) {
                Manager.FocusedScene.ViewRotation = this.handleMouseWheel(txtRotation, (e.Delta > 0) ? 1 : -1, -360, 360);
            }
        }

        /// <summary>
        /// parent scene manager object
        /// </summary>
        public SceneManager Manager {
            get { return mgr; }
            set {
                // The handlers are detached from the old manager before the swap. Without this, a
                // replaced manager would still update this window.
                if (mgr != null) {
                    mgr.OnViewChanged -= Manager_OnViewChanged;
                    mgr.FocusedSceneChanged -= Manager_FocusedSceneChanged;
                    mgr.ActiveSceneChanged -= Manager_FocusedSceneChanged;
                }
                mgr = value;
                if (mgr != null) {
                    mgr.OnViewChanged += Manager_OnViewChanged;
                    // Focused and active scene changes share one handler; either one refreshes the
                    // boxes from the focused scene.
                    mgr.FocusedSceneChanged += Manager_FocusedSceneChanged;
                    mgr.ActiveSceneChanged += Manager_FocusedSceneChanged;
                    // The boxes are filled from the scene as soon as a manager is set, without
                    // waiting for the first change event.
                    this.applyFromScene();
                    if (mgr.FocusedScene != null) mgr.FocusedScene.GetViewState(context);
                }
            }
        }

        private void Manager_FocusedSceneChanged(object sender, EventArgs e) {
            this.applyFromScene();
        }

        private SceneManager mgr;
        private LocationBookmark context = new LocationBookmark();
        private string coordinateDisplayFormat = "0.000?";

        /// <summary>
        /// number format for the player coordinates
        /// </summary>
        public string CoordinateDisplayFormat {
            get { return coordinateDisplayFormat; }
            set { coordinateDisplayFormat = value; }
        }

        void Manager_OnViewChanged(SpatialVUScene Source) {
            this.applyFromScene();
        }

        /// <summary>
        /// handle the change of the scene state
        /// </summary>
        private void applyFromScene() {
            // validate
            if (mgr == null || mgr.FocusedScene == null) return;

            // set the coordinates
            this.repositionText(txtDip, mgr.FocusedScene.ViewDip.ToString(coordinateDisplayFormat));
            this.repositionText(txtDirection, mgr.FocusedScene.ViewDirection.ToString(coordinateDisplayFormat));
            this.repositionText(txtRotation, mgr.FocusedScene.ViewRotation.ToString(coordinateDisplayFormat));
            this.Text = "Get Orientation - " + mgr.FocusedScene.Text;
        }

        private static bool TryParse(TextBox target, string onError, double min, double max, out double result) {
            // convert the existing object to a double value
            result = 0;
            // On a parse failure, the message is shown and false is returned, so the caller leaves
            // the scene unchanged.
            if (!NumberFormatter.TryParse(target.Text, out result)) {
                MessageBox.Show(onError);
                return false;
            }
            // A value that parses is clamped to [min, max], never rejected for its range.
            result = Math.Max(Math.Min(result, max), min);

            // return
            return true;
        }

        /// <summary>
        /// changes the dip value for the current scene object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void handleDipChange(object sender, EventArgs e) {
            double value;
            // This runs when the box loses focus, so a typed value is applied only on leaving the
            // box.
            if (!TryParse(txtDip, "Dip must be a valid double value between -90 and 90", -90, 90, out value)) return ;

            // set the view dip
            mgr.FocusedScene.ViewDip = value;
        }

        /// <summary>
        /// changes the direction value for the current scene object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void handleDirectionChange(object sender, EventArgs e) {
            double value;
            // The clamp passed here is ±360, which is wider than the range the message states.
            if (!TryParse(txtDirection, "Direction must be a valid double value between -180 and 180", -360, 360, out value)) return;

            // set the view direction
            mgr.FocusedScene.ViewDirection = value;
        }

        /// <summary>
        /// changes the rotation value for the current scene object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void handleRotationChange(object sender, EventArgs e) {
            double value;
            if (!TryParse(txtRotation, "Rotation must be a valid double value between -180 and 180", -360, 360, out value)) return;

            // set the view rotation
            mgr.FocusedScene.ViewRotation = value;
        }

        private void frmGetOrientation_Load(object sender, EventArgs e) {
            // add static bookmarks
            foreach(LocationBookmark bm in LocationBookmark.Predefined ) {
                // create a new bookmark
                ToolStripMenuItem mi = new ToolStripMenuItem(bm.Name, bm.Image);
                // Each menu item keeps its own bookmark because a foreach variable is fresh on
                // every pass, so the three view values come from that item's bookmark.
                mi.Click += (s, x) => { this.mgr.FocusedScene.ViewDip = bm.ViewDip; this.mgr.FocusedScene.ViewDirection = bm.ViewDirection; this.mgr.FocusedScene.ViewRotation = bm.ViewRotation; };

                // add the item to the menu list
                this.menuStrip1.Items.Add(mi);
            }
        }
    }
}

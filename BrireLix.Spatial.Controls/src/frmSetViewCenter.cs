using System;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls
{
    public partial class frmSetViewCenter : Form
    {
        public frmSetViewCenter()
        {
            InitializeComponent();

            // allow user easy editing
            ControlExtensions.SelectAllOnFocus(_txtX);
            ControlExtensions.SelectAllOnFocus(_txtY);
            ControlExtensions.SelectAllOnFocus(_txtZ);
        }

        string _strformat = "0.#####";
        /// <summary>
        /// Gets/Sets the format of the coordinates used when decimal
        /// format is selected.
        /// </summary>
        public string CoordinateFormat
        {
            get { return _strformat; }
            set { _strformat = value; }
        }

        SceneManager _smgx;
        /// <summary>
        /// Gets/Sets the manager of scenes this form is tracking.
        /// </summary>
        public SceneManager Manager
        {
            get { return _smgx; }
            set
            {
                if (_smgx != null)
                {
                    _smgx.OnViewChanged -= new SceneManager.ViewEventDelegate(_smgx_OnViewChanged);
                    _smgx.ActiveSceneChanged -= new EventHandler(_smgx_OnViewChanged);
                    _smgx.FocusedSceneChanged -= new EventHandler(_smgx_OnViewChanged);
                }
                // The old manager's handlers are detached first, so a replaced manager no longer
                // holds this form or refreshes it. The refresh runs before the new handlers are
                // attached, so the boxes show the new focused scene at once. With a null manager
                // or no focused scene, the boxes keep their old text.
                _smgx = value;
                _smgx_OnViewChanged();
                if (_smgx != null)
                {
                    _smgx.OnViewChanged += new SceneManager.ViewEventDelegate(_smgx_OnViewChanged);
                    _smgx.ActiveSceneChanged += new EventHandler(_smgx_OnViewChanged);
                    _smgx.FocusedSceneChanged += new EventHandler(_smgx_OnViewChanged);
                }
            }
        }

        /// <summary>
        /// Handles the ActiveSceneChanged and FocusedSceneChanged events and calls the
        /// _smgx_OnViewChanged() member with no arguments.
        /// </summary>
        private void _smgx_OnViewChanged(object sender, EventArgs e)
        {
            _smgx_OnViewChanged();
        }

        /// <summary>
        /// Handles the OnViewChanged event and calls the
        /// _smgx_OnViewChanged() member with no arguments.
        /// </summary>
        private void _smgx_OnViewChanged(SpatialVUScene e)
        {
            _smgx_OnViewChanged();
        }

        /// <summary>
        /// Causes the form to refetch "view center" information.
        /// </summary>
        private void _smgx_OnViewChanged()
        {
            if (_smgx != null && _smgx.FocusedScene != null)
            {
                SPoint3D center = _smgx.FocusedScene.Center;
                X = center.X;
                Y = center.Y;
                Z = center.Z;
                this.Text = "Set View Center: " + _smgx.FocusedScene.Text;
            }
        }

        bool _blnUseDMS = false;
        /// <summary>
        /// Gets/Sets a value indicating whether "degrees, minutes, seconds" formatting is in
        /// use.
        /// </summary>
        /// <remarks>If not, then decimal degrees formatting is in use.</remarks>
        public bool UseDMS
        {
            get { return _blnUseDMS; }
            set { _blnUseDMS = value; }
        }

        double _itmX;
        /// <summary>
        /// Gets/Sets the x-axis coordinate for the center in meters or (WGS84) decimal degrees.
        /// </summary>
        public double X
        {
            get { return _itmX; }
            set
            {
                // "format" value based on user's format preference
                if (_blnUseDMS)
                {
                    // This setter only changes the text box. The backing field changes only in
                    // Set(), so reading X right after setting it returns the last parsed value.
                    _txtX.Text = DMS(value);
                }
                else
                {
                    _txtX.Text = value.ToString(_strformat);
                }
            }
        }

        double _itmY;
        /// <summary>
        /// Gets/Sets the y-axis coordinate for the center in meters or (WGS84) decimal degrees. 
        /// </summary>
        public double Y
        {
            get { return _itmY; }
            set
            {
                // "format" value based on user's format preference
                if (_blnUseDMS)
                {
                    _txtY.Text = DMS(value);
                }
                else
                {
                    _txtY.Text = value.ToString(_strformat);
                }
            }
        }

        double _isrZ;
        /// <summary>
        /// Gets/Sets the z-axis coordinate for the center in meters or (WGS84) decimal degrees.
        /// </summary>
        public double Z
        {
            get { return _isrZ; }
            // Z always uses decimal formatting, even in DMS mode, because it is a height rather
            // than an angle.
            set { _txtZ.Text = value.ToString(_strformat); }
        }

        /// <summary>
        /// Returns the coordinate formatted as degrees, minutes and
        /// rounded seconds using the ˚, ' and " symbols.
        /// </summary>
        private string DMS(double coordinate)
        {
            StringBuilder dms = new StringBuilder();
            // pay attention to sign
            if (coordinate < 0)
            {
                coordinate = -coordinate;
                dms.Append('-');
            }

            // integer degrees
            double i = Math.Truncate(coordinate);
            dms.Append(i.ToString());
            // minutes
            coordinate = (coordinate - i) * 60;
            // Example: 12.5125 gives 12 degrees, then 0.5125 * 60 = 30.75, so 30 minutes. The
            // remaining 0.75 * 60 = 45 seconds, giving 12˚30'45".
            double m = Math.Truncate(coordinate);
            dms.Append('˚');
            dms.Append(m.ToString("00"));
            // seconds
            coordinate -= m;
            // round off seconds so we don't lose fidelity
            double s = Math.Round(coordinate * 60);
            dms.Append('\'');
            dms.Append(s.ToString("00"));
            dms.Append('"');

            return dms.ToString();
        }

        /// <summary>
        /// This method parses a string which consists of
        /// degrees, minutes and seconds separated by spaces, the
        /// degrees symbol, the apostrophe (minutes symbol), the
        /// double quote (seconds symbol) or a colon. At least the
        /// degrees must be supplied; minutes and seconds may be omitted.
        /// <para>This method returns false if the string could not be
        /// properly parsed otherwise sets the result value.</para>
        /// </summary>
        private bool DMS(string coordinate, out double value)
        {
            // remove redundant space, if any
            coordinate = coordinate.Trim();
            bool negative = coordinate.StartsWith("-");

            // Empty pieces are kept, so "12  30" (two spaces) yields an empty middle piece. The
            // result then depends on how NumberFormatter handles an empty string.
            string[] group = coordinate.Split(new char[] { ' ', '\'', '"', '˚', ':' });

            double deg = 0;
            double min = 0;
            double sec = 0;
            value = 0;

            // we know there's at least one string in the group
            // due to the rules on calling this method
            if (group.Length > 0 &&
                !NumberFormatter.TryParse(group[0], out deg))
                return false;

            if (group.Length > 1 &&
                !NumberFormatter.TryParse(group[1], out min))
                return false;

            if (group.Length > 2 &&
                !NumberFormatter.TryParse(group[2], out sec))
                return false;

            if (!negative)
            {
                // Example: "12 30 45" gives 12 + 30/60 + 45/3600 = 12.5125. For a negative degree,
                // the minutes and seconds are subtracted so they move away from zero.
                value = deg + min / 60 + sec / 3600;
            }
            else
            {
                value = deg - min / 60 - sec / 3600;
            }

            return true;
        }

        private bool TryParse(string coordinate, out double value)
        {
            // Text with a DMS separator is read as degrees, minutes and seconds, as NumberFormatter
            // would drop its spaces; other text as a plain decimal.
            if (coordinate.Trim().IndexOfAny(new char[] { ' ', '\'', '"', '˚', ':' }) >= 0 ||
                !NumberFormatter.TryParse(coordinate, out value))
            {
                if (!DMS(coordinate, out value))
                {
                    return false;
                }
            }

            return true;
        }

        private bool Set()
        {
            // Parsing goes straight into the backing fields. On failure, the fields parsed before
            // it have already been updated and focus moves to the bad box.
            if (!TryParse(_txtX.Text, out _itmX))
            {
                MessageBox.Show(this, "X value is invalid.");
                _txtX.Focus();
                return false;
            }
            if (!TryParse(_txtY.Text, out _itmY))
            {
                MessageBox.Show(this, "Y value is invalid.");
                _txtY.Focus();
                return false;
            }
            if (!TryParse(_txtZ.Text, out _isrZ))
            {
                MessageBox.Show(this, "Z value is invalid.");
                _txtZ.Focus();
                return false;
            }

            // all values good
            return true;
        }

        private double Growth()
        {
            return (double)_nudGrowth.Value;
        }

        private void SetGrowth(double step)
        {
            // The decimal conversion must stay within the control's range of 0 to 100000000, or
            // NumericUpDown throws.
            _nudGrowth.Value = (decimal)step;
        }

        SPoint3D _v3d;
        /// <summary>
        /// This picks the step vector once per press. MoveXYZ then reuses it for every repeat, so
        /// changing the step while holding a button has no effect until the next press.
        /// </summary>
        private void _btnArrows_MouseDown(object sender)
        {
            // chosen step will drive movement in a direction
            if (sender == _btnNegX)
            {
                _v3d = (_smgx.FocusedScene.ViewYVector * Growth());
            }
            else if (sender == _btnNegY)
            {
                _v3d = (_smgx.FocusedScene.ViewYVector * -Growth());
            }
            else if (sender == _btnPosX)
            {
                _v3d = (_smgx.FocusedScene.ViewXVector * -Growth());
            }
            else if (sender == _btnPosY)
            {
                _v3d = (_smgx.FocusedScene.ViewXVector * Growth());
            }
            else if (sender == _btnNegZ)
            {
                _v3d = (_smgx.FocusedScene.ViewZVector * -Growth());
            }
            else if (sender == _btnPosZ)
            {
                _v3d = (_smgx.FocusedScene.ViewZVector * Growth());
            }
            else
            {
                // A zero vector means an unknown sender moves nothing.
                _v3d = new SPoint3D();
            }
        }

        private void MoveXYZ()
        {
            _smgx.FocusedScene.Center = _smgx.FocusedScene.Center + _v3d;
        }

        private void _btnArrows_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            _btnArrows_MouseDown(sender);

            // Move it once; if they hold it down, the timer
            // will keep moving it until they let it go.
            MoveXYZ();

            // start the timers to watch for repeat-moves
            _timStartMotion.Enabled = true;
        }

        private void _timStartMotion_Tick(object sender, EventArgs e)
        {
            // The delay timer only starts the repeats; the repeat timer moves from here on.
            _timStartMotion.Enabled = false;
            MoveXYZ();
            _timStartRepeating.Enabled = true;
        }

        private void _timStartRepeating_Tick(object sender, EventArgs e)
        {
            MoveXYZ();
        }

        private void _btnArrows_MouseUp(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            // stop repeating moves
            _timStartRepeating.Enabled = false;
            _timStartMotion.Enabled = false;
            // This re-reads the center so the boxes show where the moves ended.
            _smgx_OnViewChanged();
        }

        private void _btnSetCenter_Click(object sender, EventArgs e)
        {
            if (Set())
            {
                _smgx.FocusedScene.Center = new SPoint3D(X, Y, Z);
                _smgx_OnViewChanged();
            }
        }

        private void _btnPaste_Click(object sender, EventArgs e)
        {
            Paste(false);
        }

        private void Paste(bool swapped)
        {
            // need a string to break down
            if (!Clipboard.ContainsText())
            {
                MessageBox.Show("You have nothing to paste.");
                return;
            }

            // Commas, spaces and tabs all separate values. A DMS value written with spaces breaks
            // into several pieces, which count toward the 2 to 3 piece limit.
            string[] data =
                Clipboard.GetText().Split(new char[] { ',', ' ', '\t' },
                StringSplitOptions.RemoveEmptyEntries);

            // don't want something we can't deal with
            if (data.Length < 2 || data.Length > 3)
            {
                MessageBox.Show("Data format not valid.");
                return;
            }

            // Z defaults to 0 when only two values are pasted.
            double x, y, z = 0;
            if (!TryParse(data[0], out x))
            {
                MessageBox.Show("Failed to decode first element.");
                return;
            }
            if (!TryParse(data[1], out y))
            {
                MessageBox.Show("Failed to decode second element.");
                return;
            }

            // The swap happens before Z is read, so only the first two values trade places.
            if (swapped)
            {
                double itm = x;
                x = y;
                y = itm;
            }

            // decode z if it exists
            if (data.Length == 3 && !TryParse(data[2], out z))
            {
                MessageBox.Show("Failed to decode third element.");
                return;
            }

            // OK, data's valid so let's use it
            _smgx.FocusedScene.Center = new SPoint3D(x, y, z);
            _smgx_OnViewChanged();
        }

        private void _btnCopy_Click(object sender, EventArgs e)
        {
            // Spaces become tabs, so each value lands in its own column when pasted into
            // tab-separated targets.
            Clipboard.SetText(_smgx.FocusedScene.Center.Project().ToString().Replace(' ', '\t'));
        }

        private void _btnCopyFromCenter_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(_smgx.FocusedScene.Center.ToString().Replace(' ', '\t'));
        }

        private void _chkPickCenter_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chx = _chkPickCenter;

            // if this control is checked, then we want
            // to start the pick center command
            if (chx.Checked)
            {
                // The other checkbox is unchecked first. Its handler clears CurrentCommand, so the
                // new command must be assigned after that, or it would be cancelled.
                _chkSetBy3Points.Checked = false;
                // start handling pick center command
                PickViewCenterCommand cmd = new PickViewCenterCommand();
                cmd.OnEnded += new EventHandler(
                    delegate(object cmse, EventArgs cmargs)
                    {
                        // when the command says that it's ended
                        // then uncheck the CheckBox

                        // note the extra safety that we actually IS checked
                        // because we want to uncheck it not toggle it
                        if (chx.Checked)
                            chx.Checked = false;
                    }
                );
                Manager.CurrentCommand = cmd;
            }
            else
            {
                // when the CheckBox is unchecked we want to
                // cancel the command
                Manager.CurrentCommand = null;
            }
        }

        private void _chkSetBy3Points_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chx = _chkSetBy3Points;

            if (chx.Checked)
            {
                // This follows the same order as the pick-center handler: uncheck the other box
                // before assigning the command, so its cancel does not wipe this one.
                _chkPickCenter.Checked = false;
                SetViewBy3PointsCommand cmd = new SetViewBy3PointsCommand();
                cmd.OnEnded += new EventHandler(
                    delegate(object cmse, EventArgs cmargs)
                    {
                        if (chx.Checked)
                            chx.Checked = false;
                    }
                );
                Manager.CurrentCommand = cmd;
            }
            else
            {
                Manager.CurrentCommand = null;
            }
        }

        private void _btnSetEastingNorthing_Click(object sender, EventArgs e)
        {
            Paste(true);
        }

        private void _btnCopyEastingNorthing_Click(object sender, EventArgs e)
        {
            SPoint3D sp = _smgx.FocusedScene.Center;
            double itm = sp.X;
            // X and Y are swapped before projection, so the clipboard gets northing before
            // easting.
            sp.X = sp.Y;
            sp.Y = itm;
            Clipboard.SetText(sp.Project().ToString().Replace(' ', '\t'));
        }

        private void _btnCopyEastingNorthingFromCenter_Click(object sender, EventArgs e)
        {
            SPoint3D sp = _smgx.FocusedScene.Center;
            double itm = sp.X;
            sp.X = sp.Y;
            sp.Y = itm;
            Clipboard.SetText(sp.ToString().Replace(' ', '\t'));
        }

        private void _btnCrossHair_Click(object sender, EventArgs e)
        {
            _smgx.FocusedScene.DisplayCrossHair = !_smgx.FocusedScene.DisplayCrossHair;
        }
    }
}

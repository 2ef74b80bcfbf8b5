/*
 * Edits one 3D point, held as absolute coordinates relative to a base point, and keeps the
 * coordinates, the direction vector, the distance, the bearing and the elevation consistent with
 * each other. Each property setter stores its value and derives the others. BasePoint and
 * Coordinates produce a new direction and its polar angles. Direction produces the angles and the
 * coordinates. Distance, Bearing and Elevation rebuild the direction from spherical form. Input
 * comes from the text boxes through Validating and mouse-wheel handlers, and from a scene
 * manager's mouse events while a pick checkbox is set. UpdateGeometry pushes the result into a
 * marker, one editable vertex, or a translated set of geometries, as chosen beforehand by
 * SetEditedGeometry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Data.SqlTypes;

using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Most setters end with UpdateControls, which rewrites all six text boxes, so no box keeps
    /// text that disagrees with the stored fields.
    /// </summary>
    public class ucPlacePoint : UserControl
    {
        #region Constructor(s)

        public ucPlacePoint()
        {
            // The wheel and key handlers are attached here and not in InitializeComponent, so the
            // designer code holds only the Validating, CheckedChanged and Click wiring.
            InitializeComponent();

            // MOUSE WHEEL CHANGES FROM THIS FORM
            txtDistance.MouseWheel += new MouseEventHandler(txtDistance_MouseWheel);
            txtBearing.MouseWheel += new MouseEventHandler(txtBearing_MouseWheel);
            txtElevation.MouseWheel += new MouseEventHandler(txtElevation_MouseWheel);
            txtCoordinates.MouseWheel += new MouseEventHandler(txtCoordinates_MouseWheel);
            txtFrom.MouseWheel += new MouseEventHandler(txtFrom_MouseWheel);
            txtTo.MouseWheel += new MouseEventHandler(txtTo_MouseWheel);
            txtDistance.KeyPress += new KeyPressEventHandler(txtDistance_KeyPress);
        }

        #region Mouse Wheel Events

        /// <summary>
        /// One wheel notch reports a Delta of 120, so each notch moves the chosen component of the
        /// direction by Step. For example, with Step 0.5 and a Delta of -240, the change is -1.0.
        /// </summary>
        private void txtTo_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;

            // The caret position picks the axis: 0 selects X, 1 selects Y, and any larger count
            // selects Z.
            int n = ComponentPosition(txtTo);

            if (n == 0)
                Direction = _Direction + new SPoint3D(Step * e.Delta / 120.0, 0.0, 0.0);
            else if (n == 1)
                Direction = _Direction + new SPoint3D(0.0, Step * e.Delta / 120.0, 0.0);
            else
                Direction = _Direction + new SPoint3D(0.0, 0.0, Step * e.Delta / 120.0);

            // Setting Direction rewrites the box text through UpdateControls, which moves the
            // caret. This puts the caret back at the start of the same component so further wheel
            // turns keep changing that axis.
            ChangeTextboxComponent(txtTo, n);
        }

        private void txtFrom_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;

            int n = ComponentPosition(txtFrom);

            if (n == 0)
                BasePoint = _BasePoint + new SPoint3D(Step * e.Delta / 120.0, 0.0, 0.0);
            else if (n == 1)
                BasePoint = _BasePoint + new SPoint3D(0.0, Step * e.Delta / 120.0, 0.0);
            else
                BasePoint = _BasePoint + new SPoint3D(0.0, 0.0, Step * e.Delta / 120.0);

            ChangeTextboxComponent(txtFrom, n);
        }

        /// <summary>
        /// Counts how many decimal separators lie before the caret. It replaces each separator with
        /// a one-character marker, then removes the markers and takes the difference in length. For
        /// example, in "1.000 2.000 3.000" with the caret at 6, the leading text "1.000 " holds one
        /// separator, so the result is 1.
        /// </summary>
        private int ComponentPosition(TextBox tb)
        {
            // Any "?" already present in the leading text is counted as well, because it is
            // removed together with the markers.
            string leading = tb.Text.Substring(0, tb.SelectionStart).Replace(NumberFormatter.DecimalSeparator, "?");
            int n = leading.Length;
            leading = leading.Replace("?", string.Empty);

            return n - leading.Length;
        }

        /// <summary>
        /// Moves the caret to the start of the n-th space-separated token. This matches the layout
        /// written by ToString(SPoint3D), which puts single spaces between X, Y and Z.
        /// </summary>
        private void ChangeTextboxComponent(TextBox tb, int n)
        {
            int pos = 0;
            string s = tb.Text;
            int slen = s.Length;

            // For n of 1 or more, it skips leading spaces, then the first token, then the
            // following spaces. For example, "1.000 2.000 3.000" stops at 6.
            if (n >= 1)
            {
                while (pos < slen && s[pos] == ' ')
                    pos++;

                while (pos < slen && s[pos] != ' ')
                    pos++;

                while (pos < slen && s[pos] == ' ')
                    pos++;
            }

            // For n of 2 or more, it also skips the second token and its trailing spaces. In the
            // example, this stops at 12. If the text has fewer tokens, pos stops at the end of the
            // text.
            if (n >= 2)
            {
                while (pos < slen && s[pos] != ' ')
                    pos++;

                while (pos < slen && s[pos] == ' ')
                    pos++;
            }

            // The selection length is cleared first so that setting SelectionStart leaves an empty
            // selection at pos, not a highlighted range.
            tb.SelectionLength = 0;
            tb.SelectionStart = pos;
        }

        private void txtCoordinates_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;

            int n = ComponentPosition(txtCoordinates);

            if (n == 0)
                Coordinates = _Coordinates + new SPoint3D(Step * e.Delta / 120.0, 0.0, 0.0);
            else if (n == 1)
                Coordinates = _Coordinates + new SPoint3D(0.0, Step * e.Delta / 120.0, 0.0);
            else
                Coordinates = _Coordinates + new SPoint3D(0.0, 0.0, Step * e.Delta / 120.0);

            ChangeTextboxComponent(txtCoordinates, n);
        }

        /// <summary>
        /// The elevation changes by Step per notch, in degrees.
        /// </summary>
        private void txtElevation_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;

            Elevation = _Elevation + Step * e.Delta / 120.0;
        }

        /// <summary>
        /// The bearing changes by exactly one degree per notch, whatever Step is. The value is not
        /// wrapped, so 359.5 plus one notch is shown as 360.5.
        /// </summary>
        private void txtBearing_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;

            Bearing = _Bearing + e.Delta / 120.0;
        }

        private void txtDistance_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;

            Distance = _Distance + Step * e.Delta / 120.0;
        }

        /// <summary>
        /// Picking the base point and picking the target are kept mutually exclusive. Clearing
        /// chkPickTo here raises its own CheckedChanged, which re-enables txtCoordinates.
        /// </summary>
        private void pickFromCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPickBase.Checked && chkPickTo.Checked)
                chkPickTo.Checked = false;

            // The base point box is disabled while the base is being picked, so typed text cannot
            // compete with the live mouse position.
            if (chkPickBase.Checked)
                txtFrom.Enabled = false;
            else
                txtFrom.Enabled = true;
        }

        private void pickToCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPickTo.Checked && chkPickBase.Checked)
                chkPickBase.Checked = false;

            if (chkPickTo.Checked)
                txtCoordinates.Enabled = false;
            else
                txtCoordinates.Enabled = true;
        }

        #endregion
        #endregion
        #region Public Properties

        /// <summary>
        /// The base point that Direction, Distance, Bearing and Elevation are measured from.
        /// </summary>
        SPoint3D _BasePoint;
        public SPoint3D BasePoint
        {
            get
            {
                return _BasePoint;
            }
            set
            {
                _BasePoint = value;

                // Update the direction vector and the distance of the measured point from the base point.
                _Direction = _Coordinates - _BasePoint;
                // Distance is the length of the vector from the base point to the coordinates.
                _Distance = _Direction.Length();

                // Update the bearing
                _Bearing = Math.Atan2(_Direction.Y, _Direction.X) / Math.PI * 180;
                // Atan2 returns an angle from -180 to 180 degrees, and negative results are
                // shifted into 0 to 360. For example, a direction of (0, -1, 0) gives -90, which
                // is stored as 270. A zero vector gives 0.
                if (_Bearing < 0.0)
                    _Bearing = 360.0 + _Bearing;

                // Update the elevation
                _Elevation = Math.Atan2(_Direction.Z, Math.Sqrt(_Direction.X * _Direction.X + _Direction.Y * _Direction.Y)) / Math.PI * 180;

                // The elevation lies between -90 and 90 degrees and is measured against the
                // horizontal length of the direction.
                UpdateControls();

                // The geometry is left untouched while either pick mode is active, so mouse moves
                // during picking only refresh the boxes.
                if (!chkPickTo.Checked && !chkPickBase.Checked)
                   UpdateGeometry();

            }
        }

        private SPoint3D _Coordinates;
        public SPoint3D Coordinates
        {
            get
            {
                return _Coordinates;
            }
            set
            {
                _Coordinates = value;

                // Update the direction vector and the distance of the measured point from the base point.
                _Direction = value - _BasePoint;
                _Distance = _Direction.Length();

                // Update the bearing
                _Bearing = Math.Atan2(_Direction.Y, _Direction.X) / Math.PI * 180;
                if (_Bearing < 0.0)
                    _Bearing = 360.0 + _Bearing;

                // Update the elevation
                _Elevation = Math.Atan2(_Direction.Z, Math.Sqrt(_Direction.X * _Direction.X + _Direction.Y * _Direction.Y)) / Math.PI * 180;

                UpdateControls();

                // The click handler clears chkPickTo before assigning Coordinates, which lets this
                // call move the geometry once on the final click.
                if (!chkPickTo.Checked && !chkPickBase.Checked)
                    UpdateGeometry();


            }
        }
        /// <summary>
        /// Returns the average of the centroids of the edited geometries. For an empty list, it
        /// returns a new SPoint3D without dividing.
        /// </summary>
        SPoint3D getGeometrysBase()
        {
            SPoint3D result = new SPoint3D();
            int geoCount = _EditedGeometry.Count;
            for (int i = 0; i < geoCount; i++)
                result += _EditedGeometry[i].Centroid().UnderlyingPoint;

            if (geoCount > 0)
                result /= geoCount;
            return result;
        }
        /// <summary>
        /// Applies _Coordinates to whatever is being edited: the marker if one is set, the chosen
        /// vertex in vertex mode, or the whole geometry set when _EditedVertex is -1.
        /// </summary>
        void UpdateGeometry()
        {
            if (_EditMarker != null)
                _EditMarker.Position = _Coordinates;

            if (_VertexEditable != null && _EditedVertex >= 0)
            {
                _VertexEditable.SetEditableVertex(_Coordinates, _EditedVertex);
                _runningManager.RefreshScenes();
            }
            // The translation is worked out against the current average centroid, so repeated
            // calls with the same coordinates do not accumulate. For example, a centroid average
            // of (10, 0, 0) and coordinates of (12, 1, 0) give an offset of (2, 1, 0).
            if(_EditedVertex==-1&& _EditedGeometry.Count>0)
            {
                // Unit axes with only an offset make this transform a pure translation.
                AffineTransform xForm = new AffineTransform(new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1));
                xForm.Offset = _Coordinates - getGeometrysBase();
                foreach(Geometry item in _EditedGeometry)
                {
                    // The bounds are captured before the transform, so UpdateLayerBounds receives
                    // the geometry's previous extent.
                    BoundingBox bb = item.Bounds();
                    item.TransformInPlace(xForm);
                    item.UpdateLayerBounds(bb);
                }
                _runningManager.RefreshScenes();
            }
        }

        SPoint3D _Direction;
        /// <summary>
        /// Unlike BasePoint and Coordinates, this setter ignores the pick checkboxes and always
        /// calls UpdateGeometry, and it does so before refreshing the boxes.
        /// </summary>
        public SPoint3D Direction
        {
            get
            {
                return _Direction;
            }
            set
            {
                _Direction = value;


                // Update the distance
                _Distance = _Direction.Length();

                // Update the bearing
                _Bearing = Math.Atan2(_Direction.Y, _Direction.X) / Math.PI * 180.0;

                if (_Bearing < 0.0)
                    _Bearing = 360.0 + _Bearing;

                // Update the elevation
                _Elevation = Math.Atan2(_Direction.Z, Math.Sqrt(_Direction.X * _Direction.X + _Direction.Y * _Direction.Y)) / Math.PI * 180;

                // Update the coordinates
                _Coordinates = _Direction + _BasePoint;
                UpdateGeometry();
                UpdateControls();

            }
        }

        double _Distance;
        /// <summary>
        /// The direction is rebuilt from spherical form as X = d·cos b·cos e, Y = d·sin b·cos e and
        /// Z = d·sin e, using the stored angles. For example, a distance of 10, a bearing of 90 and
        /// an elevation of 0 give about (0, 10, 0). A negative distance points the vector the
        /// opposite way.
        /// </summary>
        public double Distance
        {
            get
            {
                return _Distance;
            }
            set
            {
                _Distance = value;

                // Update the direction
                _Direction.X = _Distance * Math.Cos(Bearing / 180.0 * Math.PI) * Math.Cos(Elevation / 180.0 * Math.PI);
                _Direction.Y = _Distance * Math.Sin(Bearing / 180.0 * Math.PI) * Math.Cos(Elevation / 180.0 * Math.PI);
                _Direction.Z = _Distance * Math.Sin(Elevation / 180.0 * Math.PI);

                // Update the coordinates
                _Coordinates = _Direction + _BasePoint;
                UpdateGeometry();
                UpdateControls();

            }
        }

        double _Bearing;
        /// <summary>
        /// The bearing is kept with the current distance and elevation. When the distance is 0, the
        /// direction stays at zero and the coordinates stay equal to the base point.
        /// </summary>
        public double Bearing
        {
            get
            {
                return _Bearing;
            }
            set
            {
                _Bearing = value;

                // Update the direction
                _Direction.X = _Distance * Math.Cos(_Bearing / 180.0 * Math.PI) * Math.Cos(_Elevation / 180.0 * Math.PI);
                _Direction.Y = _Distance * Math.Sin(_Bearing / 180.0 * Math.PI) * Math.Cos(_Elevation / 180.0 * Math.PI);
                _Direction.Z = _Distance * Math.Sin(_Elevation / 180.0 * Math.PI);

                // Update the coordinates
                _Coordinates = _Direction + _BasePoint;
                UpdateGeometry();
                UpdateControls();

            }
        }

        double _Elevation;
        /// <summary>
        /// The elevation is kept with the current distance and bearing. An elevation of 90 places
        /// the whole distance on Z.
        /// </summary>
        public double Elevation
        {
            get
            {
                return _Elevation;
            }
            set
            {
                _Elevation = value;

                // Update the direction
                _Direction.X = _Distance * Math.Cos(_Bearing / 180.0 * Math.PI) * Math.Cos(_Elevation / 180.0 * Math.PI);
                _Direction.Y = _Distance * Math.Sin(_Bearing / 180.0 * Math.PI) * Math.Cos(_Elevation / 180.0 * Math.PI);
                _Direction.Z = _Distance * Math.Sin(_Elevation / 180.0 * Math.PI);

                // Update the coordinates
                _Coordinates = _Direction + _BasePoint;
                UpdateGeometry();
                UpdateControls();

            }
        }

        double _Step = 1.0;
        /// <summary>
        /// Also writes the step to the combo box, formatted with the current culture.
        /// cmbStepSizes_Validating sets _Step directly, so editing the combo does not write its
        /// text back.
        /// </summary>
        public double Step
        {
            get
            {
                return _Step;
            }
            set
            {
                _Step = value;
                cmbStepSizes.Text = value.ToString();
            }
        }

        VU.SceneManager _runningManager;
        /// <summary>
        /// The handlers on the previous manager are removed before the new one is hooked up, so
        /// assigning a manager again leaves exactly one subscription on it.
        /// </summary>
        public VU.SceneManager Manager
        {
            get
            {
                return _runningManager;
            }
            set
            {
                if (_runningManager != null)
                {
                    _runningManager.MouseMove -= runningManager_MouseMove;
                    _runningManager.MouseClick -= _runningManager_MouseClick;
                }

                _runningManager = value;

                if (_runningManager != null)
                {
                    _runningManager.MouseMove += runningManager_MouseMove;
                    _runningManager.MouseClick += _runningManager_MouseClick;
                }
            }
        }

        /// <summary>
        /// A click ends picking. The base point is set while chkPickBase is still checked, which
        /// skips the geometry update. The target checkbox is cleared first, so setting Coordinates
        /// does move the geometry.
        /// </summary>
        private void _runningManager_MouseClick(object sender, MouseEventArgs e)
        {
            if (chkPickBase.Checked)
            {
                BasePoint = _runningManager.MouseWorldLocation();

                chkPickBase.Checked = false;
            }
            else if (chkPickTo.Checked)
            {
                chkPickTo.Checked = false;
                Coordinates = _runningManager.MouseWorldLocation();
            }
        }

        /// <summary>
        /// Makes the picked point follow the mouse in world space until a click ends picking.
        /// </summary>
        private void runningManager_MouseMove(object sender, MouseEventArgs e)
        {
            if (chkPickBase.Checked)
                BasePoint = _runningManager.MouseWorldLocation();
            else if (chkPickTo.Checked)
                Coordinates = _runningManager.MouseWorldLocation();
        }

        private void txtCoordinates_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // The box is reparsed only when its text differs from the formatted current
                // coordinates. Leaving the box unchanged therefore does not replace the exact
                // value with one rounded to CoordinateFormat.
                if (txtCoordinates.Text != ToString(_Coordinates))
                    Coordinates = SPoint3D.Parse(txtCoordinates.Text);
            }
            catch (Exception)
            {
                // Any parse failure cancels validation, so focus stays in the box and the stored
                // point is unchanged.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The text is always reparsed here, so leaving the box sets BasePoint to the value as
        /// displayed.
        /// </summary>
        private void txtFrom_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                BasePoint = SPoint3D.Parse(txtFrom.Text);
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        private void txtTo_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                Direction = SPoint3D.Parse(txtTo.Text);
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The distance, bearing and elevation boxes share one pattern: a successful parse assigns
        /// the property, and a failure cancels and keeps focus.
        /// </summary>
        private void txtDistance_Validating(object sender, CancelEventArgs e)
        {
            double d;
            if (NumberFormatter.TryParse(txtDistance.Text, out d))
            {
                Distance = d;
                return;
            }

            e.Cancel = true;
        }

        private void txtBearing_Validating(object sender, CancelEventArgs e)
        {
            double d;
            if (NumberFormatter.TryParse(txtBearing.Text, out d))
            {
                Bearing = d;
                return;
            }
            e.Cancel = true;
        }

        private void txtElevation_Validating(object sender, CancelEventArgs e)
        {
            double d;
            if (NumberFormatter.TryParse(txtElevation.Text, out d))
            {
                Elevation = d;
                return;
            }

            e.Cancel = true;
        }

        /// <summary>
        /// Coordinates, the From and To vectors, and the distance are all shown with this format.
        /// </summary>
        string _CoordinateFormat = StringTable.alp(-136118837);
        /// <summary>
        /// Gets or sets the format used for displaying coordinates such as "0.000".
        /// </summary>        
        public string CoordinateFormat
        {
            get { return _CoordinateFormat; }
            set
            {
                _CoordinateFormat = value;
                UpdateControls();
            }
        }

        /// <summary>
        /// The bearing and elevation are shown with this format.
        /// </summary>
        string _AngleFormat = StringTable.alp(-136118837);
        /// <summary>
        /// Gets or sets the format used for displaying angular measure such as "0.0".
        /// </summary>
        public string AngleFormat
        {
            get { return _AngleFormat; }
            set
            {
                _AngleFormat = value;
                UpdateControls();
            }
        }

        private string ToString(double d)
        {
            return d.ToString(_AngleFormat);
        }

        /// <summary>
        /// Writes X, Y and Z separated by single spaces. ComponentPosition and
        /// ChangeTextboxComponent rely on this layout.
        /// </summary>
        private string ToString(SPoint3D sp)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(sp.X.ToString(_CoordinateFormat));
            sb.Append(' ');
            sb.Append(sp.Y.ToString(_CoordinateFormat));
            sb.Append(' ');
            sb.Append(sp.Z.ToString(_CoordinateFormat));

            return sb.ToString();

        }

        /// <summary>
        /// Assigning Text here does not change any stored field. The new values are parsed only
        /// when a box is validated.
        /// </summary>
        private void UpdateControls()
        {
            txtCoordinates.Text = ToString(_Coordinates);
            txtTo.Text = ToString(_Direction);
            txtFrom.Text = ToString(_BasePoint);
            txtDistance.Text = DistanceToString(_Distance);
            txtBearing.Text = ToString(_Bearing);
            txtElevation.Text = ToString(_Elevation);
        }

        private string DistanceToString(double d)
        {
            return d.ToString(_CoordinateFormat);
        }

        /// <summary>
        /// Pressing Enter starts validation, so a typed distance can be applied without moving
        /// focus.
        /// </summary>
        private void txtDistance_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                Validate();
            }
        }

        /// <summary>
        /// btnFinished_Click replaces this list with a new one, so a reference taken earlier from
        /// EditedGeometry keeps the old list.
        /// </summary>
        List<Geometry> _EditedGeometry = new List<VU.Geometry>();
        public IList<VU.Geometry> EditedGeometry
        {
            get
            {
                return _EditedGeometry;
            }
        }

        /// <summary>
        /// A value of -1 selects whole-geometry translation in UpdateGeometry, and a value of 0 or
        /// more selects a vertex number.
        /// </summary>
        int _EditedVertex;
        public int EditedVertex
        {
            get
            {
                return _EditedVertex;
            }
        }

        VU.Marker _EditMarker;
        public VU.Marker EditMarker
        {
            get
            {
                return _EditMarker;
            }
            set
            {
                _EditMarker = value;
            }
        }

        IVertexEditable _VertexEditable;

        /// <summary>
        /// Selects one geometry for editing. Vertex mode needs an IVertexEditable and a vertexNo of
        /// 0 or more, and whole-geometry mode needs a vertexNo of -1. Any other input leaves the
        /// list empty and hides the Finished button.
        /// </summary>
        public void SetEditedGeometry(VU.Geometry geo, int vertexNo)
        {
            _EditedGeometry.Clear();
            _VertexEditable = null;

            IVertexEditable vu = geo as IVertexEditable;
            if (vu != null && vertexNo >= 0)
            {
                // Coordinates is assigned before the list, _VertexEditable and _EditedVertex are
                // filled. The setter's UpdateGeometry therefore moves nothing while the vertex is
                // being loaded.
                Coordinates = vu.GetEditableVertex(vertexNo);
                _EditedGeometry.Add(geo);
                _VertexEditable = vu;
                _EditedVertex = vertexNo;
            }
            if(vertexNo==-1)
            {
                _EditedGeometry.Add(geo);
                // Here the geometry is added before Coordinates is set, and the setter runs under
                // the previous _EditedVertex value.
                Coordinates = geo.Centroid().Location;
                _EditedVertex = vertexNo;
            }
            btnFinished.Visible = vertexNo == -1 || _VertexEditable != null;
        }

        /// <summary>
        /// _EditedVertex is set to -1 before Coordinates is assigned the centroid average, so the
        /// translation in UpdateGeometry has a zero offset.
        /// </summary>
        public void SetEditedGeometry(IEnumerable<Geometry> geos)
        {
            _EditedGeometry.Clear();
            _EditedGeometry.AddRange(geos);
            _EditedVertex = -1;
            Coordinates = getGeometrysBase();
            btnFinished.Visible = false;
        }

        /// <summary>
        /// The backing delegate for FinishedClicked, which uses explicit add and remove accessors.
        /// </summary>
        EventHandler _ChangedClicked;
        /// <summary>
        /// Event raised when the finished button is clicked.
        /// </summary>
        public event EventHandler FinishedClicked
        {
            add { _ChangedClicked += value; }
            remove { _ChangedClicked -= value; }
        }

        /// <summary>
        /// Dropping the list and the vertex target means later property changes move only the
        /// marker. _EditedVertex keeps its value.
        /// </summary>
        void btnFinished_Click(object sender, EventArgs e)
        {
            // Notify the manager that we're changed.

            _EditedGeometry = new List<Geometry>();
            _VertexEditable = null;
            btnFinished.Visible = false;
            if (_ChangedClicked != null)
                _ChangedClicked(this, new EventArgs());
        }

        private void cmbStepSizes_Validating(object sender, CancelEventArgs e)
        {
            double d;
            if (NumberFormatter.TryParse(cmbStepSizes.Text, out d))
            {
                _Step = d;
                return;
            }

            e.Cancel = true;
        }

        #endregion
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.TextBox txtFrom;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.TextBox txtTo;
        private System.Windows.Forms.Label lblDistance;
        private System.Windows.Forms.TextBox txtDistance;
        private System.Windows.Forms.Label lblBearing;
        private System.Windows.Forms.TextBox txtBearing;
        private System.Windows.Forms.Label lblElevation;
        private System.Windows.Forms.TextBox txtElevation;
        private System.Windows.Forms.TextBox txtCoordinates;
        private System.Windows.Forms.Label lblCoordinates;
        private System.Windows.Forms.CheckBox chkPickTo;
        private System.Windows.Forms.CheckBox chkPickBase;
        private DevExpress.XtraEditors.SimpleButton btnFinished;
        private System.Windows.Forms.ComboBox cmbStepSizes;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Disposes the designer container, which owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and lays them out. The Finished button starts hidden until
        /// SetEditedGeometry shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblFrom = new System.Windows.Forms.Label();
            this.txtFrom = new System.Windows.Forms.TextBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.lblDistance = new System.Windows.Forms.Label();
            this.txtDistance = new System.Windows.Forms.TextBox();
            this.lblBearing = new System.Windows.Forms.Label();
            this.txtBearing = new System.Windows.Forms.TextBox();
            this.lblElevation = new System.Windows.Forms.Label();
            this.txtElevation = new System.Windows.Forms.TextBox();
            this.txtCoordinates = new System.Windows.Forms.TextBox();
            this.lblCoordinates = new System.Windows.Forms.Label();
            this.chkPickTo = new System.Windows.Forms.CheckBox();
            this.chkPickBase = new System.Windows.Forms.CheckBox();
            this.btnFinished = new DevExpress.XtraEditors.SimpleButton();
            this.cmbStepSizes = new System.Windows.Forms.ComboBox();
            this.lblStep = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(6, 34);
            this.lblFrom.Name = StringTable.alp(-136127094);
            this.lblFrom.Size = new System.Drawing.Size(61, 13);
            this.lblFrom.TabIndex = 0;
            this.lblFrom.Text = StringTable.alp(-136274878);
            // 
            // txtFrom
            // 
            this.txtFrom.Location = new System.Drawing.Point(134, 31);
            this.txtFrom.Name = StringTable.alp(-136274852);
            this.txtFrom.Size = new System.Drawing.Size(191, 20);
            this.txtFrom.TabIndex = 2;
            this.toolTip.SetToolTip(this.txtFrom, StringTable.alp(-136274846));
            this.txtFrom.Validating += new System.ComponentModel.CancelEventHandler(this.txtFrom_Validating);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(6, 60);
            this.lblTo.Name = StringTable.alp(-136127604);
            this.lblTo.Size = new System.Drawing.Size(127, 13);
            this.lblTo.TabIndex = 2;
            this.lblTo.Text = StringTable.alp(-136274744);
            // 
            // txtTo
            // 
            this.txtTo.Location = new System.Drawing.Point(134, 57);
            this.txtTo.Name = StringTable.alp(-136274709);
            this.txtTo.Size = new System.Drawing.Size(191, 20);
            this.txtTo.TabIndex = 4;
            this.toolTip.SetToolTip(this.txtTo, StringTable.alp(-136275196));
            this.txtTo.Validating += new System.ComponentModel.CancelEventHandler(this.txtTo_Validating);
            // 
            // lblDistance
            // 
            this.lblDistance.AutoSize = true;
            this.lblDistance.Location = new System.Drawing.Point(6, 87);
            this.lblDistance.Name = StringTable.alp(-136127580);
            this.lblDistance.Size = new System.Drawing.Size(127, 13);
            this.lblDistance.TabIndex = 4;
            this.lblDistance.Text = StringTable.alp(-136275128);
            // 
            // txtDistance
            // 
            this.txtDistance.Location = new System.Drawing.Point(134, 84);
            this.txtDistance.Name = StringTable.alp(-136275096);
            this.txtDistance.Size = new System.Drawing.Size(86, 20);
            this.txtDistance.TabIndex = 5;
            this.toolTip.SetToolTip(this.txtDistance, StringTable.alp(-136275078));
            this.txtDistance.Validating += new System.ComponentModel.CancelEventHandler(this.txtDistance_Validating);
            // 
            // lblBearing
            // 
            this.lblBearing.AutoSize = true;
            this.lblBearing.Location = new System.Drawing.Point(226, 87);
            this.lblBearing.Name = StringTable.alp(-136127556);
            this.lblBearing.Size = new System.Drawing.Size(46, 13);
            this.lblBearing.TabIndex = 6;
            this.lblBearing.Text = StringTable.alp(-136087974);
            // 
            // txtBearing
            // 
            this.txtBearing.Location = new System.Drawing.Point(278, 84);
            this.txtBearing.Name = StringTable.alp(-136275007);
            this.txtBearing.Size = new System.Drawing.Size(86, 20);
            this.txtBearing.TabIndex = 6;
            this.toolTip.SetToolTip(this.txtBearing, StringTable.alp(-136274992));
            this.txtBearing.Validating += new System.ComponentModel.CancelEventHandler(this.txtBearing_Validating);
            // 
            // lblElevation
            // 
            this.lblElevation.AutoSize = true;
            this.lblElevation.Location = new System.Drawing.Point(370, 87);
            this.lblElevation.Name = StringTable.alp(-136127532);
            this.lblElevation.Size = new System.Drawing.Size(40, 13);
            this.lblElevation.TabIndex = 8;
            this.lblElevation.Text = StringTable.alp(-136275412);
            // 
            // txtElevation
            // 
            this.txtElevation.Location = new System.Drawing.Point(430, 84);
            this.txtElevation.Name = StringTable.alp(-136275406);
            this.txtElevation.Size = new System.Drawing.Size(86, 20);
            this.txtElevation.TabIndex = 7;
            this.toolTip.SetToolTip(this.txtElevation, StringTable.alp(-136275377));
            this.txtElevation.Validating += new System.ComponentModel.CancelEventHandler(this.txtElevation_Validating);
            // 
            // txtCoordinates
            // 
            this.txtCoordinates.Location = new System.Drawing.Point(134, 5);
            this.txtCoordinates.Name = StringTable.alp(-136275292);
            this.txtCoordinates.Size = new System.Drawing.Size(191, 20);
            this.txtCoordinates.TabIndex = 0;
            this.toolTip.SetToolTip(this.txtCoordinates, StringTable.alp(-136275277));
            this.txtCoordinates.Validating += new System.ComponentModel.CancelEventHandler(this.txtCoordinates_Validating);
            // 
            // lblCoordinates
            // 
            this.lblCoordinates.AutoSize = true;
            this.lblCoordinates.Location = new System.Drawing.Point(6, 8);
            this.lblCoordinates.Name = StringTable.alp(-136127508);
            this.lblCoordinates.Size = new System.Drawing.Size(120, 13);
            this.lblCoordinates.TabIndex = 10;
            this.lblCoordinates.Text = StringTable.alp(-136275693);
            // 
            // chkPickTo
            // 
            this.chkPickTo.AutoSize = true;
            this.chkPickTo.Location = new System.Drawing.Point(332, 7);
            this.chkPickTo.Name = StringTable.alp(-136275664);
            this.chkPickTo.Size = new System.Drawing.Size(47, 17);
            this.chkPickTo.TabIndex = 1;
            this.chkPickTo.Text = StringTable.alp(-136053200);
            this.toolTip.SetToolTip(this.chkPickTo, StringTable.alp(-136275637));
            this.chkPickTo.UseVisualStyleBackColor = true;
            this.chkPickTo.CheckedChanged += new System.EventHandler(this.pickToCheckbox_CheckedChanged);
            // 
            // chkPickBase
            // 
            this.chkPickBase.AutoSize = true;
            this.chkPickBase.Location = new System.Drawing.Point(332, 34);
            this.chkPickBase.Name = StringTable.alp(-136275613);
            this.chkPickBase.Size = new System.Drawing.Size(47, 17);
            this.chkPickBase.TabIndex = 3;
            this.chkPickBase.Text = StringTable.alp(-136053200);
            this.toolTip.SetToolTip(this.chkPickBase, StringTable.alp(-136275637));
            this.chkPickBase.UseVisualStyleBackColor = true;
            this.chkPickBase.CheckedChanged += new System.EventHandler(this.pickFromCheckbox_CheckedChanged);
            // 
            // btnFinished
            // 
            this.btnFinished.Location = new System.Drawing.Point(430, 3);
            this.btnFinished.Name = StringTable.alp(-136275587);
            this.btnFinished.Size = new System.Drawing.Size(97, 23);
            this.btnFinished.TabIndex = 11;
            this.btnFinished.Text = StringTable.alp(-136275561);
            this.btnFinished.Visible = false;
            this.btnFinished.Click += new System.EventHandler(this.btnFinished_Click);
            // 
            // cmbStepSizes
            // 
            this.cmbStepSizes.FormattingEnabled = true;
            this.cmbStepSizes.Items.AddRange(new object[] {
            StringTable.alp(-136275548),
            StringTable.alp(-136057392),
            StringTable.alp(-136060870),
            StringTable.alp(-136060779),
            StringTable.alp(-136113135),
            StringTable.alp(-136113104)});
            this.cmbStepSizes.Location = new System.Drawing.Point(395, 57);
            this.cmbStepSizes.Name = StringTable.alp(-136275538);
            this.cmbStepSizes.Size = new System.Drawing.Size(121, 21);
            this.cmbStepSizes.TabIndex = 12;
            this.cmbStepSizes.Text = StringTable.alp(-136057392);
            this.toolTip.SetToolTip(this.cmbStepSizes, StringTable.alp(-136275523));
            this.cmbStepSizes.Validating += new System.ComponentModel.CancelEventHandler(this.cmbStepSizes_Validating);
            // 
            // lblStep
            // 
            this.lblStep.AutoSize = true;
            this.lblStep.Location = new System.Drawing.Point(344, 60);
            this.lblStep.Name = StringTable.alp(-136127996);
            this.lblStep.Size = new System.Drawing.Size(32, 13);
            this.lblStep.TabIndex = 13;
            this.lblStep.Text = StringTable.alp(-136275463);
            // 
            // ucPlacePoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.cmbStepSizes);
            this.Controls.Add(this.btnFinished);
            this.Controls.Add(this.chkPickBase);
            this.Controls.Add(this.chkPickTo);
            this.Controls.Add(this.txtCoordinates);
            this.Controls.Add(this.lblCoordinates);
            this.Controls.Add(this.txtElevation);
            this.Controls.Add(this.lblElevation);
            this.Controls.Add(this.txtBearing);
            this.Controls.Add(this.lblBearing);
            this.Controls.Add(this.txtDistance);
            this.Controls.Add(this.lblDistance);
            this.Controls.Add(this.txtTo);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.txtFrom);
            this.Controls.Add(this.lblFrom);
            this.Name = StringTable.alp(-136275955);
            this.Size = new System.Drawing.Size(534, 115);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

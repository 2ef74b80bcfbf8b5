/*
 * Lets the user place one point relative to a base point, either as absolute coordinates, as a
 * direction vector, or as distance, bearing and angle from the base, and moves the edited geometry
 * to follow. Every public setter stores its value, rebuilds the related fields so coordinates,
 * base, direction and the three polar values stay consistent, then rewrites all text boxes through
 * RefreshDisplay and moves the scene objects through RefreshGraphics. Input comes from Validating
 * handlers on typed text, mouse-wheel steps, and scene mouse events while a Pick box is checked.
 * SetEditedGeometry must be called first to choose what moves, and the Finish button clears that
 * choice again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class ucPlacePoint : UserControl
    {
        /// <summary>
        /// The wheel handlers are attached here. The Validating, CheckedChanged and Click handlers
        /// are attached in InitializeComponent.
        /// </summary>
        public ucPlacePoint()
        {
            InitializeComponent();
            txtDistance.MouseWheel += new MouseEventHandler(txtDistance_MouseWheel);
            txtBearing.MouseWheel += new MouseEventHandler(txtBearing_MouseWheel);
            txtElevation.MouseWheel += new MouseEventHandler(txtElevation_MouseWheel);
            txtCoordinates.MouseWheel += new MouseEventHandler(txtCoordinates_MouseWheel);
            txtBase.MouseWheel += new MouseEventHandler(txtBase_MouseWheel);
            txtDirection.MouseWheel += new MouseEventHandler(txtDirection_MouseWheel);
            txtDistance.KeyPress += new KeyPressEventHandler(ucPlacePoint_KeyPress);
        }

        /// <summary>
        /// One wheel notch gives a Delta of 120, so each notch adds ±_Step to the X, Y or Z
        /// component that the caret is in. For example, with a step of 10 and the caret in the
        /// second number, one notch up adds (0,10,0). The setter rewrites the text, so the caret is
        /// put back on the same component afterwards.
        /// </summary>
        void txtDirection_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;
            int ind = GetCaretCoord(txtDirection);
            if (ind == 0)
                Direction = _Direction + new SPoint3D(_Step * e.Delta / 120.0, 0, 0);
            else if (ind == 1)
                Direction = _Direction + new SPoint3D(0, _Step * e.Delta / 120.0, 0);
            else
                Direction = _Direction + new SPoint3D(0, 0, _Step * e.Delta / 120.0);
            SetCaretCoord(txtDirection, ind);
        }

        void txtBase_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;
            int ind = GetCaretCoord(txtBase);
            if (ind == 0)
                BasePoint = _BasePoint + new SPoint3D(_Step * e.Delta / 120.0, 0, 0);
            else if (ind == 1)
                BasePoint = _BasePoint + new SPoint3D(0, _Step * e.Delta / 120.0, 0);
            else
                BasePoint = _BasePoint + new SPoint3D(0, 0, _Step * e.Delta / 120.0);
            SetCaretCoord(txtBase, ind);
        }

        /// <summary>
        /// Finds which component the caret is in by counting the spaces before it, after double
        /// spaces are merged. For example, in "1.00 2.00 3.00" with the caret at 6, the prefix
        /// "1.00 2" has one space, so this returns 1. A result above 2 falls into the Z branch of
        /// the callers.
        /// </summary>
        int GetCaretCoord(TextBox t)
        {
            string s = t.Text.Substring(0, t.SelectionStart).Replace("  ", " ");
            int startLen = s.Length;
            s = s.Replace(" ", "");
            return startLen - s.Length;
        }
        /// <summary>
        /// Moves the caret to the start of the numbered token by skipping leading spaces, then one
        /// token and its trailing spaces for each index step. For example, with "1.00 2.00 3.00"
        /// and ind 2, the caret lands at 10.
        /// </summary>
        void SetCaretCoord(TextBox t, int ind)
        {
            int curPos = 0;
            string s = t.Text;
            int len = s.Length;
            if (ind >= 1)
            {
                while (curPos < len && s[curPos] == ' ') curPos++;
                while (curPos < len && s[curPos] != ' ') curPos++;
                while (curPos < len && s[curPos] == ' ') curPos++;
            }
            if (ind >= 2)
            {
                while (curPos < len && s[curPos] != ' ') curPos++;
                while (curPos < len && s[curPos] == ' ') curPos++;
            }
            t.SelectionLength = 0;
            t.SelectionStart = curPos;
        }
        void txtCoordinates_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;
            int ind = GetCaretCoord(txtCoordinates);
            if (ind == 0)
                Coordinates = _Coordinates + new SPoint3D(_Step * e.Delta / 120.0, 0, 0);
            else if (ind == 1)
                Coordinates = _Coordinates + new SPoint3D(0, _Step * e.Delta / 120.0, 0);
            else
                Coordinates = _Coordinates + new SPoint3D(0, 0, _Step * e.Delta / 120.0);
            SetCaretCoord(txtCoordinates, ind);
        }

        void txtElevation_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;
            // Moves the elevation angle by _Step degrees for each notch.
            Elevation = _Elevation + _Step * e.Delta / 120.0;
        }

        void txtBearing_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;
            // Bearing ignores _Step and always moves exactly one degree for each notch.
            Bearing = _Bearing + e.Delta / 120.0;
        }

        void txtDistance_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0)
                return;
            Distance = _Distance + _Step * e.Delta / 120.0;
        }

        /// <summary>
        /// The two Pick boxes exclude each other. Unchecking the other box raises its own handler,
        /// which enables its text box again. The text box being picked is disabled so that scene
        /// mouse moves, not typing, drive its value.
        /// </summary>
        private void chkPickCoordinates_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPickCoordinates.Checked && chkPickBase.Checked)
                chkPickBase.Checked = false;
            if (chkPickCoordinates.Checked)
                txtCoordinates.Enabled = false;
            else 
                txtCoordinates.Enabled = true;
        }

        private void chkPickBase_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPickBase.Checked && chkPickCoordinates.Checked)
                chkPickCoordinates.Checked = false;
            if (chkPickBase.Checked)
                txtBase.Enabled = false;
            else
                txtBase.Enabled = true;
        }

        SPoint3D _BasePoint;
        /// <summary>
        /// Keeps Coordinates fixed and derives everything else from it. Bearing comes from atan2
        /// and is shifted into [0,360), so a direction of (0,-1,0) gives -90, which becomes 270.
        /// Elevation is the angle above the XY plane, in [-90,90]. For example, a direction of
        /// (3,4,0) gives a distance of 5, a bearing of about 53.13 and an elevation of 0. If the
        /// base equals the coordinates, both angles become 0.
        /// </summary>
        public SPoint3D BasePoint
        {
            get { return _BasePoint; }
            set
            {
                _BasePoint = value;
                _Direction = _Coordinates - _BasePoint;
                _Distance = _Direction.Length();
                _Bearing = Math.Atan2(_Direction.Y, _Direction.X) / Math.PI * 180;
                if (_Bearing < 0)
                    _Bearing = 360 + _Bearing;
                _Elevation = Math.Atan2(_Direction.Z, Math.Sqrt(_Direction.X * _Direction.X + _Direction.Y * _Direction.Y)) / Math.PI * 180;
                RefreshDisplay();
                // While either Pick box is checked, scene objects are not moved. Only the text
                // boxes preview the picked point.
                if (!chkPickBase.Checked && !chkPickCoordinates.Checked)
                    RefreshGraphics();
            }
        }

        SPoint3D _Coordinates;
        /// <summary>
        /// Keeps the base point fixed and derives the direction and polar values from the new
        /// coordinates, using the same angle rules as BasePoint.
        /// </summary>
        public SPoint3D Coordinates
        {
            get { return _Coordinates; }
            set
            {
                _Coordinates = value;
                _Direction = value - _BasePoint;
                _Distance = _Direction.Length();
                _Bearing = Math.Atan2(_Direction.Y, _Direction.X) / Math.PI * 180;
                if (_Bearing < 0)
                    _Bearing = 360 + _Bearing;
                _Elevation = Math.Atan2(_Direction.Z, Math.Sqrt(_Direction.X * _Direction.X + _Direction.Y * _Direction.Y)) / Math.PI * 180;
                RefreshDisplay();
                if (!chkPickBase.Checked && !chkPickCoordinates.Checked)
                    RefreshGraphics();
            }
        }

        /// <summary>
        /// Returns the unweighted average of each geometry's centroid. With an empty list, it
        /// returns a new SPoint3D unchanged.
        /// </summary>
        SPoint3D GetCentroid()
        {
            SPoint3D ct = new SPoint3D();
            int count = _EditedGeometries.Count;
            for (int i = 0; i < count; i++)
                ct += _EditedGeometries[i].Centroid().UnderlyingPoint;
            if (count > 0)
                ct /= count;
            return ct;
        }

        /// <summary>
        /// The three branches are independent. In the last branch, an identity transform with an
        /// offset of _Coordinates minus the current centroid translates every edited geometry so
        /// their average centroid lands on _Coordinates. The centroid is measured fresh on each
        /// call, so repeated calls do not pile up offsets.
        /// </summary>
        void RefreshGraphics()
        {
            if (_EditMarker != null)
                _EditMarker.Position = _Coordinates;
            if (vertexEditable != null && _EditedVertex >= 0)
            {
                vertexEditable.SetEditableVertex(_Coordinates, _EditedVertex);
                _Manager.RefreshScenes();
            }
            if (_EditedVertex == -1 && _EditedGeometries.Count > 0)
            {
                AffineTransform at = new AffineTransform(new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1));
                at.Offset = _Coordinates - GetCentroid();
                int count = _EditedGeometries.Count;
                for (int i = 0; i < count; i++)
                {
                    Geometry g = _EditedGeometries[i];
                    // The bounds are captured before the transform so UpdateLayerBounds receives
                    // the geometry's old extent.
                    BoundingBox bx = g.Bounds();
                    g.TransformInPlace(at);
                    g.UpdateLayerBounds(bx);
                }
                _Manager.RefreshScenes();
            }
        }


        SPoint3D _Direction;
        /// <summary>
        /// Keeps the base fixed and moves the coordinates to base plus direction. Unlike BasePoint
        /// and Coordinates, this setter refreshes the graphics even while picking.
        /// </summary>
        public SPoint3D Direction
        {
            get { return _Direction; }
            set
            {
                _Direction = value;
                _Distance = _Direction.Length();
                _Bearing = Math.Atan2(_Direction.Y, _Direction.X) / Math.PI * 180;
                if (_Bearing < 0)
                    _Bearing = 360 + _Bearing;
                _Elevation = Math.Atan2(_Direction.Z, Math.Sqrt(_Direction.X * _Direction.X + _Direction.Y * _Direction.Y)) / Math.PI * 180;
                _Coordinates = _Direction + _BasePoint;
                RefreshGraphics();
                RefreshDisplay();
            }
        }

        double _Distance;
        /// <summary>
        /// Converts polar to Cartesian using the stored bearing and elevation. For example, a
        /// distance of 10 with bearing 90 and elevation 0 gives about (0,10,0). The distance is
        /// stored as given, so a negative or zero value keeps the current angles. Only setters that
        /// start from a vector recompute the distance as a length.
        /// </summary>
        public double Distance
        {
            get { return _Distance; }
            set
            {
                _Distance = value;
                _Direction.X = _Distance * Math.Cos((Bearing / 180) * Math.PI) * Math.Cos((Elevation / 180) * Math.PI);
                _Direction.Y = _Distance * Math.Sin((Bearing / 180) * Math.PI) * Math.Cos((Elevation / 180) * Math.PI);
                _Direction.Z = _Distance * Math.Sin((Elevation / 180) * Math.PI);
                _Coordinates = _Direction + _BasePoint;
                RefreshGraphics();
                RefreshDisplay();
            }
        }

        double _Bearing;
        /// <summary>
        /// Rotates about the base while keeping the distance and elevation, then rebuilds the
        /// direction and coordinates the same way as Distance.
        /// </summary>
        public double Bearing
        {
            get { return _Bearing; }
            set
            {
                _Bearing = value;
                _Direction.X = _Distance * Math.Cos((_Bearing / 180) * Math.PI) * Math.Cos((Elevation / 180) * Math.PI);
                _Direction.Y = _Distance * Math.Sin((_Bearing / 180) * Math.PI) * Math.Cos((Elevation / 180) * Math.PI);
                _Direction.Z = _Distance * Math.Sin((Elevation / 180) * Math.PI);
                _Coordinates = _Direction + _BasePoint;
                RefreshGraphics();
                RefreshDisplay();
            }
        }

        double _Elevation;
        /// <summary>
        /// Tilts the direction while keeping the distance and bearing. The Elevation getter used
        /// below already returns the new value.
        /// </summary>
        public double Elevation
        {
            get { return _Elevation; }
            set
            {
                _Elevation = value;
                _Direction.X = _Distance * Math.Cos((_Bearing / 180) * Math.PI) * Math.Cos((Elevation / 180) * Math.PI);
                _Direction.Y = _Distance * Math.Sin((_Bearing / 180) * Math.PI) * Math.Cos((Elevation / 180) * Math.PI);
                _Direction.Z = _Distance * Math.Sin((Elevation / 180) * Math.PI);
                _Coordinates = _Direction + _BasePoint;
                RefreshGraphics();
                RefreshDisplay();
            }
        }

        /// <summary>
        /// The wheel step applied by the coordinate, distance and elevation handlers. Its setter
        /// also writes cbStep so the combo box shows the same value.
        /// </summary>
        private double _Step = 1.0;
        public double Step
        {
            get { return _Step; }
            set
            {
                _Step = value;
                cbStep.Text = value.ToString();
            }
        }

        SceneManager _Manager;
        /// <summary>
        /// Unhooks the previous manager before hooking the new one, so scene events never reach
        /// this control twice or from a replaced manager.
        /// </summary>
        public SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                if (_Manager != null)
                {
                    _Manager.MouseMove -= _Scene_MouseMove;
                    _Manager.MouseClick -= _Scene_MouseClick;
                }
                _Manager = value;
                if (_Manager != null)
                {
                    _Manager.MouseMove += _Scene_MouseMove;
                    _Manager.MouseClick += _Scene_MouseClick;
                }
            }
        }

        /// <summary>
        /// A click commits the picked point and unchecks the box, which ends the live updates from
        /// mouse moves.
        /// </summary>
        void _Scene_MouseClick(object sender, MouseEventArgs e)
        {
            if (chkPickBase.Checked == true)
            {
                chkPickBase.Checked = false;
                BasePoint = _Manager.MouseWorldLocation();
            }
            else if (chkPickCoordinates.Checked == true)
            {
                chkPickCoordinates.Checked = false;
                Coordinates = _Manager.MouseWorldLocation();
            }
        }

        void _Scene_MouseMove(object sender, MouseEventArgs e)
        {
            if (chkPickBase.Checked == true)
                BasePoint = _Manager.MouseWorldLocation();
            else if (chkPickCoordinates.Checked == true)
                Coordinates = _Manager.MouseWorldLocation();
        }

        /// <summary>
        /// On a parse failure, cancelling keeps focus in the box and leaves all stored values
        /// unchanged.
        /// </summary>
        private void txtCoordinates_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                if (txtCoordinates.Text != FormatPosition(_Coordinates))
                    Coordinates = SPoint3D.Parse(txtCoordinates.Text);
            }
            catch (Exception)
            {
                e.Cancel = true;
            }

        }

        private void txtBase_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                BasePoint = SPoint3D.Parse(txtBase.Text);
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        private void txtDirection_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                Direction = SPoint3D.Parse(txtDirection.Text);
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The text is parsed with NumberFormatter.TryParse, and the setter runs only on success.
        /// </summary>
        private void txtDistance_Validating(object sender, CancelEventArgs e)
        {
            double d;
            if (NumberFormatter.TryParse(txtDistance.Text, out d))
                Distance = d;
            else
                e.Cancel = true;
        }

        private void txtBearing_Validating(object sender, CancelEventArgs e)
        {
            double b;
            if (NumberFormatter.TryParse(txtBearing.Text, out b))
                Bearing = b;
            else
                e.Cancel = true;
        }

        private void txtElevation_Validating(object sender, CancelEventArgs e)
        {
            double b;
            if (NumberFormatter.TryParse(txtElevation.Text, out b))
                Elevation = b;
            else
                e.Cancel = true;
        }

        /// <summary>
        /// A .NET numeric format string used for coordinates and distance. "0.00" shows two
        /// decimals. Changing it reformats every box at once.
        /// </summary>
        string _CoordinateFormat = "0.00";
        public string CoordinateFormat
        {
            get { return _CoordinateFormat; }
            set { _CoordinateFormat = value; RefreshDisplay(); }
        }

        string _AngleFormat = "0.00";
        public string AngleFormat
        {
            get { return _AngleFormat; }
            set { _AngleFormat = value; RefreshDisplay(); }
        }

        private string FormatAngle(double a)
        {
            return a.ToString(_AngleFormat);
        }

        /// <summary>
        /// Separates the components with single spaces, which GetCaretCoord and SetCaretCoord rely
        /// on. For example, (1,-2.5,3) becomes "1.00 -2.50 3.00".
        /// </summary>
        private string FormatPosition(SPoint3D p)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(p.X.ToString(_CoordinateFormat));
            sb.Append(' ');
            sb.Append(p.Y.ToString(_CoordinateFormat));
            sb.Append(' ');
            sb.Append(p.Z.ToString(_CoordinateFormat));
            return sb.ToString();
        }

        void RefreshDisplay()
        {
            txtCoordinates.Text = FormatPosition(_Coordinates);
            txtDirection.Text = FormatPosition(_Direction);
            txtBase.Text = FormatPosition(_BasePoint);
            txtDistance.Text = FormatCoordinate(_Distance);
            txtBearing.Text = FormatAngle(_Bearing);
            txtElevation.Text = FormatAngle(_Elevation);
        }

        private string FormatCoordinate(double c)
        {
            return c.ToString(_CoordinateFormat);
        }

        /// <summary>
        /// Enter validates the focused box, so its Validating handler commits the typed value.
        /// </summary>
        private void ucPlacePoint_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                this.Validate();
        }

        /// <summary>
        /// Returns the live list, so callers that change it change what RefreshGraphics moves.
        /// </summary>
        List<Geometry> _EditedGeometries = new List<Geometry>();
        public IList<Geometry> EditedGeometry
        {
            get { return _EditedGeometries; }
        }

        /// <summary>
        /// A value of -1 means the whole geometry list is translated. A value of 0 or more names a
        /// vertex written through vertexEditable.
        /// </summary>
        int _EditedVertex;
        public int EditedVertex
        {
            get { return _EditedVertex; }
        }

        Marker _EditMarker;
        public Marker EditMarker
        {
            get { return _EditMarker; }
            set { _EditMarker = value; }
        }

        IVertexEditable vertexEditable;

        /// <summary>
        /// The list is cleared and vertexEditable reset before Coordinates is assigned, so that
        /// assignment moves nothing. In the vertex branch, the editor is attached only after the
        /// vertex position is loaded. A negative vertexNo other than -1, or a non-editable
        /// geometry, leaves nothing edited and hides the button.
        /// </summary>
        public void SetEditedGeometry(Geometry geo, int vertexNo)
        {
            _EditedGeometries.Clear();
            vertexEditable = null;
            IVertexEditable iv = geo as IVertexEditable;
            if (iv != null && vertexNo >= 0)
            {
                Coordinates = iv.GetEditableVertex(vertexNo);
                _EditedGeometries.Add(geo);
                vertexEditable = iv;
                _EditedVertex = vertexNo;
            }
            if (vertexNo == -1)
            {
                _EditedGeometries.Add(geo);
                Coordinates = geo.Centroid().Location;
                _EditedVertex = vertexNo;
            }
            this.cmdFinishVertexEdit.Visible = (vertexNo == -1 || vertexEditable != null);
        }

        /// <summary>
        /// _EditedVertex is set to -1 before Coordinates is set to the centroid, so the resulting
        /// RefreshGraphics applies a zero offset and nothing jumps.
        /// </summary>
        public void SetEditedGeometry(IEnumerable<Geometry> geos)
        {
            _EditedGeometries.Clear();
            _EditedGeometries.AddRange(geos);
            _EditedVertex = -1;
            Coordinates = GetCentroid();
            this.cmdFinishVertexEdit.Visible = false;
        }

        /// <summary>
        /// Raised after the Finish button clears the edited geometry.
        /// </summary>
        public event EventHandler FinishedClicked;

        /// <summary>
        /// After this, value changes move only the marker, because the list is empty and
        /// vertexEditable is null.
        /// </summary>
        private void cmdFinishEdit_Click(object sender, EventArgs e)
        {
            _EditedGeometries.Clear();
            vertexEditable = null;
            this.cmdFinishVertexEdit.Visible = false;
            if (FinishedClicked != null)
                FinishedClicked(this, new EventArgs());
        }

        /// <summary>
        /// Writes the field directly, which avoids the Step setter rewriting cbStep. A zero step
        /// stops the wheel steps that use _Step, and a negative one reverses them.
        /// </summary>
        private void cbStep_Validating(object sender, CancelEventArgs e)
        {
            double step;
            if (NumberFormatter.TryParse(cbStep.Text, out step))
                _Step = step;
            else
                e.Cancel = true;
        }
    }
}

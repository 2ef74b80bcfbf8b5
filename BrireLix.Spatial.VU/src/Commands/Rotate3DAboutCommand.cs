/*
 * Orbits the active scene's view around a picked center while the left button is dragged with
 * Control or Shift held. Mouse down saves the starting view, fixes the rotation center, turns
 * snapping off and blocks view-state saving. Each move rebuilds the view from that starting view,
 * rotated by an angle in proportion to the drag distance. Mouse up or cleanup restores snapping,
 * the cursor and saving. Every move starts from the same saved view, so the rotation reflects the
 * total drag, not the last step.
 */
using BrireLix.Spatial;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class Rotate3DAboutCommand : CommandHandlerBase
	{
		private SPoint3D _mouseDownLocation;
		private SPoint3D _rotationCenter;
		private bool _handlingMouseDrag;
		private Cursor _savedCursor;
		private Cursor _rotateCursor = new Cursor(typeof(SpatialVUScene), "Rotate.cur");
		private double _initialMouseX;
		private double _initialMouseY;
		private SceneManager.SnapTypeEnum _initialSnapType;
		/// <summary>
		/// UseScale is off on both bookmarks. The working one is refilled on each move and applied
		/// to the scene.
		/// </summary>
		private LocationBookmark _initialLocation = new LocationBookmark() { UseScale = false };
		private LocationBookmark _workingLocation = new LocationBookmark() { UseScale = false };

        public Rotate3DAboutCommand() {}

        public override string Name => "View3Dindependent_aspx";

        protected override void OnMouseDown(object sender, MouseEventArgs e) 
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left) 
			{
				_mouseDownLocation = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);

				if (Control.ModifierKeys == Keys.Control)
				{
					// With Control, the center is the mouse world location, pushed ActiveDepth
					// along ViewZVector unless the scene reports a snapped point.
					Manager.ActiveScene.GetViewState(_initialLocation);
					_rotationCenter = Manager.MouseWorldLocation();
					if (!Manager.ActiveScene.PointSnapped)
					{
						_rotationCenter += Manager.ActiveScene.ViewZVector * Manager.ActiveScene.ActiveDepth;
					}
					_initialSnapType = Manager.ActiveScene.SnapType;
					Manager.ActiveScene.SnapType = SceneManager.SnapTypeEnum.None;
					_handlingMouseDrag = true;
					_savedCursor = Manager.Cursor;
					Manager.Cursor = _rotateCursor;
                    Manager.AllowSaveState = false;
                }
                else if (Control.ModifierKeys == Keys.Shift)
                {
                    Manager.ActiveScene.GetViewState(_initialLocation);
                    _rotationCenter = Manager.MouseWorldLocation();
                    // With Shift, the center slides along ViewZVector to the Z = 0 plane; a center
                    // at Z 5 with view Z (0, 0, 1) moves 5 back. A view whose Z component is
                    // within TOLERANCE3D keeps the picked point.
                    if (Math.Abs(Manager.ActiveScene.ViewZVector.Z) > Parameters.TheParameters.TOLERANCE3D)
                    {
                        _rotationCenter -= Manager.ActiveScene.ViewZVector * (_rotationCenter.Z / Manager.ActiveScene.ViewZVector.Z);
                    }
                    _initialSnapType = Manager.ActiveScene.SnapType;
                    Manager.ActiveScene.SnapType = SceneManager.SnapTypeEnum.None;
                    _handlingMouseDrag = true;
                    _savedCursor = Manager.Cursor;
                    Manager.Cursor = _rotateCursor;
                    Manager.AllowSaveState = false;
                }
            }
			// The position is recorded for any press, and moves measure against this point.
			_initialMouseX = e.X;
			_initialMouseY = e.Y;

        }
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Moves are ignored unless Control or Shift is still held.
            if (Control.ModifierKeys == Keys.Control || Control.ModifierKeys == Keys.Shift)
            {
                if (_handlingMouseDrag && e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // Offsets are scaled by width plus height. In an 800 by 600 scene a 140 px
                    // drag to the right gives length 0.1, then deltaX 1 and deltaY 0 after
                    // normalizing, and an angle of 15 times 0.1, which is 1.5 radians.
                    var deltaX = (e.X - _initialMouseX) / (Manager.ActiveScene.Height + Manager.ActiveScene.Width);
                    var deltaY = -(e.Y - _initialMouseY) / (Manager.ActiveScene.Height + Manager.ActiveScene.Width);
                    var length = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                    if (length > 0)
                    {
                        deltaX /= length;
                        deltaY /= length;
                    }
                    else
                    {
                        // A zero offset leaves the view unchanged and avoids dividing by zero.
                        return;
                    }

                    SPoint3D v1, v2, v3;
                    var cosTheta = Math.Cos(15.0 * length);
                    var sinTheta = Math.Sin(15.0 * length);
                    // v2 is the unit drag direction in the view plane, v1 is at right angles to it
                    // in that plane, and v3 is the view direction. With Vx and Vy orthonormal
                    // these form a basis, and n2 and n3 rotate v2 and v3 by theta about v1.
                    v1 = _initialLocation.Vx * deltaY - _initialLocation.Vy * deltaX;
                    v2 = _initialLocation.Vx * deltaX + _initialLocation.Vy * deltaY;
                    v3 = _initialLocation.Vz;
                    var n1 = v1;
                    var n2 = v2 * cosTheta + v3 * sinTheta;
                    var n3 = v3 * cosTheta - v2 * sinTheta;

                    // The view center's offset from the rotation center is expressed in (v1, v2,
                    // v3) and rebuilt in the rotated basis (n1, n2, n3), so the view orbits the
                    // center instead of turning in place.
                    _workingLocation.ViewCenter = _initialLocation.ViewCenter - _rotationCenter;
                    var offset = _workingLocation.ViewCenter;
                    var h1 = offset.Dot(v1);
                    var h2 = offset.Dot(v2);
                    var h3 = offset.Dot(v3);

                    _workingLocation.ViewCenter = n1 * h1 + n2 * h2 + n3 * h3 + _rotationCenter;

                    // Each view axis is rotated the same way, component by component, so the view
                    // frame stays orthonormal.
                    var initialVx = _initialLocation.Vx;
                    _workingLocation.Vx = n1 * initialVx.Dot(v1) + n2 * initialVx.Dot(v2) + n3 * initialVx.Dot(v3);
                    var initialVy = _initialLocation.Vy;
                    _workingLocation.Vy = n1 * initialVy.Dot(v1) + n2 * initialVy.Dot(v2) + n3 * initialVy.Dot(v3);
                    var initialVz = _initialLocation.Vz;
                    _workingLocation.Vz = n1 * initialVz.Dot(v1) + n2 * initialVz.Dot(v2) + n3 * initialVz.Dot(v3);

                    Manager.ActiveScene.SetViewState(_workingLocation);
                }
            }
        }
        protected override void OnMouseUp(object sender, MouseEventArgs e) 
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left) 
			{
				if (_handlingMouseDrag)
				{
					Manager.AllowSaveState = true;
					// Saving is allowed again before the current view is re-applied, so this last
					// SetViewState runs with saving on.
					Manager.ActiveScene.SetViewState(Manager.ActiveScene.GetViewState());
					_handlingMouseDrag = false;
					Manager.ActiveScene.SnapType = _initialSnapType;
					Manager.Cursor = _savedCursor;
				}
			}
		}

        /// <summary>
        /// Cleanup repeats the mouse-up restore when the command ends mid-drag.
        /// </summary>
        protected override void OnCleanup()
        {
            if (_handlingMouseDrag)
            {
                Manager.AllowSaveState = true;
                Manager.ActiveScene.SetViewState(Manager.ActiveScene.GetViewState());
                _handlingMouseDrag = false;
                Manager.ActiveScene.SnapType = _initialSnapType;
                Manager.Cursor = _savedCursor;
            }
        }
        /// <summary>
        /// The override leaves Cancel empty and does not call the base version.
        /// </summary>
        public override void Cancel()
        {
        }
    }
}

/*
 * Lets the user drag the view with the left mouse button while no modifier keys are held. On mouse
 * down it records the world point under the cursor, turns snapping off and takes a bitmap of the
 * view. While the mouse moves it only redraws that bitmap, shifted by the mouse offset. On mouse
 * up it turns the world offset between press and release into one Pan call. Mouse up and cleanup
 * both restore the snap type and dispose the snapshot, so ending the command mid-drag still leaves
 * snapping as it was.
 */
using BrireLix.Spatial;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class PanCommand : CommandHandlerBase
	{
		private SPoint3D _mouseDownLocation;
		private Cursor _oldCursor;
		private double _lastX;
		private double _lastY;
		private Image _snapshot;
		private SceneManager.SnapTypeEnum _oldSnapType;
		private bool _snapSaved;

		public PanCommand() {}

        public override string Name => "Pan_aspx";

        protected override void OnMouseDown(object sender, MouseEventArgs e) 
		{
			if (Manager == null)
			{
				return;
			}
            if (Control.ModifierKeys == 0 && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                _oldCursor = Manager.Cursor;
                Manager.Cursor = Cursors.SizeAll;
                _mouseDownLocation = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);

                // A snapshot left from an earlier press is disposed before a new one is taken.
                if (_snapshot != null)
                {
                    _snapshot.Dispose();
                    _snapshot = null;
                }

                // The _snapSaved guard keeps a second press before a release from overwriting the
                // saved snap type with None.
                if (!_snapSaved)
                {
                    _oldSnapType = Manager.ActiveScene.SnapType;
                    _snapSaved = true;
                }
                Manager.ActiveScene.SnapType = SceneManager.SnapTypeEnum.None;
                _snapshot = Manager.ActiveScene.ViewRenderer.GetSnapshot();
            }
            // The position is recorded on every press, not only a left one. Mouse move measures
            // from this point, not from the previous move, so the shift covers the whole drag.
            _lastX = e.X;
			_lastY = e.Y;
		}

		protected override void OnMouseMove(object sender, MouseEventArgs e) 
		{
            if (Manager == null)
            {
                return;
            }
            if (Control.ModifierKeys == 0 && e.Button == System.Windows.Forms.MouseButtons.Left && _snapshot != null)
            {
                using (Graphics g = Manager.ActiveScene.CreateGraphics())
                {
                    // For a drag 30 px right and 10 px up, deltaX is 30 and deltaY is -10. A 30 px
                    // strip on the left and a 10 px strip at the bottom are filled with the back
                    // colour, and the snapshot is drawn at (30, -10).
                    int deltaX = e.X - (int)_lastX;
                    int deltaY = e.Y - (int)_lastY;
                    Brush backColor = new SolidBrush(Manager.ActiveScene.BackColor);
                    if (deltaX > 0)
                    {
                        g.FillRectangle(backColor, 0, 0, deltaX, Manager.ActiveScene.Height);
                    }
                    else if (deltaX < 0)
                    {
                        g.FillRectangle(backColor, Manager.ActiveScene.Width + deltaX, 0, -deltaX, Manager.ActiveScene.Height);
                    }
                    if (deltaY > 0)
                    {
                        g.FillRectangle(backColor, 0, 0, Manager.ActiveScene.Width, deltaY);
                    }
                    else
                    {
                        g.FillRectangle(backColor, 0, Manager.ActiveScene.Height + deltaY, Manager.ActiveScene.Width, -deltaY);
                    }
                    g.DrawImage(_snapshot, deltaX, deltaY, _snapshot.Width, _snapshot.Height);
                    backColor.Dispose();
                }
            }
        }

		protected override void OnMouseUp(object sender, MouseEventArgs e) 
		{
			if (Manager == null)
			{
				return;
			}
			// Snapping is restored on any button release, not only a left one.
			if (_snapSaved)
			{
				Manager.ActiveScene.SnapType = _oldSnapType;
				_snapSaved = false;
			}
			if (Control.ModifierKeys == 0 && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Manager.AllowSaveState = true;
                Manager.Cursor = _oldCursor;
				if (_snapshot != null)
				{
					// The scene has not moved during the drag, so the press and release points are
					// converted with the same view. Their difference is projected onto the view X
					// and Y axes and panned with no depth change.
					SPoint3D mouseLocation = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
					SPoint3D panDistance = _mouseDownLocation - mouseLocation;
					Manager.ActiveScene.Pan(panDistance.Dot(Manager.ActiveScene.ViewXVector), panDistance.Dot(Manager.ActiveScene.ViewYVector), 0);
					_snapshot.Dispose();
					_snapshot = null;
                }
            }
		}

        protected override void OnStartup()
        {
            if (Manager == null)
            {
                return;
            }
            // Seeding the saved cursor with the default means a release without a matching press
            // puts the default cursor back.
            _oldCursor = Manager.DefaultCursor;
            Manager.Cursor = Manager.DefaultCursor;
        }

        protected override void OnCleanup()
		{
			if (Manager == null)
			{
				return;
			}
			if (_snapSaved)
			{
				Manager.ActiveScene.SnapType = _oldSnapType;
				_snapSaved = false;
			}
			Manager.AllowSaveState = true;

			if (_snapshot != null)
			{
				_snapshot.Dispose();
				_snapshot = null;
			}
		}
	}
}

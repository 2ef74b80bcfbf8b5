/*
 * Pan tool driven by a middle-button drag with no modifier keys held. Pressing saves the cursor,
 * shows the move cursor, records the world point under the mouse, suspends snapping and snapshots
 * the view. Moving repaints that snapshot at the drag offset and fills the exposed edges with the
 * background color. Releasing restores the snap type and cursor and applies the pan. Cleanup
 * undoes the snap change, sets AllowSaveState and disposes any leftover snapshot.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class DefaultPanCommand : CommandHandlerBase {

    SPoint3D mouseworldstart;
    Cursor previousCursor;
    double screenx, screeny;
    Image img;
    SceneManager.SnapTypeEnum oldSnapType;
    /// <summary>
    /// Guards the saved snap type: it is captured only on the first suspension and cleared once
    /// restored, so a second press cannot overwrite the original with None.
    /// </summary>
    bool snapstatemodified = false;

    public DefaultPanCommand() { }

    public override string Name {
      get {
        return "Pan".Localize();
      }
    }

    protected override void OnMouseDown(object sender, MouseEventArgs e) {
      if (Manager == null)
        return;
      if (Control.ModifierKeys == Keys.None && e.Button == MouseButtons.Middle) {
        previousCursor = Manager.Cursor;
        Manager.Cursor = Cursors.SizeAll;
        mouseworldstart = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
        // Frees a snapshot left by a press that had no matching release, so only one image is held
        // at a time.
        if (img != null) {
          img.Dispose();
          img = null;
        }
        if (!snapstatemodified) {
          oldSnapType = Manager.ActiveScene.SnapType;
          snapstatemodified = true;
        }
        Manager.ActiveScene.SnapType = SceneManager.SnapTypeEnum.None;
        img = Manager.ActiveScene.ViewRenderer.GetSnapshot();
      }
      // Recorded for any button, so the offsets in OnMouseMove always measure from the most recent
      // press.
      screenx = e.X;
      screeny = e.Y;
    }

    protected override void OnMouseMove(object sender, MouseEventArgs e) {
      if (Manager == null)
        return;
      if (Control.ModifierKeys == Keys.None && e.Button == MouseButtons.Middle && img != null) {
        using (var g = Manager.ActiveScene.CreateGraphics()) {
          // Example: pressing at (100, 50) and moving to (120, 40) gives a deltaX of 20 and a
          // deltaY of -10, filling a 20-pixel strip on the left and a 10-pixel strip at the
          // bottom.
          var deltaX = e.X - (int)screenx;
          var deltaY = e.Y - (int)screeny;
          var brush = new SolidBrush(Manager.ActiveScene.BackColor);
          if (deltaX > 0)
            g.FillRectangle(brush, 0, 0, deltaX, Manager.ActiveScene.Height);
          else if (deltaX < 0)
            g.FillRectangle(brush, Manager.ActiveScene.Width + deltaX, 0, -deltaX, Manager.ActiveScene.Height);
          if (deltaY > 0)
            g.FillRectangle(brush, 0, 0, Manager.ActiveScene.Width, deltaY);
          else
            g.FillRectangle(brush, 0, Manager.ActiveScene.Height + deltaY, Manager.ActiveScene.Width, -deltaY);
          brush.Dispose();
          g.DrawImage(img, deltaX, deltaY, img.Width, img.Height);
        }
      }
    }

    protected override void OnMouseUp(object sender, MouseEventArgs e) {
      if (Manager == null)
        return;
      if (snapstatemodified) {
        Manager.ActiveScene.SnapType = oldSnapType;
        snapstatemodified = false;
      }
      if (Control.ModifierKeys == Keys.None && e.Button == MouseButtons.Middle) {
        Manager.AllowSaveState = true;
        Manager.Cursor = previousCursor;
        if (img != null) {
          var mouseworldend = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
          // Pan receives the drag's world offset measured along the view X and Y axes, with zero
          // change in depth; without a snapshot no pan is applied.
          var d = mouseworldstart - mouseworldend;
          Manager.ActiveScene.Pan(d.Dot(Manager.ActiveScene.ViewXVector), d.Dot(Manager.ActiveScene.ViewYVector), 0);
          img.Dispose();
          img = null;
        }
      }
    }

    protected override void OnStartup() {
      if (Manager == null)
        return;
      previousCursor = Manager.DefaultCursor;
      Manager.Cursor = Manager.DefaultCursor;
    }

    protected override void OnCleanup() {
      if (Manager == null)
        return;
      if (snapstatemodified) {
        Manager.ActiveScene.SnapType = oldSnapType;
        snapstatemodified = false;
      }
      Manager.AllowSaveState = true;
      if (img != null) {
        img.Dispose();
        img = null;
      }
    }

  }

}

/*
 * Default tool that pans the active scene with a middle-button drag while no modifier keys are
 * held. Mouse-down saves the cursor, records the world start point, turns snapping off and
 * snapshots the view. Mouse-move redraws that snapshot shifted by the drag and paints the
 * uncovered strips in the background color. Mouse-up restores snapping and the cursor and pans by
 * the world distance dragged. Cleanup restores snapping, allows state saving again and frees any
 * snapshot.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class DefaultCommand : CommandHandlerBase {

    SPoint3D mouseworldstart;
    Cursor previousCursor;
    double screenx, screeny;
    Image img;
    SceneManager.SnapTypeEnum oldSnapType;
    /// <summary>
    /// Set while snapping is switched off, so the original snap type is saved once even across
    /// repeated presses and is restored on mouse-up or cleanup.
    /// </summary>
    bool snapstatemodified = false;

    public DefaultCommand() { }

    public override string Name {
      get {
        return "Tools.Default".Localize();
      }
    }

    protected override void OnMouseDown(object sender, MouseEventArgs e) {
      if (Manager == null)
        return;
      if (Control.ModifierKeys == Keys.None && e.Button == MouseButtons.Middle) {
        previousCursor = Manager.Cursor;
        Manager.Cursor = Cursors.SizeAll;
        mouseworldstart = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
        // A snapshot left by an earlier press with no matching release is freed before a new one
        // is taken.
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
      // Screen coordinates are stored on every button press, not just the middle one, and serve as
      // the reference for the drag offsets.
      screenx = e.X;
      screeny = e.Y;
    }

    protected override void OnMouseMove(object sender, MouseEventArgs e) {
      if (Manager == null)
        return;
      if (Control.ModifierKeys == Keys.None && e.Button == MouseButtons.Middle && img != null) {
        using (var g = Manager.ActiveScene.CreateGraphics()) {
          var deltaX = e.X - (int)screenx;
          var deltaY = e.Y - (int)screeny;
          var brush = new SolidBrush(Manager.ActiveScene.BackColor);
          if (deltaX > 0)
            g.FillRectangle(brush, 0, 0, deltaX, Manager.ActiveScene.Height);
          else if (deltaX < 0)
            g.FillRectangle(brush, Manager.ActiveScene.Width + deltaX, 0, -deltaX, Manager.ActiveScene.Height);
          // Example: dragging 30 pixels left gives a deltaX of -30, so a 30-pixel strip at the
          // right edge is painted before the snapshot is drawn 30 pixels to the left.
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
          // The start-minus-end world offset is split into components along the view X and Y axes
          // for Pan, with no movement in depth; without a snapshot no pan is applied.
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

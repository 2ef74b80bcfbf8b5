/*
 * Tracks a line string and adds it with its Z values kept: a double-click adds it open, and
 * pressing C closes it in place first. Tracking restarts with an empty line after each addition.
 * Startup skips all setup when no manager is attached, and the key handler it attaches is removed
 * at cleanup.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class Draw3DLineString : DrawCommandBase {

    public Draw3DLineString() { }

    public override string Name {
      get {
        return "Draw3DLineString".Localize();
      }
    }

    protected override void OnStartup() {
      var man = Manager;
      if (man != null) {
        man.TrackedLineString = new LineStringZ();
        man.TrackingLineStringActive = true;
        man.FillTrackLineString = false;
        man.Prompt("Draw2DLineString.Note".Localize());
        man.KeyPress += Manager_KeyPress;
      }
    }

    void Manager_KeyPress(object sender, KeyPressEventArgs e) {
      if (e.KeyChar == 'c' || e.KeyChar == 'C') {
        var l = GetTrackedLinestring();
        Manager.TrackedLineString = new LineStringZ();
        l.CloseInPlace();
        AddNewGeometry(l);
      }
    }

    protected override void OnCleanup() {
      Manager.TrackingLineStringActive = false;
      Manager.KeyPress -= Manager_KeyPress;
    }

    protected override void OnMouseDoubleClick(object sender, MouseEventArgs e) {
      var linestring = GetTrackedLinestring();
      Manager.TrackedLineString = new LineStringZ();
      AddNewGeometry(linestring);
    }

  }

}

/*
 * Tracks a line string drawn by the user and adds it flattened to 2D. A double-click adds the open
 * line, while pressing C adds it closed instead. Either way, tracking restarts with an empty line
 * afterwards. The key handler is attached at startup and removed at cleanup.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class Draw2DLineString : DrawCommandBase {

    public Draw2DLineString() { }

    public override string Name {
      get {
        return "Draw2DLineString".Localize();
      }
    }

    protected override void OnStartup() {
      Manager.TrackedLineString = new LineStringZ();
      Manager.TrackingLineStringActive = true;
      Manager.FillTrackLineString = false;
      Manager.Prompt("Draw2DLineString.Note".Localize());
      Manager.KeyPress += Manager_KeyPress;
    }

    void Manager_KeyPress(object sender, KeyPressEventArgs e) {
      if (e.KeyChar=='c' || e.KeyChar=='C') {
        var l = ((Geometry)GetTrackedLinestring()).Project2D().Close();
        Manager.TrackedLineString = new LineStringZ();
        AddNewGeometry(l);
      }
    }

    protected override void OnCleanup() {
      Manager.TrackingLineStringActive = false;
      Manager.KeyPress -= Manager_KeyPress;
    }

    protected override void OnMouseDoubleClick(object sender, MouseEventArgs e) {
      var linestring = ((Geometry)GetTrackedLinestring()).Project2D() as LineString;
      Manager.TrackedLineString = new LineStringZ();
      AddNewGeometry(linestring);
    }

  }

}

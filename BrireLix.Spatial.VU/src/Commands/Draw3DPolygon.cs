/*
 * Tracks a filled outline; on double-click it closes the line in place, adds it as a polygon that
 * keeps its Z values and resets tracking to an empty line. Startup shows the augment-polygon
 * prompt, and cleanup only stops tracking.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class Draw3DPolygon : DrawCommandBase {

    public Draw3DPolygon() { }

    public override string Name {
      get {
        return "Draw3DPolygon".Localize();
      }
    }

    protected override void OnStartup() {
      Manager.TrackedLineString = new LineStringZ();
      Manager.TrackingLineStringActive = true;
      Manager.FillTrackLineString = true;
      Manager.Prompt("Edit.AugmentPolygon.Prompt".Localize());
    }

    protected override void OnCleanup() {
      Manager.TrackingLineStringActive = false;
    }

    protected override void OnMouseDoubleClick(object sender, MouseEventArgs e) {
      var linestring = GetTrackedLinestring();
      linestring.CloseInPlace();
      Manager.TrackedLineString = new LineStringZ();
      AddNewGeometry(new PolygonZ(linestring));
    }

  }

}

/*
 * Tracks a filled outline; on double-click it flattens the line to 2D, closes it, adds it as a
 * polygon and resets tracking to an empty line. Startup reuses the augment-polygon prompt, and
 * cleanup only stops tracking.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class Draw2DPolygon : DrawCommandBase {

    public Draw2DPolygon() { }

    public override string Name {
      get {
        return "Draw2DPolygon".Localize();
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
      var linestring = ((Geometry)GetTrackedLinestring()).Project2D() as LineString;
      linestring.CloseInPlace();
      Manager.TrackedLineString = new LineStringZ();
      AddNewGeometry(new Polygon(linestring));
    }

  }

}

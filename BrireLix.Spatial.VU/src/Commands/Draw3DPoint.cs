/*
 * Each click passes a 3D point at the mouse world location, Z included, to AddNewGeometry; startup
 * only shows the shared point prompt.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class Draw3DPoint : DrawCommandBase {

    public Draw3DPoint() { }

    public override string Name {
      get {
        return "Draw3DPoint".Localize();
      }
    }

    protected override void OnStartup() {
      Manager.Prompt("Draw2DPoint.Note".Localize());
    }

    protected override void OnClick(object sender, EventArgs e) {
      var p = new PointZ(Manager.MouseWorldLocation());
      AddNewGeometry(p);
    }

  }

}

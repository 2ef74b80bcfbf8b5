/*
 * Each click passes a 2D point, built from the projected mouse world location, to AddNewGeometry;
 * startup only shows a prompt.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class Draw2DPoint : DrawCommandBase {

    public Draw2DPoint() { }

    public override string Name {
      get {
        return "Draw2DPoint".Localize();
      }
    }

    protected override void OnStartup() {
      Manager.Prompt("Draw2DPoint.Note".Localize());
    }

    protected override void OnClick(object sender, EventArgs e) {
      var p = new Point(Manager.MouseWorldLocation().Project());
      AddNewGeometry(p);
    }

  }

}

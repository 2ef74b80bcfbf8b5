/*
 * Copies the world location under the mouse to the clipboard on the first mouse-down, then ends.
 * When Geographic is set, the point is first converted through the manager's projection data. TwoD
 * leaves Z out of the comma-separated text. Startup swaps in one of two embedded cursors, chosen
 * by TwoD, and cleanup restores the earlier cursor. Dispose releases both cursors.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {

  public class CopyCoordinatesCommand : CommandHandlerBase, IDisposable {

    Cursor priorCursor = null;
    Cursor geogcur = new Cursor(typeof(SpatialVUScene), "BrireLix.Spatial.VU.Cursor.CopyCoordinates.cur");
    Cursor projcur = new Cursor(typeof(SpatialVUScene), "BrireLix.Spatial.VU.Cursor.CopyCoordinatesProjected.cur");
    bool twoD = false;

    public CopyCoordinatesCommand() { }

    public bool TwoD {
      get { return twoD; }
      set { twoD = value; }
    }

    public override string Name {
      get {
        return "Edit.CopyCoordinates".Localize();
      }
    }

    bool geographic = false;

    public bool Geographic {
      get { return geographic; }
      set { geographic = value; }
    }

    protected override void OnMouseDown(object sender, MouseEventArgs e) {
      var l = Manager.MouseWorldLocation();
      if (geographic)
        l = Manager.ProjectionData.PointToGeographic(l);
      Clipboard.Clear();
      if (twoD)
        Clipboard.SetText(l.X.ToString() + ", " + l.Y.ToString());
      else
        Clipboard.SetText(l.X.ToString() + ", " + l.Y.ToString() + ", " + l.Z.ToString());
      FireOnEnded();
    }

    protected override void OnStartup() {
      priorCursor = Manager.Cursor;
      Manager.Cursor = twoD ? projcur : geogcur;
    }

    protected override void OnCleanup() {
      Manager.Cursor = priorCursor;
    }

    public void Dispose() {
      geogcur.Dispose();
      projcur.Dispose();
    }

  }

}

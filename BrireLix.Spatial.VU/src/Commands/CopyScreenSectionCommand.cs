/*
 * Cuts each highlighted TIN with the plane through the focused scene's center that faces the
 * viewer and copies the resulting profiles to the clipboard as text. It shows a message and ends
 * when no TIN is highlighted or when no cut yields a profile. A single profile is copied alone;
 * several are wrapped in one geometry collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.VU.Commands {
  public class CopyScreenSectionCommand : CommandHandlerBase {

    public CopyScreenSectionCommand() { }

    public override string Name {
      get {
        return "CopyScreenSection".Localize();
      }
    }

    protected override void OnStartup() {
      using (var cw = new WaitCursor(Manager.FocusedScene)) {
        var tins = Manager.HighlightedGeometries().Where(g => g is TinZ).ToArray();
        if (tins.Length == 0) {
          MessageBox.Show("PickClipPlaneTin".Localize());
          FireOnEnded();
          return;
        }
        var profiles = new List<Geometry>();
        foreach (TinZ tin in tins) {
          // The plane offset is the center's distance along the view Z vector, which makes the cut
          // pass through the screen center.
          var contour = tin.Contour(Manager.FocusedScene.ViewZVector, Manager.FocusedScene.Center.Dot(Manager.FocusedScene.ViewZVector), false);
          if (!contour.IsNull)
            profiles.Add(contour);
        }
        if (profiles.Count == 0) {
          MessageBox.Show("PickClippedTinThatIntersectsScreenPlane".Localize());
          FireOnEnded();
          return;
        }
        if (profiles.Count == 1)
          Clipboard.SetText(profiles[0].ToString());
        else
          Clipboard.SetText(new GeometryCollection(profiles.ToArray()).ToString());
      }
      FireOnEnded();
    }


  }

}

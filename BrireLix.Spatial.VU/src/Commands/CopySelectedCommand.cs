/*
 * Copies every highlighted geometry to the clipboard as text, one per line with CRLF separators,
 * then ends. An empty selection shows a message and ends early. An exception while formatting or
 * copying is shown to the user instead of propagating, and the command still ends.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class CopySelectedCommand : CommandHandlerBase {

    public CopySelectedCommand() { }

    public override string Name {
      get {
        return "Copy.CopySelected".Localize();
      }
    }

    protected override void OnStartup() {
      using (var cw = new WaitCursor(Manager.FocusedScene)) {
        try {
          var highlighted = Manager.HighlightedGeometries();
          if (highlighted.Count == 0) {
            MessageBox.Show("NothingSelected".Localize());
            FireOnEnded();
            return;
          }
          var sb = new StringBuilder();
          foreach (var geom in highlighted) {
            geom.ToStringBuilder(sb);
            sb.Append("\r\n");
          }
          Clipboard.SetText(sb.ToString());
        }
        catch (Exception e) {
          MessageBox.Show("ErrorCopyingGeometry".Localize() + e.Message);
        }
      }
      FireOnEnded();
    }

  }

}

/*
 * Copies the focused scene's view state as text to the clipboard on startup and ends at once, with
 * no mouse input needed.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class CopyBookmarkCommand : CommandHandlerBase {

    public CopyBookmarkCommand() { }

    public override string Name {
      get {
        return "CopyBookmark".Localize();
      }
    }

    protected override void OnStartup() {
      Clipboard.SetText(Manager.FocusedScene.GetViewState().ToString());
      FireOnEnded();
    }

  }

}

// The manager's lasting selection tool: the viewer control's print designer and script editor (044) make it current again, in
// move mode, when their form closes. Not in the sources: written from those callers. Move, the one mode they name, drags the view.
namespace BrireLix.Spatial.VU.Commands
{
    /// <summary>How the selection tool acts on a left drag.</summary>
    public enum MouseMode
    {
        /// <summary>Drags the view (as PanCommand).</summary>
        Move
    }

    public class SelectionCommand : PanCommand
    {
        public MouseMode MouseMode { get; set; }
    }
}

namespace BrireLix.Spatial.VU
{
    public partial class SceneManager
    {
        private BrireLix.Spatial.VU.Commands.SelectionCommand selectionCommand;

        public BrireLix.Spatial.VU.Commands.SelectionCommand SelectionCommand =>
            selectionCommand ?? (selectionCommand = new BrireLix.Spatial.VU.Commands.SelectionCommand());
    }
}

// Ribbon commands the control starts (dxSpatialScene.RibbonCommands.cs and .ScriptsAndCommands.cs) that are not in the sources. ZoomToLayerCommand is written from its
// name: the focused view fits the current layer. What FillInputCommand and ProjectSelectedCommand do nothing in the tree tells:
// each says so when it is made (NotSupportedException) instead of doing a made-up job.
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation
{
    public class ZoomToLayerCommand : CommandHandlerBase
    {
        public override string Name => "Zoom To Layer";

        protected override void OnStartup()
        {
            if (Manager.CurrentLayer != null)
                Manager.FocusedScene.ZoomFit(Manager.CurrentLayer);
            FireOnEnded();
        }
    }

    public class FillInputCommand : CommandHandlerBase
    {
        public FillInputCommand() => throw SceneFilterCache.NotInSources(nameof(FillInputCommand));
    }

    public class ProjectSelectedCommand : CommandHandlerBase
    {
        public ProjectSelectedCommand() => throw SceneFilterCache.NotInSources(nameof(ProjectSelectedCommand));
    }
}

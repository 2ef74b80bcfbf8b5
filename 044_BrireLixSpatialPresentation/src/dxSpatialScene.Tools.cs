// Five ribbon tool toggles of the control (dxSpatialScene.4) start commands through factories that are not in the sources, and
// nothing tells which commands they make: each factory says so (NotSupportedException) instead of starting a made-up command.
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation
{
    public partial class dxSpatialScene
    {
        private ICommandHandler CreateFilterCommand() => throw SceneFilterCache.NotInSources(nameof(CreateFilterCommand));
        private ICommandHandler CreateMirrorCommand() => throw SceneFilterCache.NotInSources(nameof(CreateMirrorCommand));
        private ICommandHandler CreateSnapCommand() => throw SceneFilterCache.NotInSources(nameof(CreateSnapCommand));
        private ICommandHandler CreateAlignCommand() => throw SceneFilterCache.NotInSources(nameof(CreateAlignCommand));
        private ICommandHandler CreateProjectCommand() => throw SceneFilterCache.NotInSources(nameof(CreateProjectCommand));
    }
}

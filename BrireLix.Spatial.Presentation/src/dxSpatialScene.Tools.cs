// Factories of five ribbon tool toggles of the control (dxSpatialScene.RibbonCommands.cs), not in the sources. The toggles' order tells four:
// 21 and 25 follow the 2D and 3D point/line/polygon tools and place 2D and 3D text (026's Draw2Text/Draw3Text); 39 and 40
// stand before 41 (SplitPolygon) among the polygon edits and trim and augment polygons (031). What 26 starts is told nowhere:
// it says so (NotSupportedException) instead of starting a made-up command.
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation
{
    public partial class dxSpatialScene
    {
        private ICommandHandler CreateFilterCommand() => new Draw2Text();
        private ICommandHandler CreateMirrorCommand() => new Draw3Text();
        private ICommandHandler CreateSnapCommand() => new TrimPolygonCommand();
        private ICommandHandler CreateAlignCommand() => new AugmentPolygonCommand();
        private ICommandHandler CreateProjectCommand() => throw SceneFilterCache.NotInSources(nameof(CreateProjectCommand));
    }
}

// Members the viewer control (044 dxSpatialScene) calls and 031 lacked: the current layer's visible geometries, and the manager's
// select, pan and zoom commands for the ribbon's navigation toggles (a new command each time, since the toggle hooks its end).
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.VU
{
    public partial class Layer
    {
        public IEnumerable<Geometry> GetVisibleGeometries() => AllGeometries.Where(g => g.Visible);
    }

    public partial class SceneManager
    {
        public ICommandHandler HighlightCommand => new SelectClickCommand();
        public ICommandHandler PanCommand => new BrireLix.Spatial.VU.Commands.PanCommand();
        public ICommandHandler ZoomCommand => new ZoomBoxCommand();
    }
}

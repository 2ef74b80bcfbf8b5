// The control's dashboards presenter (AllowDashBoards and the dashboards panel's header buttons use it), made on first use over
// the dashboards panel and its ribbon toggle. Not in the sources: written from those callers.
namespace BrireLix.Spatial.Presentation
{
    partial class dxSpatialScene
    {
        private SpatialUIPresenter presenter;

        private SpatialUIPresenter spatialUIPresenter => presenter ?? (presenter = new SpatialUIPresenter(dockPanel2, barCheck46));
    }
}

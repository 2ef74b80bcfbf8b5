// Holds the scene whose tracked string changed (dxSpatialScene.OnTrackedStringChanged hands its Scene to ComputeDepthExtent by
// reference). Not in the sources: written from that caller.
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Presentation
{
    internal struct SceneHolder
    {
        public SpatialVUScene Scene;
    }
}

// Loaders the viewer control (044 dxSpatialScene) lists in its open-file table that cannot load here: GRDFileLayerLoader is not in
// the sources (SVUFileLayerLoader and ExternalExcelLayerLoader, also missing, are written in P044c.SVUFileLayerLoader.cs and C026F.ExternalExcelLayerLoader.cs). Each says so when it is made.
using System;

namespace BrireLix.Spatial.LayerLoaders
{
    public class GRDFileLayerLoader
    {
        public GRDFileLayerLoader() => throw MissingLoader.NotHere(nameof(GRDFileLayerLoader), "is not in the sources");
    }

    internal static class MissingLoader
    {
        internal static NotSupportedException NotHere(string loader, string why) => new NotSupportedException("The " + loader + " " + why + ".");
    }
}

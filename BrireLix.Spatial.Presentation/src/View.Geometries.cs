using System.Collections.Generic;
using System.Linq;

using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Presentation
{
  /// <summary>For geometry digitization</summary>
  public partial class View
  {
    /// <summary>Geometries in the current layer</summary>
    public IEnumerable<Geometry> CurrentGeometries
    {
      // Deferred iterator: the current layer is read when enumeration starts, not when the
      // property is read. Only visible geometries are yielded.
      get
      {
        //***
        //***Only list layers that are visible
        //***
        Layer ims = MainScene.Engine.CurrentLayer;
        if (ims != null)
          foreach (Geometry imsi in ims.AllGeometries.Where(t => t.Visible))
            yield return imsi;
      }
    }

    /// <summary>Geometries in the current layer</summary>
    public IEnumerable<Geometry> CurrentDigitalGeometries
    {
      get
      {
        // No current layer yields an empty sequence rather than null.
        Layer ims = MainScene.Engine.CurrentLayer;
        if (ims != null)
          foreach (Geometry imsi in ims.AllGeometries)
            yield return imsi;
      }
    }

    /// <summary>Highlighted geometries</summary>
    public IEnumerable<Geometry> HighlightedGeometries
    {
      get
      {
        // Covers highlights on every layer of the map, not just the current one.
        foreach (Geometry ims in MainScene.Engine.HighlightedGeometries())
          yield return ims;
      }
    }

    /// <summary>Highlighted geometries in the current layer</summary>
    public IEnumerable<Geometry> CurrentHighlightedGeometries
    {
      get
      {
        // Empty when there is no current layer.
        Layer imsi = MainScene.Engine.CurrentLayer;
        if (imsi != null)
          foreach (Geometry ims in imsi.HighlightedGeometries())
            yield return ims;
      }
    }
  }
}

/*
 * Exposes the map control's open views and geometry sequences as lazy iterators. Because every
 * getter uses yield, nothing is read until enumeration starts, and each new enumeration reads the
 * engine's current layer and highlight state again. OpenViews yields this control first, then the
 * views of each external source in m_aOpenViews, then the visible open forms that are views
 * themselves.
 */
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Forms;

using System.Data;

using System.Collections;

using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

using DevExpress.XtraBars;

using BrireLix;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Symbols;

using BrireLix.Spatial.Controls.Addins;

using BrireLix.Spatial.Dashboard;

using BrireLix.Spatial.StoryBoard;

using BrireLix.Addins.Scripting;
using BrireLix.Spatial.Scripting;

using BrireLix.Math;
using BrireLix.Spatial.Vector;
using BrireLix.Spatial.DatabaseUtility;
using BrireLix.Spatial.ExtensionMethods;

using Community.CsharpSqlite.SQLiteClient;
using BrireLix.SQLiteDataAccess.Data;

using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;


namespace BrireLix.Spatial.Presentation
{
  /// <summary>
  /// Map control
  /// </summary>
  public partial class dxSpatialScene : UserControl, Controls.Addins.ISpatialUIHost, Spatial.VU.IUINotify, Spatial.VU.IBusyNotify, Spatial.StoryBoard.IStoryBoard, Spatial.VU.IViewState
  {
    #region ISpatialUIHost Members

    /// <summary>Get all open views</summary>
    IEnumerable<IViewState> ISpatialUIHost.OpenViews
    {
      get
      {
        yield return this;

        foreach (IExternalViewSource ism in m_aOpenViews)
          foreach (IViewState ims in ism.OpenViews)
            yield return ims;

        // Hidden forms and forms that do not implement IViewState are skipped.
        foreach (Form imsi in Application.OpenForms)
          if (imsi.Visible)
            if (imsi is IViewState ims)
              yield return ims;
      }
    }

    #endregion

    /// <summary>Geometries on the current layer</summary>
    public IEnumerable<Geometry> CurrentLayerGeometries
    {
      get
      {
        Layer imsi = MainScene.Engine.CurrentLayer;
        // With no current layer, the sequence is empty rather than an error.
        if (imsi != null)
          foreach (Geometry ims in imsi.AllGeometries)
            yield return ims;
      }
    }

    /// <summary>Geometries visible on the current layer</summary>
    public IEnumerable<Geometry> CurrentLayerVisibleGeometries
    {
      get
      {
        // Any SymbolVisibility above 0 counts as visible, fractional values included, matching
        // the digitizer view.
        Layer imsi = MainScene.Engine.CurrentLayer;
        // Unlike CurrentLayerGeometries, this filters on SymbolVisibility, not on the Visible
        // flag.
        if (imsi != null)
          foreach (Geometry ims in imsi.AllGeometries.Where(t => t.SymbolVisibility > 0))
            yield return ims;
      }
    }

    /// <summary>Get lightslist of highlighted geometries</summary>
    public IEnumerable<Geometry> HighlightedGeometries
    {
      get
      {
        // Covers highlights across the whole engine, not only the current layer.
        foreach (Geometry imsi in MainScene.Engine.HighlightedGeometries())
          yield return imsi;
      }
    }

    /// <summary>Get lightslist of highlighted geometries in the current layer</summary>
    public IEnumerable<Geometry> CurrentHighlightedGeometries
    {
      get
      {
        Layer imsi = MainScene.Engine.CurrentLayer;
        // With no current layer this yields nothing, even when other layers hold highlighted
        // geometries.
        if (imsi != null)
          foreach (Geometry ims in imsi.HighlightedGeometries())
            yield return ims;
      }
    }
  }
}

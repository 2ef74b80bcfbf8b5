/*
 * Closes every selected, unlocked line and polygon geometry in place, as one undoable edit.
 * OnStartup records the undo state of the selection, then dispatches on each geometry's type code
 * to the matching close call. It marks the backing data row as modified and redraws the scenes; an
 * empty selection only shows a message and ends the command.
 */
#region Using directives

using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.VU.Elements;
using BrireLix.Spatial;
using BrireLix.Spatial.StandardForms;
#endregion

namespace BrireLix.Spatial.Controls.Commands
{
  public class CloseLineStringCommand : DrawCommandBase
  {
     #region Construction

     public CloseLineStringCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Close Selected Lines and Polygons";
        }
     }

    
    
     #endregion
    
     #region Methods

     protected override void OnStartup()
     {
        // geos is a deferred query, so the lock filter and the highlighted set are evaluated again
        // by Count, by SetUndoRows and by the loop.
        var geos = Manager.GetHighlightedEditableGeometries().Where(g => !g.BaseObject().IsLocked());

        if (geos.Count() == 0)
        {
          MessageBox.Show("There are no selected lines to close.");
          FireOnEnded();
          return;
        }

        Cursor.Current = Cursors.WaitCursor;
        try
        {
            // The Before snapshot must be taken before any geometry is changed, because the close
            // calls below modify the objects in place.
            Manager.SetUndoRows(UndoItem.State.Before, geos, "Close LineString Undo");
            foreach (var row in geos)
            {
              var geo = row.BaseObject();
              // Any type code not listed here is left unchanged, but its row is still marked as
              // modified below.
              switch (geo.GeometryCode) {
                case GeometryTypeCode.LineString: (geo as LineString).CloseInPlace(); break;
                case GeometryTypeCode.LineStringZ: (geo as LineStringZ).CloseInPlace(); break;
                case GeometryTypeCode.MultiLineStringZ: (geo as MultiLineStringZ).Close(); break;
                case GeometryTypeCode.MultiLineString: (geo as MultiLineString).Close(); break;
                case GeometryTypeCode.Polygon: (geo as Polygon).CloseInPlace(); break;
                case GeometryTypeCode.MultiPolygon: (geo as MultiPolygon).Close(); break;
                case GeometryTypeCode.PolygonZ: (geo as PolygonZ).CloseInPlace(); break;
                case GeometryTypeCode.MultiPolygonZ: (geo as MultiPolygonZ).Close(); break;
              }
              var dr = row.Tag as DataRow;
              // DataRow.SetModified is only valid on an Unchanged row, so rows that are already
              // Added or Modified keep their state. Geometries without a DataRow tag are skipped.
              if (dr != null && dr.RowState == DataRowState.Unchanged)
                  dr.SetModified();
            }
            Manager.RefreshScenes();
        }
        catch (Exception e)
        {
            MessageBox.Show("Could not close due to the following error:\n" + e.Message);
        }
        Cursor.Current = Cursors.Default;
        FireOnEnded();
    }

     #endregion
  }
}

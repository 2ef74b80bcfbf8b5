/*
 * Turns the highlighted, unlocked editable geometries that are polygons, multipolygons or their Z
 * forms into line strings and swaps each one into its layer. OnStartup does all the work. When
 * nothing qualifies it shows a message and ends at once. Otherwise it records undo state, replaces
 * each geometry, refreshes the scenes and then fires the end event, which also runs after an error
 * has been reported.
 */
#region Using directives

using System;
using System.Collections.Generic;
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
  /// <summary>
  /// Replaces selected, unlocked polygons with line strings built from them.
  /// </summary>
  public class ConvertPolygonToLineStringCommand : DrawCommandBase
  {
     #region Construction

     public ConvertPolygonToLineStringCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Convert Selected Polygons To Line Strings";
        }
     }

    
    
     #endregion
     

     #region Methods

     protected override void OnStartup()
     {
        // This is a deferred LINQ query, so Count, Cast and the foreach each run the locked filter
        // over the sequence again.
        var geos = Manager.GetHighlightedEditableGeometries().Where(g => !g.BaseObject().IsLocked());

        if (geos.Count() == 0)
        {
            MessageBox.Show("There are no selected polygons to convert to line strings.");
            FireOnEnded();
            return;
        }

        Cursor.Current = Cursors.WaitCursor;
        try
        {
            List<Geometry> lines = new List<Geometry>();            
            // Undo rows are recorded before replacement, from the original polygons.
            Manager.SetUndoRows(UndoItem.State.Before, geos.Cast<Geometry>().ToList(), "Convert Selected Polygons To Line Strings");
            
            Layer lyr = null;
            // The layer comes from each geometry in turn.
            foreach (var orgGeos in geos)
            {
              {
                var dr = orgGeos.Tag as DataRow;
                // The layer is looked up again for every geometry, so each replacement goes into
                // the layer of that geometry's own row.
                lyr = Layer.FromObject(dr);
              }
              var baseGeo = orgGeos.BaseObject();
              Geometry line = null;
              // Non-polygon geometries leave line null and are not replaced, though their rows are
              // still marked modified.
              switch (baseGeo.GeometryCode) {
                case GeometryTypeCode.Polygon: line = (baseGeo as Polygon).ToLineString() ; break;
                case GeometryTypeCode.PolygonZ: line = (baseGeo as PolygonZ).ToLineString(); break;
                case GeometryTypeCode.MultiPolygonZ: line = (baseGeo as MultiPolygonZ).ToLineString(); break;
                case GeometryTypeCode.MultiPolygon: line = (baseGeo as MultiPolygon).ToLineString(); break;
              }
              var dr2 = orgGeos.Tag as DataRow;
              // Only rows in the Unchanged state are marked, because DataRow.SetModified throws
              // for rows in other states. Added or already modified rows keep their current state.
              if (dr2 != null && dr2.RowState == DataRowState.Unchanged)
                  dr2.SetModified();
              if (lyr != null && line != null)
              {
                  lyr.ReplaceGeometry(orgGeos, line);
                  lines.Add(line);
              }
            }            
            Manager.RefreshScenes();   
        
            
           
        }
        catch (Exception e)
        {
            MessageBox.Show("Could not convert due to the following error:\n" + e.Message);
        }
        
        // The cursor is reset after the catch, so it goes back to normal whether or not the
        // conversion succeeded.
        Cursor.Current = Cursors.Default;
        FireOnEnded();
      
    }

     #endregion
  }
}

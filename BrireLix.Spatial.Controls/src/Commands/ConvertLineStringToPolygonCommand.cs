/*
 * Replaces each selected, unlocked line geometry with a multipolygon built from it, as one
 * undoable edit. OnStartup snapshots the selection for undo, converts each geometry by its type
 * code, marks the backing rows as modified and swaps each new geometry into its layer. It then
 * redraws the scenes; an empty selection only shows a message and ends the command.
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
  public class ConvertLineStringToPolygonCommand : DrawCommandBase
  {
     #region Construction

     public ConvertLineStringToPolygonCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Promote Selected Lines To Polygons";
        }
     }

    
    
     #endregion
    
     #region Methods

    protected override void OnStartup()
    {
        var geos = Manager.GetHighlightedEditableGeometries().Where(g => !g.BaseObject().IsLocked());

        if (geos.Count() == 0)
        {
            MessageBox.Show("There are no selected lines to convert to polygons.");
            FireOnEnded();
            return;
        }

        Cursor.Current = Cursors.WaitCursor;
        try
        {
            List<Geometry> polys = new List<Geometry>();            
            
            // The layer is resolved once, from the first row's DataRow tag, and reused for every
            // later geometry in the loop.
            Layer lyr = null;
            Manager.SetUndoRows(UndoItem.State.Before, geos, "Promote Selected Lines To Polygons");

            foreach (var orgGeos in geos)
            {
              if (lyr == null)
              {
                var dr = orgGeos.Tag as DataRow;
                lyr = Layer.FromObject(dr);
              }
              var baseGeo = orgGeos.BaseObject();
              Geometry poly = null;
              // Only the four line type codes produce a polygon. For any other type, poly stays
              // null and the geometry is not replaced.
              switch (baseGeo.GeometryCode) {
                case GeometryTypeCode.LineString: poly = (baseGeo as LineString).ToMultiPolygon(); break;
                case GeometryTypeCode.LineStringZ: poly = (baseGeo as LineStringZ).ToMultiPolygon(); break;
                case GeometryTypeCode.MultiLineStringZ: poly = (baseGeo as MultiLineStringZ).ToMultiPolygon(); break;
                case GeometryTypeCode.MultiLineString: poly = (baseGeo as MultiLineString).ToMultiPolygon(); break;                
              }
              var dr2 = orgGeos.Tag as DataRow;
              // The row is marked modified before the replace, and this also happens for
              // geometries that were not converted. SetModified is called only on Unchanged rows,
              // because it is not allowed in any other row state.
              if (dr2 != null && dr2.RowState == DataRowState.Unchanged)
                  dr2.SetModified();
              // Both a resolved layer and a converted poly are required; otherwise the original
              // geometry stays in the layer.
              if (lyr != null && poly != null)
              {
                  lyr.ReplaceGeometry(orgGeos, poly);
                  polys.Add(poly);
              }
            }            

            Manager.RefreshScenes();   
        
            
           
        }
        catch (Exception e)
        {
            MessageBox.Show("Could not convert due to the following error:\n" + e.Message);
        }
        
        Cursor.Current = Cursors.Default;
        FireOnEnded();
    }

     #endregion
  }
}

/*
 * Converts each selected, unlocked geometry to a line string with ToLineString and swaps the
 * result into its owning layer. The selection is recorded for undo first, and the scenes are
 * redrawn afterwards. An empty selection shows a message and ends; an exception stops the loop and
 * shows its message. The cursor is restored and the command ended in either case.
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
  public class ConvertToLineStringCommand : DrawCommandBase
  {
     #region Construction

     public ConvertToLineStringCommand() : base()
     {
     }

     #endregion

     #region Properties

     public override string Name
     {
        get
        {
            return "Convert Selected Line Segments To Line Strings";
        }
     }

    
    
     #endregion
     

     #region Methods

     protected override void OnStartup()
     {
        var geos = Manager.GetHighlightedEditableGeometries().Where(g => !g.BaseObject().IsLocked());

        if (geos.Count() == 0)
        {
            MessageBox.Show("There are no selected line segments to convert to line strings.");
            FireOnEnded();
            return;
        }

        Cursor.Current = Cursors.WaitCursor;
        try
        {
            Manager.SetUndoRows(UndoItem.State.Before, geos, "Convert Selected Line Segments To Line Strings");

            foreach (var orgGeos in geos)
            {
              // The layer is looked up for each geometry, from the geometry itself, so a selection
              // spread across several layers is handled. When no layer is found, the converted
              // line string is discarded.
              var lyr = Layer.FromObject(orgGeos);
              var ls = orgGeos.ToLineString();
              if (lyr != null)
                lyr.ReplaceGeometry(orgGeos, ls);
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

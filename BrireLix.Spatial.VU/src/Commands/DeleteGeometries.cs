/*
 * Deletes every highlighted geometry from all layers, nested ones included, as one undoable step
 * on startup. If any highlighted geometry sits in a layer that disallows graphic editing, it shows
 * that layer's description and deletes nothing. The finally block restores the cursor and ends the
 * command on every path, including that early return.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {
  public class DeleteGeometries : CommandHandlerBase {

    public DeleteGeometries() { }

    public override string Name {
      get {
        return "Edit.DeleteGeometries".Localize();
      }
    }

    protected override void OnStartup() {
      var oldCursor = Manager.Cursor;
      try {
        Manager.Cursor = Cursors.WaitCursor;
        var data = new Dictionary<Geometry, Layer>();
        foreach (var layer in Manager.LayerSet.ItemsPlusDescendents) {
          foreach (var geom in layer.AllGeometries) {
            if (geom.Highlighted) {
              if (!layer.AllowGraphicEditing) {
                MessageBox.Show("ErrorDeletingLayerIsNotEditable".Localize1(layer.Description));
                return;
              }
              // A geometry found in more than one layer is kept with the first layer only.
              if (!data.ContainsKey(geom))
                data.Add(geom, layer);
            }
          }
        }
        Manager.SetUndoRows(UndoItem.State.Deleted, data.Keys, "UndoDeleteGeometries".Localize());
        foreach (var kvp in data)
          kvp.Value.DeleteGeometry(kvp.Key);
        Manager.RefreshScenes();
      }
      finally {
        Manager.Cursor = oldCursor;
        FireOnEnded();
      }
    }

  }

}

/*
 * Lets the user trace a closed outline and unions it into every highlighted editable surface
 * geometry. OnStartup collects those surfaces and starts filled line tracking. If none are
 * highlighted, it tells the user and ends at once. A double-click closes the tracked line into a
 * polygon and merges it into each surface. Each result replaces the old geometry in its layer, one
 * undo entry is recorded and the command ends. OnCleanup stops tracking and restores the cursor
 * saved at startup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {

  public class AugmentPolygonCommand : DrawCommandBase {

    /// <summary>
    /// Null only until OnStartup runs; the double-click handler ends the command without editing in
    /// that case.
    /// </summary>
    private List<Geometry> highlighted;
    private Cursor oldCursor;

    public AugmentPolygonCommand() { }

    public override string Name {
      get { return "Edit.AugmentPolygon".Localize(); }
    }

    protected override void OnStartup() {
      oldCursor = Manager.Cursor;
      highlighted = Scene.Functions.GetHighlightedEditableGeometries(Manager).Where(i => i.Dimension == GeoDataDimension.Surface).ToList();
      if (highlighted.Count() == 0) {
        MessageBox.Show("PickAugmentPolygons".Localize(), "NothingToDo".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        FireOnEnded();
        return;
      }
      Manager.TrackedLineString = new LineStringZ();
      Manager.TrackingLineStringActive = true;
      Manager.FillTrackLineString = true;
      Manager.Prompt("Edit.AugmentPolygon.Prompt".Localize());
    }

    protected override void OnCleanup() {
      Manager.TrackingLineStringActive = false;
      Manager.Cursor = oldCursor;
    }

    protected override void OnMouseDoubleClick(object sender, MouseEventArgs e) {
      if (highlighted == null) {
        FireOnEnded();
        return;
      }
      Manager.Cursor = Cursors.WaitCursor;
      var linestring = Manager.TrackedLineString;
      linestring.CloseInPlace();
      Manager.TrackingLineStringActive = false;
      var polygon = new PolygonZ(linestring);
      var newgeometries = new List<Geometry>();
      for (var i = 0; i < highlighted.Count; i++) {
        var hg = highlighted[i];
        hg.Highlighted = false;
        var hglayer = Layer.FromObject(hg.Tag as System.Data.DataRow);
        // A flat polygon is joined with the flat outline, as the trim command cuts it with its 2D line.
        var newgeom = hg.Union(hg.GeometryCode == GeometryTypeCode.POLYGON || hg.GeometryCode == GeometryTypeCode.MULTIPOLYGON ? polygon.Project2D() : polygon);
        // A geometry is replaced and recorded for undo only when both its layer and the union
        // result exist; any other is left as it was but has still lost its highlight.
        if (hglayer != null && newgeom != null) {
          hglayer.ReplaceGeometry(hg, newgeom);
          newgeometries.Add(newgeom);
        }
      }
      // One undo entry covers all replaced geometries, labelled with the command's localized name.
      Manager.SetUndoRows(UndoItem.State.Modified, newgeometries, Name);
      Manager.RefreshScenes();
      FireOnEnded();
    }

  }

}

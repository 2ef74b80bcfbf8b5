/*
 * Lets the user pick geometries in the active scene and makes one at a time the manager's edit
 * geometry. A left click that does not hook the current edit geometry ends the previous edit,
 * hooks whatever lies under the mouse and edits the first hit. A right click steps through the
 * other hits in the same HookList. EndEditingGeometry passes the bounds captured at selection to
 * the geometry's layer before releasing it. OnCleanup runs it and also restores the cursor saved
 * in OnStartup.
 */
using System;

using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class EditGeometriesCommand : CommandHandlerBase
    {
        private Cursor _cursor;
        private Cursor _editCursor = new Cursor(typeof(BrireLix.Spatial.VU.SpatialVUScene), "CursorPan.cur");

        private Geometry _editGeometry;
        /// <summary>
        /// Bounds of _editGeometry taken when it was selected, later handed to UpdateBounds
        /// together with the geometry.
        /// </summary>
        private BoundingBox _editBoundingBox;

        /// <summary>
        /// Hits from the last left click that reached the scene hook; hookIndex is the position of
        /// the hit being edited.
        /// </summary>
        private HookList hookList;
        private int hookIndex;

        public EditGeometriesCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Edit Geometries"; }
        }

        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {		// Left Mouse Btn to perform defined action.

                // The selection changes only while the manager reports no hooked edit vertex.
                if (Manager.HookedEditVertex == -1)
                {
                    hookList = new HookList();
                    hookIndex = 0;

                    var hooked = false;

                    if (Manager.EditGeometry != null)
                    {
                        // Visibility is forced on for the hook test and then set back to its
                        // earlier value.
                        var vis = Manager.EditGeometry.Visible;
                        Manager.EditGeometry.Visible = true;
                        hooked = Manager.EditGeometry.Hook(Manager.ActiveScene.MousePosX,
                                                                Manager.ActiveScene.MousePosY,
                                                                Manager.ActiveScene.WorldToScreenTransform,
                                                                Manager.HookResolution, hookList);
                        Manager.EditGeometry.Visible = vis;
                    }

                    if (!hooked)	// don't deselect if we hooked vertex.
                    {
                        EndEditingGeometry();

                        if (Manager.ActiveScene.Hook(hookList))
                        {
                            // Each newly selected geometry gets a Modified undo row, whether or
                            // not it is then changed.
                            Manager.SetUndoRow(UndoItem.State.Modified, hookList[0].Geometry, "Modified");
                            Manager.SetEditGeometry(hookList[0].Geometry);
                            _editGeometry = hookList[0].Geometry;
                            _editBoundingBox = _editGeometry.Bounds();

                        }
                        else
                        {
                            Manager.SetEditGeometry(null);
                        }
                    }
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Cycling needs at least two hits; with three hits, index 2 wraps to (2 + 1) % 3 =
                // 0.
                if (hookList != null && hookList.Count > 1)
                {
                    // Right Mouse Btn to cycle through geometry under mouse point
                    hookIndex = (hookIndex + 1) % (hookList.Count);

                    // Turn off editing for previous geometry bounding box.
                    EndEditingGeometry();

                    // Current hooked geometry becomes one we are editing bounding box.
                    Manager.SetUndoRow(UndoItem.State.Modified, hookList[hookIndex].Geometry, "Modified");
                    Manager.SetEditGeometry(hookList[hookIndex].Geometry);
                    _editGeometry = hookList[hookIndex].Geometry;
                    _editBoundingBox = _editGeometry.Bounds();
                }
            }
        }

        /// <summary>
        /// Reports the selection-time bounds and the geometry to the layer that Layer.FromObject
        /// returns, if any, then drops the geometry; with nothing being edited it does nothing.
        /// </summary>
        private void EndEditingGeometry()
        {
            if (_editGeometry != null)
            {
                var layer = Layer.FromObject(_editGeometry) as Layer;
                if (layer != null)
                    layer.UpdateBounds(_editBoundingBox, _editGeometry);

                _editBoundingBox = _editGeometry.Bounds();
                _editGeometry = null;
            }
        }

        protected override void OnStartup()
        {
            _cursor = Manager.Cursor;		// save cursor
            Manager.Cursor = _editCursor;
            Manager.Prompt("Drag bounding boxes to modify geometry.");
        }

        /// <summary>
        /// Makes the edit geometry visible again before clearing it, then ends editing so the layer
        /// still gets its bounds update.
        /// </summary>
        protected override void OnCleanup()
        {
            Manager.AllowSaveState = true;
            Manager.Cursor = _cursor;			// restore the saved cursor
            Geometry geo = Manager.EditGeometry;
            if (geo != null)
            {
                geo.Visible = true;
                Manager.SetEditGeometry(null);
            }

            EndEditingGeometry();

            Manager.RefreshScenes();
        }
    }
}

/*
 * Removes a clicked facet of an editable triangulated surface together with the facets connected
 * to it. OnStartup saves the current cursor, shows the command's own cursor and prompts.
 * OnMouseDown hooks the objects under the pointer, takes the first surface whose layer allows
 * graphic editing, records an undo state, removes the facets and redraws. The command does not end
 * itself after a click, so each further click deletes again; OnCleanup puts the saved cursor back.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ.Commands
{
    public class DeleteConnectedFacetsCommand : CommandHandlerBase
    {
        private Cursor _oldCursor;
        private Cursor _cursor = new Cursor(typeof(DeleteConnectedFacetsCommand), 
            "DeleteConnectedFacetsCursor.cur");

        public DeleteConnectedFacetsCommand() { }

        public override string Name
        {
            get { return "Delete Connected Facets"; }
        }

        protected override void OnStartup()
        {
            _oldCursor = Manager.Cursor;
            Manager.Cursor = _cursor;
            Manager.Prompt("Click on a facet to delete all connected ones");
        }

        protected override void OnCleanup()
        {
            Manager.Cursor = _oldCursor;
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            var list = new HookList();
            // Clicks that hook nothing are ignored.
            if (!Manager.ActiveScene.Hook(list))
                return;

            TinZ tin = null;
            int i = 0;
            for (i = 0; i < list.Count; i++)
            {
                var t = list[i].Geometry as TinZ;
                if (t != null)
                {
                    if (Layer.FromObject(t.Tag).AllowGraphicEditing)
                    {
                        tin = t;
                        break;
                    }
                }
            }

            if (tin != null)
            {
                // The undo state is recorded before the surface is changed, so undo can return it
                // to how it was before the removal.
                Manager.SetUndoRow(UndoItem.State.Modified, tin, "delete connected facets");
                tin.RemoveConnectedFacets(tin.Facets[list[i].Index]);
                Manager.RefreshScenes();
            }
        }
    }
}

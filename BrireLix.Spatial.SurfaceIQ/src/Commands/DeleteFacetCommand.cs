/*
 * Deletes a single clicked facet from the first hooked triangulated surface whose layer allows
 * graphic editing. Startup keeps the previous cursor in a field, shows the command's cursor and
 * prompts, and OnCleanup puts the previous cursor back. Each click records an undo state before
 * removing the facet and then redraws the scenes. Clicks on nothing, or only on surfaces whose
 * layer does not allow editing, change nothing and leave the command active.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ.Commands
{
    public class DeleteFacetCommand : CommandHandlerBase
    {
        private Cursor _oldCursor;
        private Cursor _cursor = new Cursor(typeof(DeleteFacetCommand), "DeleteFacetCursor.cur");

        public DeleteFacetCommand() { }

        public override string Name
        {
            get { return "Delete Facet"; }
        }

        protected override void OnStartup()
        {
            _oldCursor = Manager.Cursor;
            Manager.Cursor = _cursor;
            Manager.Prompt("Click on a facet to delete.");
        }

        protected override void OnCleanup()
        {
            Manager.Cursor = _oldCursor;
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            var list = new HookList();
            if (!Manager.ActiveScene.Hook(list))
                return;

            TinZ tin = null;
            int i = 0;
            // The loop stops at the first editable surface, and i then holds the index of its hook
            // entry.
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
                Manager.SetUndoRow(UndoItem.State.Modified, tin, "delete facet");
                // The facet is picked by the hook entry's Index within this surface's Facets.
                tin.RemoveFacet(tin.Facets[list[i].Index], false);
                Manager.RefreshScenes();
            }
        }
    }
}

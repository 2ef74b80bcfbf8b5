/*
 * Deletes the surface vertex at a clicked facet corner of an editable triangulated surface.
 * OnMouseDown takes the first editable surface from the hook list and reads the hit's Lambda and
 * Mu values within the facet. It maps those values to one of the facet's three vertices, and a
 * click away from every corner does nothing. An undo state is recorded only when a vertex is
 * chosen. The cursor is swapped at startup and restored in OnCleanup.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ.Commands
{
    public class DeleteVertexCommand : CommandHandlerBase
    {
        private Cursor _oldCursor;
        private Cursor _cursor = new Cursor(typeof(DeleteVertexCommand), "DeleteVertexCursor.cur");

        public DeleteVertexCommand() { }

        public override string Name
        {
            get { return "Delete Vertex"; }
        }

        protected override void OnStartup()
        {
            _oldCursor = Manager.Cursor;
            Manager.Cursor = _cursor;
            Manager.Prompt("Click on a vertex to delete.");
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
                var facet = tin.Facets[list[i].Index];
                TinZ.Vertex doomed = null;
                // Lambda and Mu are compared with a 0.1 tolerance. Lambda near 0 with Mu near 0
                // gives Vertex1, Lambda near 0 with Mu near 1 gives Vertex3, and Lambda near 1
                // with Mu near 0 gives Vertex2. For example, Lambda 0.05 and Mu 0.97 give Vertex3,
                // while Lambda 0.5 and Mu 0.5 match no case.
                if (list[i].Lambda < 0.1)
                {
                    if (list[i].Mu < 0.1)
                        doomed = facet.Vertex1;

                    else if (1.0 - list[i].Mu < 0.1)
                        doomed = facet.Vertex3;
                }

                else if ((1.0 - list[i].Lambda < 0.1) && list[i].Mu < 0.1)
                    doomed = facet.Vertex2;

                // Null means the click was not near a corner, so nothing is recorded or removed.
                if (doomed != null)
                {
                    Manager.SetUndoRow(UndoItem.State.Modified, tin, "delete vertex");
                    tin.RemoveVertex(doomed);
                    Manager.RefreshScenes();
                }
            }
        }
    }
}

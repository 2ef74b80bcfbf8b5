/*
 * Flips the facet edge nearest a click on an editable triangulated surface. OnMouseDown hooks the
 * objects under the pointer and takes the first surface whose layer allows graphic editing. It
 * then picks one of the hit facet's three edges from the hit's Lambda and Mu values and records an
 * undo state just before the flip. A flip that throws is reported in a message box. A click that
 * hooks objects but finds no editable surface is also reported. The cursor is swapped at startup
 * and restored in OnCleanup.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ.Commands
{
    public class FlipEdgeCommand : CommandHandlerBase
    {
        private Cursor _oldCursor;
        private Cursor _cursor = new Cursor(typeof(FlipEdgeCommand), "FlipEdgeCursor.cur");

        public FlipEdgeCommand() { }

        public override string Name
        {
            get { return "Flip Edge"; }
        }

        protected override void OnStartup()
        {
            _oldCursor = Manager.Cursor;
            Manager.Cursor = _cursor;
            Manager.Prompt("Click on a edge to flip.");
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
                // Any exception raised while choosing or flipping the edge is shown to the user
                // instead of leaving the mouse handler.
                try
                {
                    var facet = tin.Facets[list[i].Index];
                    TinZ.Edge doomed = null;
                    // The tests run in order with a 0.1 tolerance: Lambda near 0 gives Edge3,
                    // otherwise Mu near 0 gives Edge1, otherwise 1 − Lambda − Mu near 0 gives
                    // Edge2. Near a corner, where two tests hold, the earlier test wins. For
                    // example, Lambda 0.4 and Mu 0.55 leave 0.05 and give Edge2, while Lambda 0.3
                    // and Mu 0.3 leave 0.4 and flip nothing.
                    if (list[i].Lambda < 0.1)
                        doomed = facet.Edge3;
                    else
                        if (list[i].Mu < 0.1)
                        doomed = facet.Edge1;
                    else
                        if (1.0 - list[i].Lambda - list[i].Mu < 0.1)
                        doomed = facet.Edge2;

                    if (doomed != null)
                    {
                        Manager.SetUndoRow(UndoItem.State.Modified, tin, "flip edge");
                        tin.FlipEdge(doomed);
                        Manager.RefreshScenes();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to flip: " + ex.Message);
                }
            }
            else
                MessageBox.Show("No editable surface selected");
        }
    }
}

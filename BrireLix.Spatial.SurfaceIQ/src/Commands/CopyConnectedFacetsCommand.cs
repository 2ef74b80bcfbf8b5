/*
 * Lets the user click a surface facet and puts a text form of that facet's connected surface on
 * the clipboard. OnStartup saves the current cursor, shows the command's own cursor and prompts.
 * OnMouseDown hooks the objects under the pointer, takes the first triangulated surface whose
 * layer allows graphic editing, builds the text and ends the command. The saved cursor is put back
 * both by the handler attached to OnEnded and by OnCleanup.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ.Commands
{
    public class CopyConnectedFacetsCommand : CommandHandlerBase
    {
        /// <summary>
        /// Cursor in use before startup; it is restored when the command ends or is cleaned up.
        /// </summary>
        private Cursor _oldCursor;
        private Cursor _cursor = new Cursor(typeof(DeleteConnectedFacetsCommand),
            "CopyConnectedFacetsCursor.cur");

        public CopyConnectedFacetsCommand() { }

        public override string Name
        {
            get { return "Copy Connected Facets"; }
        }

        protected override void OnStartup()
        {
            _oldCursor = Manager.Cursor;
            Manager.Cursor = _cursor;
            Manager.Prompt("Click on a facet to copy the connected surface to the clipboard.");


            // Subscribing here restores the saved cursor as soon as FireOnEnded runs at the end of
            // OnMouseDown.
            OnEnded += DeleteConnectedFacetsCommand_OnEnded;

        }

        protected override void OnCleanup()
        {
            Manager.Cursor = _oldCursor;
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            var list = new HookList();
            // A click that hooks nothing is ignored, and the command stays active for another
            // click.
            if (!Manager.ActiveScene.Hook(list))
                return;

            TinZ tin = null;
            int i = 0;
            // i is declared outside the loop so that, after the break, it still points at the hook
            // entry whose facet is used below.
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
                Manager.SetUndoRow(UndoItem.State.Modified, tin, "delete connected facets");
                // list[i].Index selects the hit facet within the surface's Facets.
                var connectedSurface = tin.GetConnectedSurface(tin.Facets[list[i].Index]);
                var sb = new StringBuilder();
                connectedSurface.ToStringBuilder(sb);

                Clipboard.SetText(sb.ToString());
                Manager.MessageBox("Connected surface copied to clipboard.");
            }
            // Reached whenever the hook succeeds, even if no editable surface was found, so the
            // command ends after that click.
            FireOnEnded();
        }

        private void DeleteConnectedFacetsCommand_OnEnded(object sender, EventArgs e)
        {
            Manager.Cursor = _oldCursor;
        }
    }
}

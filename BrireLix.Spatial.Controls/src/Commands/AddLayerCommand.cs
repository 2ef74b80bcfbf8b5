/*
 * Adds a new layer through the layer properties dialog and places it according to the constructor
 * flag and the manager's current layer. Without the flag, the layer is inserted into the current
 * layer's parent set just after it. With the flag, it becomes a child of the current layer. With
 * no current layer, both modes append it to the manager's top-level layer set and refresh the
 * scenes. The wait cursor is reset in a finally block, and FireOnEnded is raised once the dialog
 * work completes without an exception, whether it was accepted or cancelled.
 */
using BrireLix.Spatial.VU.Commands;
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands
{
    public class AddLayerCommand : CommandHandlerBase
    {
        /// <summary>
        /// When true, the new layer is nested under the current layer instead of being placed
        /// beside it.
        /// </summary>
        private bool _Under;
        public AddLayerCommand(bool under = false)
        {
            _Under = under;
        }

        public override string Name
        {
            get { return "New layer...(Add)"; }
        }

        protected override void OnStartup()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (!_Under)
                {
                    if ((Manager.CurrentLayer != null))
                    {
                        var frm = new frmLayerProperties();
                        frm.Layer = new Layer(Manager);
                        frm.Text = "Add New Layer";
                        // In this mode only, the path is filled from the current layer while the
                        // dialog is open. It is cleared again after OK and before insertion.
                        frm.Layer.Path = Manager.CurrentLayer.AssociatedPath();
                        if ((frm.ShowDialog(Manager.ActiveScene) == DialogResult.OK))
                        {
                            frm.Layer.Path = string.Empty;
                            // Example: if the current layer sits at index 2 of its parent set, the
                            // new layer is inserted at index 3, directly after it.
                            var Index = Manager.CurrentLayer.ParentSet.IndexOf(Manager.CurrentLayer);
                            Manager.CurrentLayer.ParentSet.Insert(Index + 1, frm.Layer, true);
                            Manager.RefreshScenes();
                        }
                        // The form is disposed for both OK and cancel, but only if ShowDialog
                        // returns normally.
                        frm.Dispose();
                    }
                    else
                    {
                        var frm = new frmLayerProperties();
                        frm.Layer = new Layer(Manager);
                        frm.Text = "Add New Layer";
                        if ((frm.ShowDialog(Manager.ActiveScene) == DialogResult.OK))
                        {
                            Manager.LayerSet.Add(frm.Layer, false, true);
                            Manager.RefreshScenes();
                        }
                        frm.Dispose();
                    }
                }
                else
                {
                    if ((Manager.CurrentLayer != null))
                    {
                        var frm = new frmLayerProperties();
                        frm.Layer = new Layer(Manager);
                        frm.Text = "Add New Layer";
                        if ((frm.ShowDialog(Manager.ActiveScene) == DialogResult.OK))
                        {
                            // Nested mode adds the new layer to the current layer's children
                            // rather than to its parent set.
                            Manager.CurrentLayer.Children.Add(frm.Layer, false, true);
                            Manager.RefreshScenes();
                        }
                        frm.Dispose();
                    }
                    else
                    {
                        var frm = new frmLayerProperties();
                        frm.Layer = new Layer(Manager);
                        frm.Text = "Add New Layer";
                        if ((frm.ShowDialog(Manager.ActiveScene) == DialogResult.OK))
                        {
                            Manager.LayerSet.Add(frm.Layer, false, true);
                            Manager.RefreshScenes();
                        }
                        frm.Dispose();
                    }
                }
            }
            finally
            {
                // Runs even when the dialog or the insertion throws, so the wait cursor is never
                // left on.
                Cursor.Current = Cursors.Default;
            }

            FireOnEnded();
        }
    }
}

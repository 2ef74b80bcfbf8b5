/*
 * Adds one record to the current layer, built from the features that are highlighted and visible
 * across all layers. When the current layer is not displayed, it opens a record editor instead.
 * The current layer must exist, hold a DataTable and allow graphic editing, otherwise the command
 * ends at once. When Keep is false, the chosen originals are recorded for undo and then deleted
 * from their own layers, so the command moves them rather than copies them. Every path finishes by
 * calling FireOnEnded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class AddRecordCommand :  CommandHandlerBase
    {
        /// <summary>
        /// True keeps the source features after the copy is added. False removes them, which
        /// requires every source layer to allow editing.
        /// </summary>
        private bool keep=true;

        public override string Name => "AddRecord";

        public bool Keep
        {
            get
            { return keep; }

            set { keep = value; }

        }

        protected override void OnStartup()
        {
            if (Manager.CurrentLayer == null)
            {
                MessageBox.Show("Please select a layer first");
                this.FireOnEnded();
                return;
            }

            if (!(Manager.CurrentLayer.Data is DataTable))
            {
                MessageBox.Show("The selected layer has no data setup");
                this.FireOnEnded();
                return;
            }

            if (!Manager.CurrentLayer.AllowGraphicEditing)
            {
                MessageBox.Show("The selected layer does not allow editing");
                this.FireOnEnded();
                return;
            }

            try
            {
                if (Manager.CurrentLayer.Display)
                {
                    List<Geometry> ToAdd = new List<Geometry>();
                    // Scans every layer including nested ones, not just the current layer, so
                    // features selected elsewhere can be gathered into this record.
                    foreach (Layer l in Manager.LayerSet.ItemsPlusDescendents)
                    {
                        foreach (Geometry g in l.AllGeometries)
                        {
                            if (g.Highlighted && g.Visible)
                            {
                                if (!l.AllowGraphicEditing && !keep)
                                {
                                    MessageBox.Show("Layer: " + l.Description + " does not allow editing. Please unselect items from this layer or enable editing for it, if you want to remove originals");
                                    this.FireOnEnded();
                                    return;
                                }
                                ToAdd.Add(g);
                            }
                        }
                    }

                    if (ToAdd.Count == 0)
                    {
                        // Both No and Cancel end the command; only Yes goes on to add an empty
                        // geometry.
                        if (MessageBox.Show("You have selected no features to add. Do you want to add a null Feature?", "Nothing Selected", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                        {
                            this.FireOnEnded();
                            return;
                        }
                    }

                    if (!keep && ToAdd.Count > 0)
                    {
                        // Undo state is captured before the originals are deleted below, so an
                        // undo can restore them.
                        Manager.SetUndoRows(UndoItem.State.Deleted, ToAdd, "Add Record (Remove)");
                    }

                    Geometry geom;
                    if (ToAdd.Count == 0)
                    {
                        geom = new Geometry();
                    }
                    else
                    {

                        // Clones are added so the new record shares no geometry objects with
                        // originals that may be deleted next. For example, three selected features
                        // become one GeometryCollection of three clones, while a single feature is
                        // added as its lone clone.
                        var clones = ToAdd.Select(s => s.Clone()).ToArray();
                        geom = clones.Length == 1 ? clones[0] : new GeometryCollection(clones);
                    }
                    Manager.CurrentLayer.AddGeometry(geom, null);
                    if (!keep)
                    {
                        foreach (Geometry g in ToAdd)
                        {
                            // Each original is deleted from the layer it belongs to, which may
                            // differ from the current layer.
                            Layer ll = Layer.FromObject(g);
                            if (ll != null)
                            {
                                ll.DeleteGeometry(g);
                            }
                        }
                    }
                    Manager.RefreshScenes();
                }
                else
                {
                    // The editor is opened on the current layer with CurrentRecordIndex set to -1,
                    // and its dialog result is not inspected.
                    var rf = new frmEditRecord() { Layer = Manager.CurrentLayer, CurrentRecordIndex = -1 };
                    rf.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any failure while gathering, adding or deleting is shown to the user, and the
                // command still refreshes and ends below.
                MessageBox.Show("Failed: " + ex.Message);
            }
            Manager.RefreshScenes();
            FireOnEnded();
        }
    }
}

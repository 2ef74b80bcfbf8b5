/*
 * Creates a new map object in the current layer after three checks: a layer is selected, it holds
 * a DataTable, and graphic editing is allowed. Each failed check shows a message and ends the
 * command. For a displayed layer, the object is built from clones of every highlighted, visible
 * geometry across all layers. When Keep is false, those originals are also recorded for undo and
 * deleted from their owning layers. For a layer that is not displayed, a record editor opens
 * instead. Exceptions are shown as messages, and the scenes are refreshed and the command ended
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands {

    public class AddRecordCommand : CommandHandlerBase {

        /// <summary>
        /// Defaults to true, meaning highlighted geometry stays in place and is only copied into
        /// the new object.
        /// </summary>
        private bool _Keep = true;

        public AddRecordCommand() : base() {

        }

        public override string Name {
            get { return "New map object(Add)"; }
        }

        public bool Keep {
            get {
                return _Keep;
            }
            set {
                _Keep = value;
            }
        }

        protected override void OnStartup() {
            if (Manager.CurrentLayer == null) {
                MessageBox.Show("You need to select a layer before adding map objects.");
                FireOnEnded();
                return;
            }

            if (!(Manager.CurrentLayer.Data is DataTable)) {
                MessageBox.Show("This layer does not contain a table. Map objects cannot be added.");
                FireOnEnded();
                return;
            }

            if (!Manager.CurrentLayer.AllowGraphicEditing) {
                MessageBox.Show("Graphic updating has been disabled in this layer. Map objects cannot be added.");
                FireOnEnded();
                return;
            }

            try {
                if (Manager.CurrentLayer.Display
        ) {
                    var highlighted = new List<Geometry>();

                    foreach (Layer L in Manager.LayerSet.ItemsPlusDescendents) {
                        foreach (Geometry Geom in L.AllGeometries) {
                            if (Geom.Highlighted && Geom.Visible) {
                                // Checked for each highlighted geometry. Only when Keep is false
                                // does a layer without graphic editing stop the command, and it
                                // stops before anything has been changed.
                                if (!L.AllowGraphicEditing & !_Keep) {
                                    MessageBox.Show("Graphic updating for " + L.Description + " in this layer is disabled. Are you sure you want to disable \"Keep existing geometry\"?");
                                    FireOnEnded();
                                    return;
                                }
                                highlighted.Add(Geom);
                            }
                        }
                    }
                    // With nothing highlighted, only a Yes answer continues, and it produces an
                    // empty geometry. No and Cancel both end the command.
                    if (highlighted.Count == 0) {
                        if (MessageBox.Show("No geometry is currently highlighted. Create an unassociated record?", "Highlight Geometry", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) {
                            FireOnEnded();
                            return;
                        }
                    }

                    if (!_Keep & highlighted.Count > 0) {
                        // Undo state is recorded before the new geometry is added and before the
                        // originals are deleted.
                        Manager.SetUndoRows(UndoItem.State.Delete, highlighted, "new object from highlighted objects");
                    }

                    Geometry NewGeom;
                    if (highlighted.Count == 0) {
                        NewGeom = new Geometry();
                    }
                    else {
                        // Cloning keeps the new object separate from the originals. Example: one
                        // highlighted geometry yields that single clone, while three yield a
                        // GeometryCollection of three clones.
                        Geometry[] GeomArr = highlighted.Select(x => (Geometry)x.Clone()).ToArray();
                        NewGeom = GeomArr.Length == 1 ? GeomArr[0] : new GeometryCollection(GeomArr);
                    }

                    Manager.CurrentLayer.AddGeometry(NewGeom);

                    if (!_Keep) {
                        foreach (Geometry Geom in highlighted) {
                            // The owner is looked up for each geometry, because highlights can
                            // span several layers. Geometries with no owning layer are skipped.
                            var Owner = Layer.FromObject(Geom);
                            if (Owner != null)
                                Owner.DeleteGeometry(Geom);

                        }
                    }
                    Manager.RefreshScenes();
                }
                else {
                    // The record editor is shown modally for the current layer with a record index
                    // of -1.
                    new frmEditRecord {
                        Layer = Manager.CurrentLayer,
                        CurrentRecordIndex = -1
                    }.ShowDialog();
                }
            }
            catch (Exception ex) {
                // Any exception is reported and swallowed, so the refresh and FireOnEnded below
                // still run.
                MessageBox.Show("Error creating new object: " + ex.Message);
            }
            Manager.RefreshScenes();
            FireOnEnded();
        }

    }
}

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Editing;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    ///		A command handler for the "Move Geometries" command.
    /// </summary>
    public class MoveGeometries : CommandHandlerBase
    {
        /// <summary>
        /// The form is kept so OnCleanup can hide it and so a later ShowForm(false) can toggle
        /// visibility without recreating it.
        /// </summary>
        private frmPlacePoint _moveGeomsForm;

        /// <summary>
        ///		Initializes a new instance of the <see cref = "MoveGeometries" /> class.
        /// </summary>
        public MoveGeometries()
            : base()
        {
        }

        /// <summary>
        /// Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Move Geometries"; }
        }

        private void ShowForm(bool visible)
        {
            if (_moveGeomsForm == null)
            {
                if (visible)
                {
                    _moveGeomsForm = new frmPlacePoint();
                    _moveGeomsForm.Manager = Manager;
                    // Closing the form by the user ends the command through FireOnEnded.
                    _moveGeomsForm.FormClosed += ShowForm;
                    _moveGeomsForm.Show(Manager.ActiveScene);
                }
            }
            else
            {
                _moveGeomsForm.Visible = visible;
            }
        }

        private void ShowForm(object sender, FormClosedEventArgs e)
        {
            FireOnEnded();
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            var geoms = new List<Geometry>();
            // Any highlighted, visible geometry on a layer that does not allow graphic editing
            // aborts the whole move before anything is recorded.
            foreach (var layer in Manager.LayerSet.ItemsPlusDescendents)
            {
                foreach (Geometry selGeom in layer.AllGeometries)
                    if (selGeom.Highlighted && selGeom.Visible)
                    {
                        if (!layer.AllowGraphicEditing)
                        {
                            MessageBox.Show("One or more selected geometries belong to non-editable layer '" + layer.Description + "'.");

                            FireOnEnded();

                            return;
                        }
                        geoms.Add(selGeom);
                    }
            }
            if (geoms.Count == 0)
            {
                MessageBox.Show("No geometries are highlighted.");
                FireOnEnded();
                return;
            }
            // Undo rows are recorded before the form can move anything, so the pre-move positions
            // are what undo restores.
            Manager.SetUndoRows(UndoItem.State.Modified, geoms, "Move Geometries");
            ShowForm(true);
            _moveGeomsForm.SetEditedGeometries(geoms);
            // Setting EditMarker to null hides the placement marker, since only the highlighted
            // set is being moved.
            _moveGeomsForm.EditMarker = null; // hides marker;
            _moveGeomsForm.Text = "Move Geometries (Move highlighted geometries to a specified location)";

            Manager.RefreshScenes();
        }

        /// <summary>
        /// Called when this <see cref = "ICommand" />'s stops running.
        /// </summary>
        protected override void OnCleanup()
        {
            // The FormClosed handler is detached before the form is released, so it does not fire
            // FireOnEnded again during cleanup.
            if (_moveGeomsForm != null)
            {
                _moveGeomsForm.FormClosed -= ShowForm;
                if (_moveGeomsForm.Visible)
                    _moveGeomsForm.Hide();
                _moveGeomsForm.Dispose();
            }

            _moveGeomsForm = null;
        }
    }
}

/*
 * Gives the scene manager's editable layer an excavation drawing that it keeps in step with one
 * ExcavationInstruction. The sides come from the scene's highlighted geometry, the base and
 * direction points come from mouse clicks or typed text, and the grid is bound directly to the
 * instruction's Items list. Almost every change ends in Rebuild. Rebuild deletes everything it
 * drew last time, which is tracked in geos, calls Calculate, and then adds new geometry for each
 * item. Manager must be assigned before any ribbon or grid handler runs, because those handlers
 * use it directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmExcavationInstructions : RibbonForm
    {

        // The scene manager  whose stuff to display
        private SceneManager _Manager = null;
        /// <summary>
        /// The old manager is unsubscribed before the new one is subscribed. This stops clicks from
        /// a replaced manager reaching this form, and assigning the same manager again still leaves
        /// exactly one subscription.
        /// </summary>
        public SceneManager Manager {get {return _Manager;} 
            set {
                if (_Manager != null)
                    _Manager.MouseClick -= _Manager_MouseClick;
                _Manager = value;
                if (_Manager != null)
                    _Manager.MouseClick += _Manager_MouseClick;

            } 
        }

        // Handle taking base or direction  mouse click
        private void _Manager_MouseClick(object sender, MouseEventArgs e)
        {
            // At most one of the two checks is ever on, because each check handler clears the
            // other. One click therefore sets at most one point. Writing EditValue raises the
            // edit's EditValueChanged, which parses the text back into the point and calls
            // Rebuild. Clearing the check ends pick mode after one click.
            if (barChkChooseBase.Checked)
            {
                instruction.Point1 = Manager.MouseWorldLocation();
                barEditBasePoint.EditValue = instruction.Point1.ToString();
                barChkChooseBase.Checked = false;
                

            }
            if (barChkPickDirection.Checked)
            {
                instruction.Point2 = Manager.MouseWorldLocation();
                barEdtDirection.EditValue = instruction.Point2.ToString();
                barChkPickDirection.Checked = false;
               
            }
        }


        // instructions
        ExcavationInstruction instruction = new ExcavationInstruction();
        /// <summary>
        /// Holds every geometry Rebuild has added to the layer, so the next Rebuild can delete
        /// exactly those and leave the user's own geometry alone.
        /// </summary>
        List<Geometry> geos = new List<Geometry>();
        public frmExcavationInstructions()
        {
            InitializeComponent();

            // Binding the live Items list means inserts and removals made in code show up in the
            // grid without rebinding. Pushing Interval into the editor replaces the designer's
            // default with the instruction's value.
            gdInstructions.DataSource = instruction.Items;
            barEditInterval.EditValue = instruction.Interval;

        }



        #region Setup Excavation sides



        // choose the currently selected geometry as side 1 of the excavation
        private void BarBtnChooseSide1_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Exactly one highlighted geometry is required. Zero or several show the message and
            // leave Side1 as it was.
            if (Manager.HighlightedGeometriesCount() != 1)
            {
                MessageBox.Show("Please select a single geometry as side1");
                return;
            }
            
            instruction.Side1 = Manager.HighlightedGeometries()[0];
            if (instruction.Side1 != null)
            {
                // The chosen side is unhighlighted so the other side can then be selected on its
                // own. FireHighlightedChanged notifies listeners, and RefreshScenes redraws.
                instruction.Side1.Highlighted = false;
                Manager.FireHighlightedChanged();
                Manager.RefreshScenes();
            }

        }

        // choose currently selected geometry as side 2
        private void BarBtnChooseSide2_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Manager.HighlightedGeometriesCount() != 1)
            {
                MessageBox.Show("Please select a single geometry as side2");
                return;
            }
            instruction.Side2 = Manager.HighlightedGeometries()[0];
            if (instruction.Side2 != null)
            {
                instruction.Side2.Highlighted = false;
                Manager.FireHighlightedChanged();
                Manager.RefreshScenes();
            }

        }



        // toggle side1 highlight
        private void BarBtnShowSide1_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Does nothing until a side has been chosen. Otherwise it flips the highlight and
            // redraws, in the same order as when choosing a side.
            if (instruction.Side1 != null)
            {
              instruction.Side1.Highlighted = !instruction.Side1.Highlighted;
              Manager.FireHighlightedChanged();
              Manager.RefreshScenes();
            }
        }

       

        // toggle side 2 highlight
        private void BarButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (instruction.Side2 != null)
            {
                instruction.Side2.Highlighted = !instruction.Side2.Highlighted;
                Manager.FireHighlightedChanged();
                Manager.RefreshScenes();
            }

        }


        // let the base point be picked from the scene
        private void BarChkChooseBase_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // Trace of a check: unchecking the direction item runs its handler, which calls
            // Prompt(""). Control then returns here, and "Select base point" is set last, so it is
            // the prompt that stays.
            if (barChkChooseBase.Checked)
            {
                barChkPickDirection.Checked = false;
                Manager.Prompt("Select base point");
                return;
            }
            Manager.Prompt("");
        }

        // let the direction point be picked from the scene
        private void BarChkPickDirection_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (barChkPickDirection.Checked)
            {
                barChkChooseBase.Checked = false;
                Manager.Prompt("Select direction point");
                return;
            }
            Manager.Prompt("");
        }

        // update the base point in the instructions
        private void BarEditBasePoint_EditValueChanged(object sender, EventArgs e)
        {
            

            // FromString parses into a copy of Point1, assigned back once read. When parsing
            // fails, a message is shown and no rebuild happens.
            SPoint3D point = instruction.Point1;
            if (!point.FromString(new StringParser(barEditBasePoint.EditValue.ToString() )))
            {
                MessageBox.Show("Invalid format for base point");
                return;
            }
            instruction.Point1 = point;
            Rebuild();

        }

        // update direction point in the instructions
        private void BarEdtDirection_EditValueChanged(object sender, EventArgs e)
        {
            
            SPoint3D point = instruction.Point2;
            if (!point.FromString(new StringParser(barEdtDirection.EditValue.ToString())))
            {
                MessageBox.Show("Invalid format for direction point");
                return;
            }
            instruction.Point2 = point;
            Rebuild();
        }

        // rebuild when the drawing text size changes
        private void BarEditTextSize_EditValueChanged(object sender, EventArgs e)
        {
            // Posts the spin editor's pending text so EditValue holds the typed size before
            // Rebuild reads it. The designer attaches this handler both to the bar item and to its
            // repository editor.
            rbMain.Manager.ActiveEditItemLink.PostEditor();
            Rebuild();
        }

        #endregion Setup of Excavation sides


        #region Generating the instructions


        // generate/regenerate the instructions
        private void BarBtnAutoGenerate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only Yes regenerates; No and Cancel leave the items untouched. Exceptions from
            // Generate or from Rebuild are reported the same way.
            if (MessageBox.Show("Are you sure you want to clear the current instructions and automatically generate new ones", "Rebuild Instructions",
                MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                try
                {
                   
                    instruction.Generate();
                    Rebuild();

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed: " + ex.Message);
                }
            }
        }

        #endregion

        // rebuild the geometry
        private void Rebuild()
        {
            // local function used as action to store newly formed geometry
            Geometry Save(Geometry geo)
            {
                // Returning the same geometry lets each AddGeometry call record its argument in
                // geos inline.
                geos.Add(geo);
                return geo;
            }

            // can only do with a valid editable layer
            BrireLix.Spatial.VU.Layer layer = Manager?.NewObjectlayer;
            // All guards return before the old geometry is deleted, so a failed check leaves the
            // previous drawing in place.
            if (layer == null || layer.Data == null || !layer.AllowGraphicEditing)
            {
                MessageBox.Show("There is no active editable layer");
                return;

            }
            if (instruction.Side1 == null || instruction.Side2 == null)
            {
                MessageBox.Show("No sides have been set up for the excavation");
                return;
            }

            // A point whose Length() is zero counts as unset, which includes a point deliberately
            // placed at the origin.
            if (instruction.Point1.Length() == 0 || instruction.Point2.Length() == 0)
            {
                MessageBox.Show("No base and direction points have been set up");
                return;
            }

            // lets get rid of last one
            foreach (Geometry geo in geos)
            {
                // Deletion happens before Calculate. If Calculate or a builder then throws, the
                // old drawing is gone, and the layer holds only what was added before the failure
                // until the next successful rebuild.
                layer.DeleteGeometry(geo);
            }
            geos.Clear();

            // text size
            double size = NumberFormatter.ObjectToDouble(barEditTextSize.EditValue);

            try
            {
                
                // Runs once before the loop, so every geometry builder sees the values from this
                // calculation.
                instruction.Calculate();

                // lets make new one 
                foreach(ExcavationInstruction.InstructionItem item in instruction.Items)
                {
                    // A displayed item adds six geometries: centre, left and right lines plus
                    // three labels. A non-zero AngleDegrees, for example 15, adds the angle label
                    // and turn geometry for eight in all. An item that is not displayed adds only
                    // its centre geometry.
                    if (item.Display)
                    {
                        layer.AddGeometry(Save(instruction.CenterGeometry(item)), null);
                        layer.AddGeometry(Save(instruction.LeftGeometry(item)), null); 
                        layer.AddGeometry(Save(instruction.RightGeometry(item)), null); 
                        layer.AddGeometry(Save(instruction.CenterText(item, size, size)), null); 
                        if (item.AngleDegrees != 0)
                        {
                            layer.AddGeometry(Save(instruction.AngleText(item, size, size)), null);
                            layer.AddGeometry(Save(instruction.TurnGeometry(item)), null);
                        }
                        layer.AddGeometry(Save(instruction.LeftText(item, size, size)), null);
                        layer.AddGeometry(Save(instruction.RightText(item, size, size)), null);
                    }
                    else
                    {
                        layer.AddGeometry(Save(instruction.CenterGeometry(item)), null);

                    }


                }
                // Redraws once after all additions rather than once per geometry.
                Manager.RefreshScenes();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }

        }



        // zoom fit
        private void BarButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Zooms the active scene to the instruction's Bounds().
            Manager.ActiveScene.Zoom(instruction.Bounds(),true);
        }




        // rebuild if value changed
        private void GvInstructions_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Any committed cell edit redraws the whole excavation.
            Rebuild();
        }

        // convert to double s everytime edit value changes
        private void BarEditInterval_EditValueChanged(object sender, EventArgs e)
        {
            // Runs on every change. The new interval only affects later Generate calls and later
            // inserted items.
            instruction.Interval = Convert.ToDouble(barEditInterval.EditValue);
        }

        // delete
        private void BarBtnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            int[] handles = gvInstructions.GetSelectedRows();
            if (handles.Length > 0 && MessageBox.Show("Are you sure?", "Delete selected", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                // Selected rows are view handles, so each one is converted with
                // GetDataSourceRowIndex before it indexes Items. Rebuild runs once after all
                // removals.
                foreach (ExcavationInstruction.InstructionItem item in handles.Select(i => instruction.Items[gvInstructions.GetDataSourceRowIndex(i)]).ToList())
                    instruction.Items.Remove(item);
                Rebuild();
            }

        }

        // insert 
        private void BarBtnInsert_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clamps a negative FocusedRowHandle, such as the new-item row or no focus, to 0. The
            // handle is then used directly as the list index. For example, with row 3 focused, the
            // new item goes to index 3 and the old row moves to 4. Its distance starts at the
            // current Interval.
            int handle = Math.Max(gvInstructions.FocusedRowHandle, 0);
            instruction.Items.Insert(handle, new ExcavationInstruction.InstructionItem() { DistanceAlong = instruction.Interval });
            Rebuild();
        }



        // commit
        private void RepAngleEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Posts the in-cell spin value to the bound item so Rebuild calculates with the edited
            // angle.
            gvInstructions.PostEditor();
            Rebuild();
        }

        // commit
        private void RepDistEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Posts the in-cell distance to the bound item before Rebuild reads Items.
            gvInstructions.PostEditor();
            Rebuild();
        }
    }
}

/*
 * Selects, in a layer's data grid, the rows of the geometries highlighted in the scene. It
 * collects every layer and descendant layer that has highlighted geometry, and lets the user pick
 * one when there are several. It then finds or opens that layer's frmGrid and calls
 * SelectFromHighlighted on it.
 */
using System.Collections.Generic;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Windows;
using BrireLix.Spatial.Forms;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Tools.Data;
using BrireLix.Spatial.Algorithms;
using BrireLix.Spatial.ClipperLib;
using BrireLix.Spatial.Operators;
using BrireLix.Spatial.Controls.Forms.Draw;


namespace BrireLix.Spatial.Controls.Commands

{
    public class SelectSelectedInGridsCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "SelectSelectedInGrids";
            }
        }

        protected override void OnStartup()
        {
            // The wait cursor is disposed on every exit from this block, including the early
            // returns.
            using (WaitCursor cursor = new WaitCursor())
            {
                List<Layer> relevantLayers = new List<Layer>();
                foreach (Layer l in Manager.ActiveScene.Layers.ItemsPlusDescendents)
                {
                    if (l.HighlightedCount != 0)
                        relevantLayers.Add(l);
                }

                int index = 0;
                // With no highlighted layer there is nothing to select, so no window is opened.
                if (relevantLayers.Count == 0) { FireOnEnded(); return; }
                // index stays 0 when exactly one layer qualifies; with several, the user's choice
                // in frmChooseSource decides, and any result other than OK cancels.
                if (relevantLayers.Count > 1)
                {
                    using (frmChooseSource frm = new frmChooseSource())
                    {
                        frm.Entries = relevantLayers;
                        if (frm.ShowDialog() != DialogResult.OK)
                        {
                            FireOnEnded();
                            return;
                        }
                        index = frm.SelectedIndex;
                    }
                }
                Layer lyr = relevantLayers[index];
                frmGrid form = null;
                // Grids are matched by layer, so a grid this command opened for a layer is reused
                // instead of opening a second one.
                foreach (Form f in Application.OpenForms)
                    if (f is frmGrid && ((frmGrid)f).Layer == lyr)
                    {
                        form = f as frmGrid;
                        break;
                    }
                if (form == null)
                {
                    form = new frmGrid();
                    form.Manager = Manager;
                    form.Layer = lyr;
                    form.Data = lyr.Data;
                    form.Layer = lyr;

                    form.Text = "Layer Data: " + lyr.Description;
                    form.Show(Manager.ActiveScene);
                }
                else
                {
                    // TopLevel is set so that the reused grid is a top-level window before it is
                    // activated.
                    form.TopLevel = true;
                    form.Activate();
                }

                form.SelectFromHighlighted();
            }
            FireOnEnded();
        }


    }
}

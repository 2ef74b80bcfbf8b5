/*
 * Property editor that lets the report designer pick a layer for a Grid from a drop-down list. The
 * list is taken once, when the editor is created, from the scene manager's layers and their
 * descendants in reverse order. EditValue shows the layers' indented descriptions and preselects
 * the grid's current layer. It writes the chosen layer's key into Grid.LayerKey and returns that
 * layer's description as the property value. PaintValue draws the matching layer's description in
 * the property cell.
 */
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BrireLix.Spatial.Reporting
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class LayerSelectEditor : UITypeEditor
    {
        /// <summary>
        /// Snapshot of the layer list, so layers added later appear only in a new editor instance.
        /// </summary>
        private List<Layer> _myLayers = new List<Layer>(Scene.SceneManager.LayerSet.ItemsPlusDescendentsReverse);

        public LayerSelectEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Indicate that we are using the drop down editor
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (service != null)
            {

                // Make way for DropDownListBox
                ListBox bmpList = new ListBox() { Width = 100, Height = 500 };

                // Stays at the first entry when no value is set or no layer key matches.
                int position = 0;

                // If we have an instance of a value, then lets select it...
                Grid grid = context.Instance as Grid;
                if (value != null) {
                    for (int i = 0; i < _myLayers.Count; i++)
                    {
                        // Matching uses the grid's LayerKey rather than the passed value, which
                        // holds a description.
                        if (_myLayers[i].Key == grid.LayerKey)
                        {
                            position = i;
                            break;
                        }
                    }
                }

                bmpList.Items.AddRange(_myLayers.Select(i => i.IndentedDescription).ToArray());

                // SelectedIndex is set only when the list has items, because an empty list has no
                // index 0 to select.
                if (bmpList.Items.Count > 0)
                {
                    bmpList.SelectedIndex = position;
                }

                // Wireup our event handler
                bmpList.SelectedIndexChanged += delegate (object sender, EventArgs e)
                {
                };

                // Show our drop down list box
                service.DropDownControl(bmpList);
                // When nothing is selected after the drop-down closes, the old value is kept and
                // LayerKey is not touched.
                if (bmpList.SelectedIndex < 0)
                {
                    return value;
                }
                (context.Instance as Grid).LayerKey = _myLayers[bmpList.SelectedIndex].Key;

                // Return our selected value
                return _myLayers[bmpList.SelectedIndex].Description;
            }

            return value;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            int pos = 0;

            if (e.Value != null)
            {
                for (int i = 0; i < _myLayers.Count; i++)
                {
                    // The value may hold either a key or a description, so both are compared; with
                    // no match pos stays 0 and the first layer's description is drawn instead.
                    if (_myLayers[i].Key == e.Value.ToString() || _myLayers[i].Description == e.Value.ToString())
                    {
                        pos = i;
                        break;
                    }
                }
            }

            e.Graphics.FillRectangle(SystemBrushes.AppWorkspace, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            // With an empty list only the background is filled.
            if (_myLayers.Count > 0)
            {
                e.Graphics.DrawString(_myLayers[pos].Description, SystemFonts.DialogFont, SystemBrushes.ControlText, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }
    }

}

/*
 * Edits a group of affine transforms (a layer's input transform in ucLayerProperties, the general
 * offset in frmCopyOffset): the transforms in order on the left, the editor for the selected one on
 * the right (the AffineTransformEditors controls, the narrowest that handles its kind). Add appends
 * an identity transform for the editor chosen in the list above; Remove drops the selected one. The
 * editors change the transforms in place; XformGroup recomputes the group's result when read.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.AffineTransformEditors;

namespace BrireLix.Spatial.Controls
{
    public class ucTransformGroup : UserControl
    {
        private readonly IXformEditor[] editors = { new ucEditScale(), new ucEditGeneral(), new ucEditGeneralShift() };
        private readonly ListBox lstItems = new ListBox { Dock = DockStyle.Left, Width = 220, IntegralHeight = false };
        private readonly ComboBox cbEditors = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly Panel pnlEditor = new Panel { Dock = DockStyle.Fill };
        private AffineTransformGroup group;

        public ucTransformGroup()
        {
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            var cmdAdd = new Button { Text = "Add", AutoSize = true };
            var cmdRemove = new Button { Text = "Remove", AutoSize = true };
            cbEditors.Items.AddRange(editors.Select(x => x.Description).ToArray());
            cbEditors.SelectedIndex = 0;
            bar.Controls.AddRange(new Control[] { cbEditors, cmdAdd, cmdRemove });
            Controls.Add(pnlEditor);
            Controls.Add(lstItems);
            Controls.Add(bar);
            cmdAdd.Click += (s, e) => AddTransform();
            cmdRemove.Click += (s, e) => RemoveTransform();
            lstItems.SelectedIndexChanged += (s, e) => ShowEditor();
            pnlEditor.Leave += (s, e) => RefreshList();
        }

        /// <summary>The group edited (the same object, not a copy); null shows an empty list.</summary>
        public AffineTransformGroup XformGroup
        {
            get
            {
                group?.ComputeResult();
                return group;
            }
            set
            {
                group = value;
                RefreshList();
            }
        }

        private void AddTransform()
        {
            if (group == null)
                group = new AffineTransformGroup();
            var tx = new AffineTransform(new SPoint3D(1.0, 0.0, 0.0), new SPoint3D(0.0, 1.0, 0.0), new SPoint3D(0.0, 0.0, 1.0));
            group.Add(tx);
            RefreshList();
            lstItems.SelectedIndex = group.Count - 1;
            ShowEditor(editors[cbEditors.SelectedIndex]);
        }

        private void RemoveTransform()
        {
            if (group == null || lstItems.SelectedIndex < 0)
                return;
            group.Remove(lstItems.SelectedIndex);
            RefreshList();
        }

        private void RefreshList()
        {
            int selected = lstItems.SelectedIndex;
            lstItems.Items.Clear();
            if (group != null)
                lstItems.Items.AddRange(group.Items.Select(t => (object)t.Description).ToArray());
            if (selected >= 0 && selected < lstItems.Items.Count)
                lstItems.SelectedIndex = selected;
            else
                pnlEditor.Controls.Clear();
        }

        private void ShowEditor(IXformEditor editor = null)
        {
            pnlEditor.Controls.Clear();
            if (group == null || lstItems.SelectedIndex < 0 || lstItems.SelectedIndex >= group.Count)
                return;
            var tx = group.TransformN(lstItems.SelectedIndex);
            var kind = tx.GetTransformType();
            // The narrowest editor whose kinds cover all of the transform's.
            editor = editor ?? editors.FirstOrDefault(x => (kind & ~x.HandledType) == 0) ?? editors.Last();
            editor.Xform = tx;
            var ctl = (Control)editor;
            ctl.Dock = DockStyle.Fill;
            pnlEditor.Controls.Add(ctl);
        }
    }
}

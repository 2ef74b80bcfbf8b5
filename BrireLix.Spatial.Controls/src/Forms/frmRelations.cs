// The relations editor ViewRelationsCommand shows for a top-level layer (exists nowhere else): the layer's relations,
// each with its name, parent and child layer (the layer itself or one of its children) and the column pairs that join
// them. OK takes the edits into the table set again (the relations are rebuilt there); Cancel leaves them as they were.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Relations;

namespace BrireLix.Spatial.Controls.Forms
{
    /// <summary>
    /// Works on copies in edited, which lstRelations lists as the same objects in the same order,
    /// so a list index is an index into edited; the editors show Current, and SaveCurrent writes
    /// each user change straight back to it.
    /// </summary>
    public class frmRelations : Form
    {
        private readonly ListBox lstRelations = new ListBox { Dock = DockStyle.Left, Width = 160, DisplayMember = "Name" };
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Top };
        private readonly ComboBox cbParent = new ComboBox { Name = "cbParent", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Description" };
        private readonly ComboBox cbChild = new ComboBox { Name = "cbChild", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Description" };
        private readonly DataGridView grdColumns = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false };
        private readonly List<Relation> edited = new List<Relation>();
        private RelationList relations;
        /// <summary>
        /// Set while code fills controls: ShowCurrent's assignments raise the combo boxes'
        /// SelectedIndexChanged, and without this flag SaveCurrent would store a half-shown
        /// relation, such as the new parent with the old child.
        /// </summary>
        private bool loading;

        public frmRelations()
        {
            Text = "Relations";
            Width = 560;
            Height = 360;
            grdColumns.Columns.Add("ParentColumn", "Parent column");
            grdColumns.Columns.Add("ChildColumn", "Child column");
            // Top-docked controls added later sit higher, so these are added bottom-up: on screen
            // the order runs name label and box, parent label and box, child label and box, then
            // the grid filling the rest.
            var editor = new Panel { Dock = DockStyle.Fill };
            editor.Controls.Add(grdColumns);
            editor.Controls.Add(cbChild);
            editor.Controls.Add(new Label { Text = "Child layer", Dock = DockStyle.Top, Height = 16 });
            editor.Controls.Add(cbParent);
            editor.Controls.Add(new Label { Text = "Parent layer", Dock = DockStyle.Top, Height = 16 });
            editor.Controls.Add(txtName);
            editor.Controls.Add(new Label { Text = "Name", Dock = DockStyle.Top, Height = 16 });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var add = new Button { Text = "Add" };
            var remove = new Button { Text = "Remove" };
            buttons.Controls.AddRange(new Control[] { cancel, ok, remove, add });
            Controls.Add(editor);
            Controls.Add(lstRelations);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            // Pending edits are saved before the rebuild; the new relation is named from the
            // count, so with two relations it becomes Relation3 at index 2.
            add.Click += (s, e) => { SaveCurrent(); edited.Add(new Relation { Name = "Relation" + (edited.Count + 1) }); ShowList(edited.Count - 1); };
            // SelectedIndex still holds the removed position here: removing index 2 of three
            // selects index 1, and removing the only relation gives Math.Min(0, -1) = -1, so
            // nothing is selected.
            remove.Click += (s, e) => { if (lstRelations.SelectedIndex >= 0) { edited.RemoveAt(lstRelations.SelectedIndex); ShowList(Math.Min(lstRelations.SelectedIndex, edited.Count - 1)); } };
            // The OK button has already set DialogResult to OK before this runs; resetting it to
            // None on failure keeps the dialog open with the edits.
            ok.Click += (s, e) =>
            {
                try { Apply(); }
                catch (Exception ex) { MessageBox.Show("Failed: " + ex.Message); DialogResult = DialogResult.None; }
            };
            lstRelations.SelectedIndexChanged += (s, e) => { if (!loading) ShowCurrent(); };
            // The name is saved when the box passes validation on losing focus, not on each
            // keystroke; Apply saves again, so a name typed just before pressing Enter still
            // counts.
            txtName.Validated += (s, e) => SaveCurrent();
            cbParent.SelectedIndexChanged += (s, e) => SaveCurrent();
            cbChild.SelectedIndexChanged += (s, e) => SaveCurrent();
            grdColumns.CellEndEdit += (s, e) => SaveCurrent();
            grdColumns.UserDeletedRow += (s, e) => SaveCurrent();
        }

        /// <summary>The relations of the layer (its Owner); edited on copies until OK.</summary>
        public RelationList Relations
        {
            get { return relations; }
            set
            {
                relations = value;
                edited.Clear();
                cbParent.Items.Clear();
                cbChild.Items.Clear();
                if (value == null) return;
                foreach (Relation r in value)
                {
                    // Relations and their column pairs are copied so nothing reaches the owner
                    // before OK; the layers are shared references, and the combo boxes select by
                    // those references.
                    var copy = new Relation { Name = r.Name, Parent = r.Parent, Child = r.Child };
                    foreach (Relation.ColumnPair p in r.Columns) copy.Columns.Add(new Relation.ColumnPair(p.ParentColumn, p.ChildColumn));
                    edited.Add(copy);
                }
                // Both combo boxes offer the owner first, then the layers its Children's
                // ItemsPlusDescendents yields.
                var layers = new List<Layer> { value.Owner };
                layers.AddRange(value.Owner.Children.ItemsPlusDescendents);
                cbParent.Items.AddRange(layers.ToArray());
                cbChild.Items.AddRange(layers.ToArray());
                ShowList(edited.Count > 0 ? 0 : -1);
            }
        }

        private Relation Current => lstRelations.SelectedIndex >= 0 && lstRelations.SelectedIndex < edited.Count ? edited[lstRelations.SelectedIndex] : null;

        /// <summary>
        /// With loading set, Clear, AddRange and the new selection don't each re-run ShowCurrent;
        /// it runs once at the end. Passing -1 selects nothing.
        /// </summary>
        private void ShowList(int select)
        {
            loading = true;
            lstRelations.Items.Clear();
            lstRelations.Items.AddRange(edited.ToArray());
            lstRelations.SelectedIndex = select;
            loading = false;
            ShowCurrent();
        }

        private void ShowCurrent()
        {
            Relation r = Current;
            loading = true;
            txtName.Text = r?.Name ?? string.Empty;
            cbParent.SelectedItem = r?.Parent;
            cbChild.SelectedItem = r?.Child;
            grdColumns.Rows.Clear();
            if (r != null)
                foreach (Relation.ColumnPair p in r.Columns) grdColumns.Rows.Add(p.ParentColumn, p.ChildColumn);
            loading = false;
        }

        private void SaveCurrent()
        {
            Relation r = Current;
            if (loading || r == null) return;
            r.Name = txtName.Text;
            r.Parent = cbParent.SelectedItem as Layer;
            r.Child = cbChild.SelectedItem as Layer;
            r.Columns.Clear();
            foreach (DataGridViewRow row in grdColumns.Rows)
            {
                // The blank new-entry row is skipped, as is any row missing a column: a row with
                // parent column ID and no child column is dropped.
                if (row.IsNewRow) continue;
                string parent = row.Cells[0].Value as string, child = row.Cells[1].Value as string;
                if (!string.IsNullOrEmpty(parent) && !string.IsNullOrEmpty(child)) r.Columns.Add(new Relation.ColumnPair(parent, child));
            }
            int index = lstRelations.SelectedIndex;
            loading = true;
            // Reassigning the item to itself makes the list box redraw it with the new Name;
            // loading keeps any selection event this raises from reloading the editors.
            lstRelations.Items[index] = r;
            loading = false;
        }

        /// <summary>Puts the edited relations in the layer's list and rebuilds the table set's relations from it.</summary>
        private void Apply()
        {
            // The old relations are taken out of the table set while the list still holds them;
            // only then is the list cleared, refilled with the edited copies and applied again.
            SaveCurrent();
            relations.RemoveFromDataSet();
            relations.Clear();
            foreach (Relation r in edited) relations.Add(r);
            relations.ApplyToDataSet();
        }
    }
}

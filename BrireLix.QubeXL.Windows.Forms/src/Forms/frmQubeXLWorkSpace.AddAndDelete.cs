/*
 * Context-menu handlers for the workspace tree let the user paste items into the model, delete
 * them, create new objects, formulae and transforms, copy items to the clipboard, and toggle the
 * read-only flag on selected nodes. Each handler reads its target from the Tag of the DXMenuItem
 * that raised it, and for pastes the item's Caption picks the position ("Insert Before", "Insert
 * Child" or "Insert After"). All of them change the shared model field and the collections hanging
 * off it, then refresh the views. Tree-only edits call treeList.RefreshDataSource, while
 * object-level changes also call RefreshDiagram or GenerateDiagram so the diagram matches the
 * model.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using BrireLix.QubeXL.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// This form exposes the entire object Model [Object/Table/Column/Formula] 
    /// of the QubeXL workbook.
    /// </summary>
    public partial class frmQubeXLWorkSpace : RibbonForm, IUIUpdate, BrireLix.Spatial.StoryBoard.IStoryBoard, BrireLix.Spatial.VU.IViewState
    {
        /// <summary>
        /// A null argument flips each selected item's ReadOnly on its own, so a mixed selection
        /// stays mixed but inverted. True or false sets every selected item to that value. Selected
        /// nodes whose dataColumn value is not an IDependencyItem are skipped.
        /// </summary>
        private void SetSelectedReadOnly(Boolean? b)
        {
            foreach (TreeListNode node in this.treeList.Selection)
            {
                IDependencyItem ID = node.GetValue(this.dataColumn) as IDependencyItem;
                if (ID != null)
                {
                    if (!b.HasValue)
                        ID.ReadOnly = !ID.ReadOnly;
                    else
                        ID.ReadOnly = b.Value;
                }
            }

            // The tree is refreshed once after the whole selection has been updated, not once per
            // node, so the grid shows the new flags in one pass.
            this.treeList.RefreshDataSource();
        }
        /// <summary>
        /// Menu handler whose Tag carries the model item to copy; it copies with serialization of
        /// data switched on.
        /// </summary>
        private void EnableSerialization(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            SetSerializationState(item.Tag, true);
        }
        /// <summary>
        /// model.SerializeData is set only for one clipboard copy. The type tests run in order and
        /// the first match copies the item with a label for its kind and returns; a Tag of any
        /// other type copies nothing. The finally block puts the flag back to true even if the copy
        /// throws, so turning it off never outlasts this call.
        /// </summary>
        private void SetSerializationState(Object ob, bool onoff)
        {
            try
            {
                model.SerializeData = onoff;

                QubeXLObject qxl = ob as QubeXLObject;
                if (qxl != null) { CopySerializedToClipboard(qxl, "Objects"); return; }

                Table t = ob as Table;
                if (t != null) { CopySerializedToClipboard(t, "Tables"); return; }

                Dashboard d = ob as Dashboard;
                if (d != null) { CopySerializedToClipboard(d, "Dashboards"); return; }

                Column c = ob as Column;
                if (c != null) { CopySerializedToClipboard(c, "Columns"); return; }

                Formula f = ob as Formula;
                if (f != null) { CopySerializedToClipboard(f, "Formulae"); return; }

                ALModel m = ob as ALModel;
                if (m != null) { CopySerializedToClipboard(m, "ALModels"); return; }

                // A list of columns is copied under the same "Columns" label as a single column.
                BinarySerializableList<Column> cs = ob as BinarySerializableList<Column>;
                if (cs != null) { CopySerializedToClipboard(cs, "Columns"); return; }

            }
            finally
            {
                model.SerializeData = true;
            }
        }
        /// <summary>
        /// Same copy path as EnableSerialization but with SerializeData off, so the copy is made
        /// while the model's data serialization is disabled.
        /// </summary>
        private void DisableSerialization(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            SetSerializationState(item.Tag, false);
        }
        /// <summary>
        /// Test if specified name already exists and bump name up if necessary
        /// </summary>
        private String MakeUniqueName(String s, Func<String, bool> Exists)
        {
            // Exists must return true when a candidate is free; every caller passes a negated
            // Contains or ContainsKey. The original name is tried first, then s0 plus 1, 2 and so
            // on, with the suffix always added to the original and never stacked. Example: if
            // "Sales" and "Sales1" are taken, the second pass returns "Sales2", not "Sales12". If
            // no candidate up to s0 plus 9998 is free, an exception is thrown.
            String s0 = s;
            for (int i = 1; i < 10000; i++)
            {
                if (Exists(s)) return s;
                s = s0 + i.ToString();
            }

            throw new Exception("test4Dups: Unable to test " + s0);
        }
        /// <summary>
        /// Tag is the tree item the menu was opened on, and the pasted object is renamed against
        /// the collection it will join before it is inserted. Tag types are tested in order and
        /// only the first matching branch runs. A pasted object of the wrong kind for that target
        /// shows a message and returns without changing anything.
        /// </summary>
        private void InsertItemFromMenu(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            // A null result from Paste is reported and the model is left untouched.
            object pasted = Paste();
            if (pasted == null)
            {
                System.Windows.Forms.MessageBox.Show("Nothing to paste");
                return;
            }

            // At model level only whole objects are accepted, and they are appended to the end of
            // model.Objects.
            if (item.Tag is Model)
            {
                QubeXLObject o = pasted as QubeXLObject;
                if (o != null)
                {
                    o.Name = MakeUniqueName(o.Name, (X) => !model.Objects.Contains(X));
                    model.Objects.Add(o);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }
            else if (item.Tag is QubeXLObject)
            {
                QubeXLObject q = item.Tag as QubeXLObject;
                QubeXLObject o = pasted as QubeXLObject;
                Table tx = pasted as Table;
                Dashboard dx = pasted as Dashboard;
                if (o != null)
                {
                    // Only the three captions tested below place the pasted object. Any other
                    // caption adds nothing, but the diagram is still refreshed at the end.
                    String caption = item.Caption;
                    if (caption == "Insert Before")
                    {
                        // A top-level object has no Parent, so its siblings are model.Objects
                        // rather than a Children list. Uniqueness is checked in whichever of the
                        // two lists the object goes into.
                        if (q.Parent != null)
                        {
                            o.Name = MakeUniqueName(o.Name, (X) => !q.Parent.Children.Contains(X));
                            // Example: with q at index 2, Insert Before puts o at index 2 and
                            // pushes q to 3. Insert After uses IndexOf(q) + 1 and puts o at index
                            // 3, directly behind q.
                            q.Parent.Children.Insert(q.Parent.Children.IndexOf(q), o);
                        }
                        else
                        {
                            o.Name = MakeUniqueName(o.Name, (X) => !model.Objects.Contains(X));
                            model.Objects.Insert(model.Objects.IndexOf(q), o);
                        }
                    }
                    else if (caption == "Insert Child")
                    {
                        o.Name = MakeUniqueName(o.Name, (X) => !q.Children.Contains(X));
                        q.Children.Add(o);
                    }
                    else if (caption == "Insert After")
                    {
                        if (q.Parent != null)
                        {
                            o.Name = MakeUniqueName(o.Name, (X) => !q.Parent.Children.Contains(X));
                            q.Parent.Children.Insert(q.Parent.Children.IndexOf(q) + 1, o);
                        }
                        else
                        {
                            o.Name = MakeUniqueName(o.Name, (X) => !model.Objects.Contains(X));
                            model.Objects.Insert(model.Objects.IndexOf(q) + 1, o);
                        }
                    }
                }
                else if (tx != null)
                {
                    tx.Name = MakeUniqueName(tx.Name, (X) => !q.Tables.Contains(X));
                    q.Tables.Add(tx);
                }
                else if (dx != null)
                {
                    dx.Name = MakeUniqueName(dx.Name, (X) => !q.Dashboards.Contains(X));
                    q.Dashboards.Add(dx);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item into an Object");
                    return;
                }
            }
            else if (item.Tag is ObjectCollection)
            {
                ObjectCollection os = item.Tag as ObjectCollection;
                QubeXLObject o = pasted as QubeXLObject;
                if (o != null)
                {
                    o.Name = MakeUniqueName(o.Name, (X) => !os.Contains(X));
                    os.Add(o);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item into Objects");
                    return;
                }
            }
            else if (item.Tag is QubeXLObject.TableCollection)
            {
                QubeXLObject.TableCollection ts = item.Tag as QubeXLObject.TableCollection;
                Table tx = pasted as Table;
                if (tx != null)
                {
                    tx.Name = MakeUniqueName(tx.Name, (X) => !ts.Contains(X));
                    ts.Add(tx);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }
            else if (item.Tag is Table)
            {
                Table t = item.Tag as Table;
                Table tx = pasted as Table;
                Column cx = pasted as Column;
                BinarySerializableList<Column> cs = pasted as BinarySerializableList<Column>;
                // A pasted table joins t's sibling list, t.Parent.Tables, and is named against it.
                // It is inserted only when the caption is Insert Before or Insert After.
                if (tx != null)
                {
                    tx.Name = MakeUniqueName(tx.Name, (X) => !t.Parent.Tables.Contains(X));
                    String caption = item.Caption;
                    if (caption == "Insert Before")
                        t.Parent.Tables.Insert(t.Parent.Tables.IndexOf(t), tx);
                    else if (caption == "Insert After")
                        t.Parent.Tables.Insert(t.Parent.Tables.IndexOf(t) + 1, tx);
                }
                else if (cx != null)
                {
                    // A single pasted column is appended to the end of t's own columns, not placed
                    // next to t.
                    cx.Name = MakeUniqueName(cx.Name, (X) => !t.Columns.ContainsKey(X));
                    t.Columns.Add(cx);
                }
                else if (cs != null)
                {
                    // Each column is named and added before the next one is checked, so names
                    // repeated inside the pasted list also come out distinct, provided Columns
                    // keys by Name. Example: pasting two columns named "A" into a table that has
                    // "A" gives "A1" and then "A2".
                    foreach (Column c in cs)
                    {
                        c.Name = MakeUniqueName(c.Name, (X) => !t.Columns.ContainsKey(X));
                        t.Columns.Add(c);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }
            else if (item.Tag is QubeXLObject.DashboardCollection)
            {
                QubeXLObject.DashboardCollection ds = item.Tag as QubeXLObject.DashboardCollection;
                Dashboard dx = pasted as Dashboard;
                // A dashboard pasted on the collection node itself is appended at the end.
                if (dx != null)
                {
                    dx.Name = MakeUniqueName(dx.Name, (X) => !ds.Contains(X));
                    ds.Add(dx);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }
            else if (item.Tag is Dashboard)
            {
                Dashboard d = item.Tag as Dashboard;
                Dashboard dx = pasted as Dashboard;
                // A pasted dashboard joins the sibling collection of the tagged dashboard and is
                // placed only for the Before or After captions.
                if (dx != null)
                {
                    dx.Name = MakeUniqueName(dx.Name, (X) => !d.Parent.Dashboards.Contains(X));
                    String caption = item.Caption;
                    if (caption == "Insert Before")
                        d.Parent.Dashboards.Insert(d.Parent.Dashboards.IndexOf(d), dx);
                    else if (caption == "Insert After")
                        d.Parent.Dashboards.Insert(d.Parent.Dashboards.IndexOf(d) + 1, dx);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }
            else if (item.Tag is ArrayStringDictionary<Column>)
            {
                ArrayStringDictionary<Column> cd = item.Tag as ArrayStringDictionary<Column>;
                Column cx = pasted as Column;
                // A column pasted on a column-collection node is appended at the end of that
                // dictionary.
                if (cx != null)
                {
                    cx.Name = MakeUniqueName(cx.Name, (X) => !cd.ContainsKey(X));
                    cd.Add(cx);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }
            else if (item.Tag is Column)
            {
                Column c = item.Tag as Column;
                Column cx = pasted as Column;
                // A pasted column is positioned among the tagged column's siblings, using the same
                // IndexOf arithmetic as for objects.
                if (cx != null)
                {
                    cx.Name = MakeUniqueName(cx.Name, (X) => !c.Parent.Columns.ContainsKey(X));
                    String caption = item.Caption;
                    if (caption == "Insert Before")
                        c.Parent.Columns.Insert(c.Parent.Columns.IndexOf(c), cx);
                    else if (caption == "Insert After")
                        c.Parent.Columns.Insert(c.Parent.Columns.IndexOf(c) + 1, cx);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }
            else if (item.Tag is ArrayStringDictionary<Formula>)
            {
                ArrayStringDictionary<Formula> fd = item.Tag as ArrayStringDictionary<Formula>;
                Formula fx = pasted as Formula;
                // A formula pasted on a formula-collection node is appended at the end.
                if (fx != null)
                {
                    fx.Name = MakeUniqueName(fx.Name, (X) => !fd.ContainsKey(X));
                    fd.Add(fx);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }
            else if (item.Tag is Formula)
            {
                Formula f = item.Tag as Formula;
                Formula fx = pasted as Formula;
                // A pasted formula is placed before or after the tagged formula in its parent's
                // Formulae. Other captions leave it out.
                if (fx != null)
                {
                    fx.Name = MakeUniqueName(fx.Name, (X) => !f.Parent.Formulae.ContainsKey(X));
                    String caption = item.Caption;
                    if (caption == "Insert Before")
                        f.Parent.Formulae.Insert(f.Parent.Formulae.IndexOf(f), fx);
                    else if (caption == "Insert After")
                        f.Parent.Formulae.Insert(f.Parent.Formulae.IndexOf(f) + 1, fx);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to paste this item here");
                    return;
                }
            }

            // This is reached after a successful paste, and also when the Tag matches none of the
            // tested types; every rejected paste has already returned and skips the refresh.
            RefreshDiagram();
        }

        /// <summary>
        /// Tag is tested against each kind in turn, and the first match asks for confirmation and
        /// then returns whether or not anything was removed. Only Yes removes; No and Cancel both
        /// leave the model as it was. An exception from a removal is shown in a message box and the
        /// tree is not refreshed. A Tag of none of these kinds does nothing.
        /// </summary>
        private void DeleteSelectedItem(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;

            #region Remove a QubeXLObject from it's parent
            {
                QubeXLObject q = item.Tag as QubeXLObject;
                if (q != null)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "Are you sure you want to remove Object " + q.FullName()
                    , "QubeXL", System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                    == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            // A top-level object lives in model.Objects, not in a parent's
                            // Children. Removing an object refreshes the whole diagram, while the
                            // other kinds below refresh only the tree.
                            if (q.Parent != null) q.Parent.Children.Remove(q);
                            else model.Objects.Remove(q);
                            RefreshDiagram();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR Unable to Remove Object: " + FormatExceptionMessages(ex));
                        }
                    }
                    return;
                }
            }
            #endregion

            #region Remove a Dashboard from its parent collection
            {
                Dashboard d = item.Tag as Dashboard;
                if (d != null)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "Are you sure you want to remove Dashboard " + d.FullName()
                    , "QubeXL", System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                    == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            // Dashboards and tables are removed from their parent by name, while
                            // columns, formulae and transforms are removed by instance.
                            d.Parent.Dashboards.Remove(d.Name);
                            treeList.RefreshDataSource();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR Unable to Remove Dashboard: " + FormatExceptionMessages(ex));
                        }
                    }
                    return;
                }
            }
            #endregion

            #region Remove a Table from its parent collection
            {
                Table d = item.Tag as Table;
                if (d != null)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "Are you sure you want to remove Table " + d.FullName()
                    , "QubeXL", System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                    == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            d.Parent.Tables.Remove(d.Name);
                            treeList.RefreshDataSource();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR Unable to Remove Table: " + FormatExceptionMessages(ex));
                        }
                    }
                    return;
                }
            }
            #endregion

            #region Remove a Column from its parent collection
            {
                Column d = item.Tag as Column;
                if (d != null)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "Are you sure you want to remove Column " + d.Name + " ?"
                    , "QubeXL", System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                    == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            d.Parent.Columns.Remove(d);
                            treeList.RefreshDataSource();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR Unable to Remove Column: " + FormatExceptionMessages(ex));
                        }
                    }
                    return;
                }
            }
            #endregion

            #region Remove a Formula from its parent collection
            {
                Formula d = item.Tag as Formula;
                if (d != null)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "Are you sure you want to remove Formula " + d.Name + " ?"
                    , "QubeXL", System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                    == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            d.Parent.Formulae.Remove(d);
                            treeList.RefreshDataSource();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR Unable to Remove Formula: " + FormatExceptionMessages(ex));
                        }
                    }
                    return;
                }
            }
            #endregion

            #region Remove a ALModel from its parent collection
            {
                ALModel d = item.Tag as ALModel;
                if (d != null)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "Are you sure you want to remove Transform " + d.Name + " ?"
                    , "QubeXL", System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                    == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            d.Parent.ALModels.Remove(d);
                            treeList.RefreshDataSource();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR Unable to Remove Transform: " + FormatExceptionMessages(ex));
                        }
                    }
                    return;
                }
            }
            #endregion

            #region Remove an Annotation set from its parent collection
            {
                // An annotation node's Tag pairs the owning Annotations (Left) with the entry
                // itself (Right), and the entry is removed by its key.
                Pair<Annotations, KeyValuePair<String, String>> a = item.Tag as Pair<Annotations, KeyValuePair<String, String>>;
                if (a != null)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "Are you sure you want to remove Annotation " + a.Right.Key
                    , "QubeXL", System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                    == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            a.Left.Remove(a.Right.Key);
                            treeList.RefreshDataSource();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR Unable to Remove Annotation: " + FormatExceptionMessages(ex));
                        }
                    }
                    return;
                }
            }
            #endregion

            #region Remove a Script from its parent collection
            {
                // A script node's Tag pairs the owning script dictionary (Left) with the Script
                // (Right), and the script instance is removed from that dictionary.
                Pair<Dictionary<Script>, Script> a = item.Tag as Pair<Dictionary<Script>, Script>;
                if (a != null)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "Are you sure you want to remove Script " + a.Right.Name
                    , "QubeXL", System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                    == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            a.Left.Remove(a.Right);
                            treeList.RefreshDataSource();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR Unable to Remove Script: " + FormatExceptionMessages(ex));
                        }
                    }
                    return;
                }
            }
            #endregion
        }
        private void AddObjectFromMenu(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;

            // A null name means the prompt was cancelled, and nothing is created.
            String name = BrireLix.QubeXL.Windows.Forms.Forms.frmPromptName.Prompt("New Object Name?", string.Empty, null, false);
            if (name != null)
            {
                QubeXLObject o = new QubeXLObject(name);
                // The new object is tied to the current model before it is added to any
                // collection.
                o.Model = model;

                object t;
                // For an ObjectCollection Tag the object goes into that collection. The
                // collection's node is then expanded one level (false means not recursive) so the
                // new node can be found and focused before the diagram is rebuilt.
                if ((t = item.Tag) is ObjectCollection)
                {
                    ObjectCollection os = t as ObjectCollection;
                    try
                    {
                        os.Add(o);
                        treeList.RefreshDataSource();
                        // Any exception from the steps after Add, such as a node lookup that
                        // fails, is reported by the catch, but the object stays in the collection.
                        treeList.FindNode((x) => x.GetValue(dataColumn) == os).Expand(false);
                        treeList.FocusedNode = treeList.FindNode((x) => x.GetValue(dataColumn) == o);
                        GenerateDiagram(this.DiagramControl.Diagram);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("ERROR - unable to add Object: " + FormatExceptionMessages(ex));
                    }
                }
                else if (item.Tag is List<QubeXLObject> || item.Tag is Model)
                {
                    try
                    {
                        model.Objects.Add(o);
                        treeList.RefreshDataSource();
                        treeList.ExpandToLevel(2);
                        treeList.FocusedNode = treeList.FindNode((x) => x.GetValue(dataColumn) == o);
                        GenerateDiagram(this.DiagramControl.Diagram);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("ERROR - unable to add Object: " + FormatExceptionMessages(ex));
                    }
                }
                else
                {
                    // Any other Tag is treated as a parent object and gets the new object as a
                    // child. A Tag of an unmatched type adds nothing and shows no message.
                    QubeXLObject qxl = item.Tag as QubeXLObject;
                    if (qxl != null)
                    {
                        try
                        {
                            qxl.Children.Add(o);
                            treeList.RefreshDataSource();
                            treeList.ExpandToLevel(2);
                            treeList.FocusedNode = treeList.FindNode((x) => x.GetValue(dataColumn) == o);
                            GenerateDiagram(this.DiagramControl.Diagram);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR - unable to add Object: " + FormatExceptionMessages(ex));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only a Table Tag is handled. The table's existing formula names are passed to the
        /// prompt, and the new formula is built against the table with its name set through its
        /// Script.
        /// </summary>
        private void AddFormulaFromMenu(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            Object o = item.Tag;
            Table t = null;
            if ((t = o as Table) != null)
            {
                String name = BrireLix.QubeXL.Windows.Forms.Forms.frmPromptName.Prompt("New Table Name?",
                    string.Empty, t.Formulae.Values.Select(f => f.Name), false);
                {
                    if (name != null)
                    {
                        try
                        {
                            Formula tx = new Formula(t);
                            tx.Script.Name = name;
                            t.Formulae.Add(tx);
                            treeList.RefreshDataSource();
                            // The table node is expanded first and then its Formulae node, so that
                            // the new formula's node exists in the tree before it is focused.
                            treeList.FindNode((x) => x.GetValue(dataColumn) == t).Expand(false);
                            treeList.FindNode((x) => x.GetValue(dataColumn) == t.Formulae).Expand(false);
                            treeList.FocusedNode = treeList.FindNode((x) => x.GetValue(dataColumn) == tx);
                            GenerateDiagram(this.DiagramControl.Diagram);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR - unable to add Table: " + FormatExceptionMessages(ex));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only a Table Tag is handled. The table's existing transform names go to the prompt, and
        /// the new ALModel is named directly through its Name property.
        /// </summary>
        private void AddAlModelFromMenu(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            Object o = item.Tag;
            Table t = null;
            if ((t = o as Table) != null)
            {
                String name = BrireLix.QubeXL.Windows.Forms.Forms.frmPromptName.Prompt("New Table Name?",
                    string.Empty, t.ALModels.Values.Select(f => f.Name), false);
                {
                    if (name != null)
                    {
                        try
                        {
                            ALModel tx = new ALModel(t);
                            tx.Name = name;
                            t.ALModels.Add(tx);
                            treeList.RefreshDataSource();
                            // The table node and then its ALModels node are expanded, so the new
                            // transform's node is present in the tree before focus moves to it.
                            treeList.FindNode((x) => x.GetValue(dataColumn) == t).Expand(false);
                            treeList.FindNode((x) => x.GetValue(dataColumn) == t.ALModels).Expand(false);
                            treeList.FocusedNode = treeList.FindNode((x) => x.GetValue(dataColumn) == tx);
                            GenerateDiagram(this.DiagramControl.Diagram);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("ERROR - unable to add Table: " + FormatExceptionMessages(ex));
                        }
                    }
                }
            }
        }
    }
}

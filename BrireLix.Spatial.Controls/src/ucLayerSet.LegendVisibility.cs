/*
 * Handles the legend context menu and visibility history for a layer list. Each menu handler takes
 * the selected theme item and checks which of its layer's three collections holds it: the string
 * colour mapper, the number colour mapper or the image map. It then changes visibility or order
 * only in that collection. Visibility edits are recorded in _Layers before and after the change.
 * Every handler then refreshes the layer source, this control's data and the manager's scenes, in
 * that order.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.OfficeTools;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerSet : UserControl
    {
        private void isolateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SelectedThemeItem != null)
            {
                // Called before any change, with PushVisibility after it, so _Layers holds entries
                // on both sides of the isolate.
                _Layers.PushVisibilityIfEmpty();
                var l = SelectedThemeItem.Layer;
                // The collections are tested in this order and only the first match is changed. If
                // none holds the item, nothing is hidden, but the history push and the refreshes
                // still run.
                if (l.StringColourMapper.Contains(SelectedThemeItem))
                {
                    // For example, with categories A, B and C and B selected, A and C end hidden
                    // and B ends shown, even if B was hidden before.
                    foreach (var i in l.StringColourMapper)
                    {
                        if (i != SelectedThemeItem)
                        {
                            i.Visible = false;
                        }
                        else
                        {
                            i.Visible = true;
                        }
                    }
                }
                else if (l.NumberColourMapper.Items.Contains(SelectedThemeItem))
                {
                    foreach (var i in l.NumberColourMapper.Items)
                    {
                        if (i != SelectedThemeItem)
                        {
                            i.Visible = false;
                        }
                        else
                        {
                            i.Visible = true;
                        }
                    }
                }
                else if (l.ImageMap.ContainsKey(SelectedThemeItem.StringMapped))
                {
                    foreach (var i in l.ImageMap.Values)
                    {
                        if (i != SelectedThemeItem)
                        {
                            i.Visible = false;
                        }
                        else
                        {
                            i.Visible = true;
                        }
                    }
                }
                // Records the state after the edit so that stepping back and forward can land on
                // it.
                _Layers.PushVisibility();
                l.RefreshSource();
                RefreshData();
                _Manager.RefreshScenes();
                // Only the visibility handlers raise this notification; the sort handlers do not.
                _Manager.FireFilteredChanged();
            }
        }

        private void allOnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SelectedThemeItem != null)
            {
                // Same flow as isolate, but every category in the matched collection is shown.
                // Even when all are already on, a new history entry is still pushed.
                _Layers.PushVisibilityIfEmpty();
                var l = SelectedThemeItem.Layer;
                if (l.StringColourMapper.Contains(SelectedThemeItem))
                {
                    foreach (var i in l.StringColourMapper)
                    {
                        i.Visible = true;
                    }
                }
                else if (l.NumberColourMapper.Items.Contains(SelectedThemeItem))
                {
                    foreach (var i in l.NumberColourMapper.Items)
                    {
                        i.Visible = true;
                    }
                }
                else if (l.ImageMap.ContainsKey(SelectedThemeItem.StringMapped))
                {
                    foreach (var i in l.ImageMap.Values)
                    {
                        i.Visible = true;
                    }
                }
                _Layers.PushVisibility();
                l.RefreshSource();
                RefreshData();
                _Manager.RefreshScenes();
                _Manager.FireFilteredChanged();
            }
        }

        private void sortAscendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var l = SelectedThemeItem;
            if (l != null)
            {
                var t = l.Layer;
                // Only text categories can be sorted. Number and image themes show a message and
                // return before any refresh. An item found in none of the collections falls
                // through and refreshes without sorting.
                if (t.StringColourMapper.Contains(l))
                {
                    // The comparer takes strings, so categories are ordered by their text using
                    // culture-sensitive string.Compare, where null sorts first.
                    t.StringColourMapper.Sort(delegate (string a, string b)
                    {
                        return string.Compare(a, b);
                    });
                }
                else if (t.NumberColourMapper.Items.Contains(l))
                {
                    MessageBox.Show("Not applicable to this theme");
                    return;
                }
                else if (t.ImageMap.ContainsKey(l.StringMapped))
                {
                    MessageBox.Show("Not applicable to this theme");
                    return;
                }
                // No visibility state is pushed here, so stepping through history does not undo a
                // sort.
                t.RefreshSource();
                RefreshData();
                _Manager.RefreshScenes();
            }
        }

        private void sortDescendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var l = SelectedThemeItem;
            if (l != null)
            {
                var t = l.Layer;


                if (t.StringColourMapper.Contains(l))
                {
                    t.StringColourMapper.Sort(delegate (string a, string b)
                    {
                        // Negating the comparison reverses the order. For example, "apple" and
                        // "Pear" sort as apple, Pear ascending and as Pear, apple here.
                        return -string.Compare(a, b);
                    });
                }
                else if (t.NumberColourMapper.Items.Contains(l))
                {
                    MessageBox.Show("Not applicable to this theme");
                    return;
                }
                else if (t.ImageMap.ContainsKey(l.StringMapped))
                {
                    MessageBox.Show("Not applicable to this theme");
                    return;
                }
                t.RefreshSource();
                RefreshData();
                _Manager.RefreshScenes();
            }
        }

        public void NextLayerVisibility()
        {
            // Moves _Layers without checking that a later state exists. HasNextLayerVisibility
            // exposes that check to callers.
            _Layers.NextVisibility();
            // The list checkboxes are re-synced from the restored state before the scenes redraw.
            RefreshAndSetChecks();
            Manager.RefreshScenes();
        }


        public void PreviousLayerVisibility()
        {
            // Likewise unchecked here; HasPreviousLayerVisibility reports whether an earlier state
            // exists.
            _Layers.PreviousVisibility();
            RefreshAndSetChecks();
            Manager.RefreshScenes();
        }


        public bool HasNextLayerVisibility
        {
            get { return _Layers.IsNextVisibility(); }
        }

        public bool HasPreviousLayerVisibility
        {
            get { return _Layers.IsPreviousVisibility(); }
        }

        public event EventHandler LayerVisibilityStackChanged;

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finaliser
            // path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

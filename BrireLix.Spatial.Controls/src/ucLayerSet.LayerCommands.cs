/*
 * Handles the menu commands and tree-list events of the layer panel. Menu handlers find their
 * target through SelectedLayer, SelectedThemeItem or the multi-node tlMain.Selection, and act on
 * those Layer objects and their ParentSet. They then call _Manager.RefreshScenes, and RefreshData
 * or RefreshDataSource, so that the map and the tree both show the change. Drag and drop turns a
 * tree position into an index in a LayerSet, whose order runs opposite to the tree. Editor events
 * fill the shared repository combo boxes when an editor opens and write the chosen value back to
 * the layer when it changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using BrireLix.Spatial.VU;
using System.Xml;
using System.Collections;
using BrireLix.Spatial.Controls.Saving;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Repository;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Text;
using BrireLix.Spatial.VU.Local;
using Veldevik.Syntax;
using BrireLix.Spatial.Controls.LayerControls;
using System.Linq.Expressions;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial.Controls.Properties;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerSet : UserControl
    {
        /// <summary>
        /// Lets the user choose a new file for the selected layer. It assigns the chosen name to
        /// layer.Path before SaveLayer runs, because SaveLayer reads the path from the layer. Save
        /// errors are shown in a message, and the tree is refreshed whether or not the save worked.
        /// </summary>
        private void saveLayerFileAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Layer layer = SelectedLayer;
            if (layer == null)
                return;

            SaveFileDialog sd = new SaveFileDialog();
            sd.FileName = layer.Path;
            sd.OverwritePrompt = true;
            sd.Title = "Save Layer File as";
            sd.DefaultExt = "layer";
            sd.Filter = "Layer files(*.layer)|*.layer|Spatial IQ files(*.siq)|*.siq|All Files(*.*)|*.*";
            if (sd.ShowDialog(this) == DialogResult.OK)
            {
                layer.Path = sd.FileName;
                try
                {
                    SaveLayer(layer);
                    // Runs only after SaveLayer returns without throwing, so the saved-file
                    // notification never fires for a failed write.
                    Saving.Saving.FireFileSaved(sd.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Save failed: " + ex.Message);
                }
                RefreshData();
            }
        }

        /// <summary>
        /// Expands the layer's path and writes the layer as indented XML, with each attribute on
        /// its own line. Image paths are made relative to the file's folder only while WriteXML
        /// runs, then made absolute again in the reverse order (children, then layer). The saved
        /// file holds relative paths while the layer in memory keeps absolute ones.
        /// </summary>
        public void SaveLayer(Layer layer)
		{
			string filePath = layer.ExpandPath(layer.Path);
			string fileName = filePath;
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.NewLineOnAttributes = true;
			// With this false, closing the writer does not add end tags to elements still open, so
			// WriteXML must finish every element it starts.
			settings.WriteEndDocumentOnClose = false;
			using (XmlWriter xmlWriter = XmlWriter.Create(fileName, settings))
			{
				layer.MakeImagePathsRelative(Path.GetDirectoryName(filePath));
				layer.Children.MakeImagePathsRelative(Path.GetDirectoryName(filePath));

				layer.WriteXML(xmlWriter, true);

				layer.Children.MakeImagePathsAbsolute(Path.GetDirectoryName(filePath));
				layer.MakeImagePathsAbsolute(Path.GetDirectoryName(filePath));
				xmlWriter.Close();
			}
            // Only layers that sit directly in the manager's top-level set get a new baseline.
            // This is the same condition the remove commands use before warning about unsaved
            // changes.
            if (layer.ParentSet == _Manager.LayerSet)
            {
                //adjust the baseline to the new version of the files
                layer.SetBaseline(true); 
            }
			RefreshData();
		}

		/// <summary>
		/// Removes the focused layer after three checks: the set is not read-only, the layer is not
		/// a system layer, and the user confirms if there are unsaved changes. Only Yes goes on; No
		/// and Cancel both stop. Any exception is shown as a message.
		/// </summary>
		private void removeLayerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (_Layers.IsReadOnly)
				{
					MessageBox.Show("This layerset is readonly");
					return;
				}
				Layer layer = this.SelectedLayer;
				if (layer == null)
					return;
				if (layer.IsSystem)
				{
					MessageBox.Show("This layer may not be removed");
					return;
				}
				if ((layer.ParentSet == _Manager.LayerSet) &&
						layer.IsModified())

				{
					if (MessageBox.Show("This layer has unsaved changes, are you sure you want to remove this layer without saving the changes?", "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
						return;
				}
				// The layer leaves its parent set first. Then any manager reference to it or to
				// one of its descendants is cleared, loaders are cancelled, and the layer is
				// disposed.
				layer.ParentSet.Remove(layer, true);
				// NewObjectlayer is cleared if it is the removed layer itself or any descendant.
				// The loop stops at the first match.
				if (layer == _Manager.NewObjectlayer)
					_Manager.NewObjectlayer = null;
				else
				foreach (Layer child in layer.Children.ItemsPlusDescendents)
				{
					if (child==_Manager.NewObjectlayer)
					{
					_Manager.NewObjectlayer = null;
					break;
					}
				}

				if (layer == _Manager.CurrentLayer)
					_Manager.CurrentLayer = null;
				else
				foreach (Layer child in layer.Children.ItemsPlusDescendents)
				{
					if (child == _Manager.CurrentLayer)
					{
						_Manager.CurrentLayer = null;
						break;
					}
				}
                // Both the layer's own loader and every descendant's loader are cancelled before
                // Dispose. The null-conditional skips layers that have no loader.
                layer.Loader?.Cancel();
                foreach (var childLayer in layer.Children.ItemsPlusDescendents)
                {
                    childLayer.Loader?.Cancel();
                }
                layer.Dispose();
                _Manager.RefreshScenes();
            }
			catch (Exception ex)
			{
				MessageBox.Show("Error removing layer: " + ex.Message);
			}
		}
		/// <summary>
		/// Zooms the focused scene to the manager's selected layers, or else to the manager's
		/// current layer. Nothing happens when no scene has focus.
		/// </summary>
		private void zoomToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Manager.FocusedScene != null)
			{
                if (Manager.GetSelectedLayers != null)
                {
                    Manager.FocusedScene.ZoomFit(Manager.GetSelectedLayers());
                }
                else if (Manager.CurrentLayer != null)
                {
                    Manager.FocusedScene.ZoomFit(Manager.CurrentLayer);
                }
			}
        }

		/// <summary>
		/// Works on the tree's focus rather than the manager's. A focused layer is fitted together
		/// with all its descendants; if no layer is focused, the focused theme item is fitted.
		/// </summary>
		private void zoomtoFit_Click(object sender, EventArgs e)
		{
			if (Manager.FocusedScene != null)
			{
				if (SelectedLayer != null)
				{
					Manager.FocusedScene.ZoomFitIncludingDescendents(SelectedLayer);
				}
				else if (SelectedThemeItem != null)
				{
					Manager.FocusedScene.ZoomFit(SelectedThemeItem);
				}
			}
		}

		private bool FailIfProtected()
		{
			return FailIfProtected(SelectedLayer);
		}
		/// <summary>
		/// Returns true, after showing a message, when the layer is protected or its engine's layer
		/// set does not allow data copy. A null layer returns false, so callers must still check
		/// for null themselves.
		/// </summary>
		public static bool FailIfProtected(Layer layer)
		{
			if (layer == null)
				return false;
			if (layer.Protection.IsProtected || !layer.Engine.LayerSet.AllowDataCopy)
			{
				MessageBox.Show("Unable to complete operation: Layer is protected");
				return true;
			}
			return false;
		}
		private void saveLayerDataToClip_Click(object sender, EventArgs e)
		{
			// The protection check runs before the null check. A null layer passes it and then
			// returns at the check below.
			if (FailIfProtected())
				return;
			Layer layer = this.SelectedLayer;
			if (layer == null)
				return;

			DataTable dt = layer.Data as DataTable;
			if (dt == null)
				return;
			if (dt.Columns.Count == 0)
				return;
			// The dialog offers every table column plus the four computed names Length, Area,
			// Volume and Type. The same list is both the possible and the preselected set, so
			// everything starts ticked. If the table already has a column with one of those names,
			// the table value is used, because GetTableDataAsText checks real columns first.
			frmChooseColumns f = new frmChooseColumns();
			IList<string> selectedColumns = new List<string>();
			foreach (DataColumn dc in dt.Columns)
				selectedColumns.Add(dc.ColumnName);
			selectedColumns.Add("Length");
			selectedColumns.Add("Area");
			selectedColumns.Add("Volume");
			selectedColumns.Add("Type");
			f.PossibleColumns = selectedColumns;
			f.SelectedColumns = selectedColumns;
			if (f.ShowDialog(this) != DialogResult.OK)
				return;

			Cursor.Current = Cursors.WaitCursor;
			selectedColumns = f.SelectedColumns;
			// Building the text and setting the clipboard share one try, so any failure appears as
			// a message. The finally block restores the cursor in every case.
			try
			{
				System.Windows.Forms.Clipboard.Clear();
				System.Windows.Forms.Clipboard.SetText(GetTableDataAsText(dt, selectedColumns).ToString());
				System.Windows.Forms.MessageBox.Show("The layer's data has been copied to the clipboard.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Unable to copy data: " + ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Builds tab-separated text with a header row and CRLF line ends. The first selected
		/// Geometry column has its text split across several cells. For example, if the longest
		/// geometry text is 70000 characters, sections is ceil(70000/32000) = 3 and the headers are
		/// Geom, Geom_1, Geom_2. Selected names that are not table columns are filled from the
		/// row's geometry.
		/// </summary>
		private StringBuilder GetTableDataAsText(DataTable dt, IList<string> columns)
		{
			int geometryColumnIndex = -1;
			// Only the first Geometry-typed column gets this split treatment. Any later geometry
			// columns are written with a plain ToString in the normal branch.
			for (int coli = 0; coli < columns.Count; coli++)
			{
				if (dt.Columns.Contains(columns[coli]) && dt.Columns[columns[coli]].DataType == typeof(Geometry))
				{
					geometryColumnIndex = coli;
					break;
				}
			}
			int maxLength = 0; int MAXCELLLENGTH; int sections;
			if (geometryColumnIndex >= 0)
			{
				// The longest text is measured over all rows, including rows later skipped as not
				// visible, so a hidden row can raise the section count.
				for (int rowi = 0; rowi < dt.Rows.Count; rowi++)
				{
					Geometry g = dt.Rows[rowi][columns[geometryColumnIndex]] as Geometry;
					if (g != null)
						maxLength = Math.Max(maxLength, g.ToString().Length);
				}
			}
			MAXCELLLENGTH = 32000;
			// With no geometry column, maxLength stays 0, so sections is 0 and no extra header
			// cells are added.
			sections = (int)(Math.Ceiling((double)maxLength / (double)MAXCELLLENGTH));

			StringBuilder row = new StringBuilder();
			for (int coli = 0; coli < columns.Count; coli++)
			{
				if (coli > 0)
					row.Append("\t");
				row.Append(columns[coli]);
				if (coli == geometryColumnIndex)
				{
					// Adds sections - 1 extra headers because the first geometry cell already uses
					// the plain column name.
					for (int j = 0; j < sections - 1; j++)
					{
						row.Append("\t");
						row.Append(columns[coli]); row.Append('_'); row.Append((j + 1).ToString());
					}
				}
			}
			row.Append("\r\n");
			for (int rowi = 0; rowi < dt.Rows.Count; rowi++)
			{
				DataRow r = dt.Rows[rowi];
				// The row's geometry drives two things: rows whose geometry is not visible are
				// left out, and the computed columns below read from it.
				Geometry g = getGeometry(r);
				if (g != null && !g.Visible)
					continue;

				for (int coli = 0; coli < columns.Count; coli++)
				{
					if (coli > 0)
						row.Append("\t");
					if (r.Table.Columns.Contains(columns[coli]))
					{
                        if (coli != geometryColumnIndex)
                        {
                            // Null and DBNull values give an empty cell, but the tab before it is
                            // still written, so the columns stay lined up with the header.
                            if (r[columns[coli]] != null && !r.IsNull(columns[coli]))
                            {
                                row.Append(r[columns[coli]].ToString());
                            }
                        }
                        else
                        {
                            {
                                string fullString;
                                if (g == null)
                                    fullString = "";
                                else
                                    fullString = g.ToString();
                                int fullStringPosition = 0;
                                // Always writes exactly sections cells, adding separators even
                                // after the text runs out, so every row has as many cells as the
                                // header.
                                for (int j = 0; j < sections; j++)
                                {
                                    if (j > 0)
                                        row.Append("\t");
                                    if (fullStringPosition < fullString.Length)
                                    {
                                        // Each chunk starts at up to 32000 characters and grows
                                        // until the next character is a space. For example, if
                                        // index 32000 is a digit, the chunk grows to the next
                                        // space, and the following chunk starts with that space. A
                                        // chunk can therefore be longer than 32000.
                                        int available = Math.Min(MAXCELLLENGTH, fullString.Length - fullStringPosition);
                                        // handle the case when the string starts with '-'
                                        if (fullString[fullStringPosition] == '-')
                                            row.Append(' ');
                                        // extend the split up to the next space so a value is not cut in two
                                        while ((available + fullStringPosition < fullString.Length) && fullString[fullStringPosition + available] != ' ')
                                            available++;
                                        row.Append(fullString, fullStringPosition, available);
                                        fullStringPosition += available;
                                    }
                                }
                            }
                        }
                    }
					else
					{
						// Name matching is trimmed and case-insensitive. Values use five decimals,
						// so a length of 12.3 is written as 12.30000. Names that match none of the
						// four give an empty cell.
						if (g != null)
                        {
                            if (columns[coli].Trim().ToLower().CompareTo("length") == 0)
                            {
                                row.Append(g.Length().ToString("0.00000"));
                            }
                            else if (columns[coli].Trim().ToLower().CompareTo("area") == 0)
                            {
                                row.Append(g.Area().ToString("0.00000"));
                            }
                            else if (columns[coli].Trim().ToLower().CompareTo("volume") == 0)
                            {
                                row.Append(g.Volume().ToString("0.00000"));
                            }
                            else if (columns[coli].Trim().ToLower().CompareTo("type") == 0)
                            {
                                row.Append(g.GeometryType);
                            }
                        }
					}
				}
				row.Append("\r\n");
			}
			return row;
		}

        /// <summary>
        /// Exposes the ctxDefault menu so that code outside the control can use it.
        /// </summary>
        public ContextMenuStrip DefaultContextMenuStrip
        {
            get
            {
                return this.ctxDefault;
            }
        }
		/// <summary>
		/// Focuses the clicked node, then picks a menu by what is selected: ctxMultiSelect for more
		/// than one node, the control's own ContextMenuStrip for a layer, and ctxThemeItem for a
		/// theme item. The click point is kept in ctxMenuPoint for the menu handlers.
		/// </summary>
		private void tlMain_ShowTreeListMenu(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
		{
			e.Allow = true;

			TreeListNode node = tlMain.CalcHitInfo(new Point(e.Point.X, e.Point.Y)).Node;
			if (node != null)
				tlMain.FocusedNode = node;
			DevExpress.XtraTreeList.Menu.TreeListMenu menu = e.Menu;          // Gets a reference to the shown context menu.
			if (menu.MenuType == DevExpress.XtraTreeList.Menu.TreeListMenuType.Node)       // Checks whether a context menu was invoked for the nodes.
			{
				ctxMenuPoint = e.Point;
				if (tlMain.Selection.Count > 1)
				{
                    ctxMultiSelect.Show(this, e.Point);
                }
				else if (SelectedLayer != null)
				{
					this.ContextMenuStrip.Show(this, e.Point);
				}
				else if (SelectedThemeItem != null)
				{
                    ctxThemeItem.Show(this, e.Point);
                }
			}
		}

		private void tlMain_MouseDown(object sender, MouseEventArgs e)
		{
			// A right click focuses the node under the mouse, so menu commands act on it. A right
			// click on empty space shows the control's own menu.
			if (e.Button == MouseButtons.Right)
			{
				var hitInfo = tlMain.CalcHitInfo(new Point(e.X, e.Y));
				var node = hitInfo.Node;
				if (node != null)
					tlMain.FocusedNode = node;
				else if (hitInfo.HitInfoType == HitInfoType.Empty)
				{
					this.ContextMenuStrip.Show(this, new Point(e.X, e.Y));
				}
			}
			else if (e.Button == MouseButtons.Left)
			{
                // ModifierKeys == 0 means no Ctrl, Shift or Alt is held. A plain left click clears
                // the multi-selection, while Ctrl or Shift clicks keep adding to it.
                if (ModifierKeys == 0)
                {
                    try
                    {
                        tlMain.NodesIterator.DoOperation(new AllNodesUnselect());
                    }
                    catch
                    {
                        //part of a work around for a very strange bug
                    }
                }
			}
		}

		/// <summary>
		/// Makes the selected layer and its chain of ancestors the only visible layers at each of
		/// their levels. _Layers visibility is pushed before the change, only if its store is
		/// empty, and pushed again after it. The check boxes and scenes are then refreshed.
		/// </summary>
		private void tsIsolate_Click(object sender, EventArgs e)
		{
			Layer selected = SelectedLayer;
			if (selected == null)
				return;
			void IsolateOnLevel(Layer layer)
			{
				foreach (Layer l in layer.ParentSet)
				{
					// Top-level background layers (those with no Parent and IsBackgroundLayer set)
					// keep their visibility. Every other layer in the set is shown only if it is
					// the layer on the path.
					if (!((l.Parent == null) && l.IsBackgroundLayer))
						l.Visible = (l == layer);
				}
			}
			_Layers.PushVisibilityIfEmpty();
			IsolateOnLevel(selected);
			foreach (Layer asc in selected.Ascendents)
			{
				IsolateOnLevel(asc);
			}
			_Layers.PushVisibility();
			RefreshAndSetChecks();
			_Manager.RefreshScenes();
		}

		private void tsSaveLayerDataToFile_Click(object sender, EventArgs e)
		{
			Layer layer = SelectedLayer;
			if (layer == null)
				return;
			if (layer.Data == null)
			{
				MessageBox.Show("Layer has no data");
				return;
			}
			// Passes the last-used save index from settings, the layer's bounds and the manager's
			// projection WKT on to the save prompt.
			Saving.Saving.PromptAndSaveAsData(Properties.Settings.Default.LastSaveIndex, layer, layer.Bounds(), _Manager.ProjectionWKT);
		}

        private void tsSaveLayerDataToImage_Click(object sender, EventArgs e)
        {
            Layer layer = SelectedLayer;
            if (layer == null)
                return;

            // Only layers whose data is a GridZ can be saved as an image; any other data type gets
            // a message instead.
            var grid = layer.Data as GridZ;
            if (grid == null)
            {
				MessageBox.Show("Saving to image is not supported for this layer type");
				return;
			}
			
            grid.PromptAndSave();
        }

        private void saveLayerDataToDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SelectedLayer == null)
                return;
            if (FailIfProtected())
                return;
            new frmSaveDataToDB() { Layer = this.SelectedLayer }.ShowDialog(this);
        }

		/// <summary>
		/// Saves through the layer's own loader. Layers with no data or no loader are silently
		/// skipped.
		/// </summary>
		private void tsSaveLayerData_Click(object sender, EventArgs e)
		{
			Layer layer = SelectedLayer;
			if (layer == null)
				return;
			if (layer.Data == null)
				return;

			if (layer.Loader != null)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;
                    layer.Loader.Save();
					// An error that the loader records during Save, without throwing, is rethrown
					// so that it reaches the same message as a thrown exception.
					if (layer.Loader.Error != null)
						throw layer.Loader.Error;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to save: " + ex.Message);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

		private void tlMain_AfterDragNode(object sender, DevExpress.XtraTreeList.AfterDragNodeEventArgs e)
		{

		}

		/// <summary>
		/// Turns the node's new tree position into a real model change. A dropped layer is moved
		/// between or within LayerSets; a dropped theme item is reordered inside its own layer's
		/// colour mapper. Any drop that is refused ends with RefreshDataSource, which rebuilds the
		/// tree from the model and so puts the node back where it was.
		/// </summary>
		private void tlMain_AfterDropNode(object sender, DevExpress.XtraTreeList.AfterDropNodeEventArgs e)
		{
			TreeListNode sourceNode = e.Node;
			Layer layer = e.Node.GetValue(tlcItem) as Layer;
			TreeList tl = sender as TreeList;
			if (layer != null)
			{
				//handle reordering layers
				Layer sourceLayer = layer;
				LayerSet sourceLayerSet;
				if (layer.ParentSet != null)
					sourceLayerSet = layer.ParentSet;
				else
					sourceLayerSet = _Manager.LayerSet;

				if (sourceLayerSet.IsReadOnly)
				{
					RefreshDataSource();
					return;
				}
				//  calculate the tree location of the layer
				int newIndex = tl.GetNodeIndex(sourceNode);
				LayerSet destinationLayerSet;
				if (e.DestinationNode != null)
					destinationLayerSet = (e.DestinationNode.GetValue(tlcItem) as Layer).Children;
				else
					destinationLayerSet = layer.Engine.LayerSet;
				// In a different set, the tree already counts the dragged node but
				// destinationLayerSet does not yet hold it. For example, with 4 layers and a drop
				// at the top (tree index 0), newIndex becomes -1 here and then 4 - (-1) - 1 = 4,
				// the end of the list, which is the top. In the same set with 5 layers, the top
				// gives 5 - 0 - 1 = 4, which is the end again once the layer has been removed.
				if (destinationLayerSet != sourceLayerSet)
					newIndex--;
				//finally we need to invert the position as the layerset is arranged where top is last
				newIndex = destinationLayerSet.Count - newIndex - 1;
				if (newIndex < 0)
					newIndex = 0;
				if (destinationLayerSet.IsReadOnly)
				{
					RefreshDataSource();
					return;
				}
				//Now we need to remove and reinsert at the input position
				sourceLayerSet.Remove(sourceLayer, false);
				// After the layer is removed from its own set, Count may be one smaller, so the
				// index is clamped to a valid insert position.
				if (newIndex > destinationLayerSet.Count)
					newIndex = destinationLayerSet.Count;
				//if we only show visible layers in the treelist we need to cater for this to get the actual index in the full list
				if (_OnlyShowDisplayLayers)
				{
					// Turns an index among displayed layers into an index in the full list. For
					// example, with [A hidden, B, C] and newIndex 1, A is passed without counting,
					// B uses up the 1, and the loop stops at i = 2. The layer is inserted at 2,
					// just after B.
					int newActualIndex = 0;
					for (int i = 0; i < destinationLayerSet.Count; i++)
					{
						if (newIndex == 0)
							break;
						if (destinationLayerSet[i].Display)
							newIndex--;
						newActualIndex++;
					}
					newIndex = newActualIndex;
				}

				destinationLayerSet.Insert(newIndex, sourceLayer, false);
				if (e.DestinationNode != null)
					e.DestinationNode.Expand(false);  // ensure the destination node is expanded so we can see where we put it
				if (e.Node.ParentNode != null)
					e.Node.ParentNode.Expand(false);
				try
				{
					tlMain.FocusedNode = e.Node;  //ensure the dragged node stays selected
				}
				catch { }
				_Manager.RefreshScenes();
				return;
			}
			// A theme item can only be reordered inside the layer that owns it. The drop target
			// must be that layer's own node, and the tree index is used directly, without the
			// inversion used for layers.
			LayerThemeItem themeItem = e.Node.GetValue(tlcItem) as LayerThemeItem;
			if (themeItem != null)
			{
				//handle reordering the theme
				Layer ownerLayer = themeItem.Layer;
				if (ownerLayer.IsReadOnly)
				{
					RefreshDataSource();
					return;
				}
				//  calculate the tree location of the layer
				Layer destinationLayer = null;
				if (e.DestinationNode != null)
				{
					destinationLayer = e.DestinationNode.GetValue(tlcItem) as Layer;
				}
				if (destinationLayer != ownerLayer)
				{
					RefreshDataSource();
					return;
				}
				int newIndex = tl.GetNodeIndex(sourceNode);
				// The number mapper is reordered if it has items; otherwise the string mapper is.
				// A layer with neither keeps its order and only has the tree refreshed.
				if (ownerLayer.NumberColourMapper.Items.Count > 0)
				{
					ownerLayer.NumberColourMapper.Items.Remove(themeItem);
					ownerLayer.NumberColourMapper.Items.Insert(newIndex, themeItem);
				}
				else if (ownerLayer.StringColourMapper.Count > 0)
				{
					ownerLayer.StringColourMapper.Remove(themeItem);
					ownerLayer.StringColourMapper.Insert(newIndex, themeItem);
				}
				RefreshDataSource();
				tlMain.FocusedNode = e.Node;  //ensure the dragged node stays selected
				_Manager.RefreshScenes();
				return;
			}
			RefreshDataSource();
		}


		/// <summary>
		/// Only layer and theme-item nodes can be dragged; the drag is refused for any other node.
		/// </summary>
		private void tlMain_BeforeDragNode(object sender, DevExpress.XtraTreeList.BeforeDragNodeEventArgs e)
		{
			if (!(e.Node.GetValue(tlcItem) is Layer) && !(e.Node.GetValue(tlcItem) is LayerThemeItem))
			{
				e.CanDrag = false;
				return;
			}
		}

		private void tlMain_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = true;
		}

		private void tlMain_ShowCustomizationForm(object sender, EventArgs e)
		{
			// Finds the open form titled "Customization" and keeps it above other windows.
			foreach (Form form in Application.OpenForms)
			{
				if (form.Text == "Customization") //check whether Customization Form really appears
				{
					form.TopMost = true;
					return;
				}
			}
		}

		/// <summary>
		/// Fills the shared combo editors each time an editor opens, so the lists always match the
		/// focused layer. Rows that are not layers can only edit the default colour column.
		/// </summary>
		private void tlMain_ShowingEditor(object sender, CancelEventArgs e)
		{
			Layer layer = tlMain.FocusedNode.GetValue(tlcItem) as Layer;
			if (layer == null)
			{
				if (tlMain.FocusedColumn != tlcDefaultColour)
					e.Cancel = true;
				return;
			}

			if (tlMain.FocusedColumn == tlcLabelColumn)
			{
				repCbColumns.Items.Clear();
                DataSourceComputedValue dsComputedValue = new DataSourceComputedValue(layer);
				// The leading empty entry lets the user clear the label, colour or image
				// expression.
				repCbColumns.Items.Add("");
				repCbColumns.Items.AddRange(dsComputedValue.PossibleExpressions().ToArray());
			}
			else if (tlMain.FocusedColumn == tlcColourColumn)
			{
                repCbColumns.Items.Clear();
                DataSourceComputedValue dsComputedValue = new DataSourceComputedValue(layer);
                repCbColumns.Items.Add("");
				repCbColumns.Items.AddRange(dsComputedValue.PossibleExpressions().ToArray());
			}
			else if (tlMain.FocusedColumn == tlcImageColumn)
			{
                repCbColumns.Items.Clear();
                DataSourceComputedValue dsComputedValue = new DataSourceComputedValue(layer);
                repCbColumns.Items.Add("");
				repCbColumns.Items.AddRange(dsComputedValue.PossibleExpressions().ToArray());
			}
			else if (tlMain.FocusedColumn == tlcTheme)
			{
				repCbTheme.Items.Clear();
				foreach (var theme in layer.Themes)
				{
					repCbTheme.Items.Add(theme.Name);
				}
			}
			else if (tlMain.FocusedColumn == tlcDescription)
			{
				if (!allowEditDescription)
					e.Cancel = true;
			}
		}

		/// <summary>
		/// Writes the picked expression into the property that matches the focused column. Choosing
		/// the empty entry stores an empty string.
		/// </summary>
		private void repCbColumns_EditValueChanged(object sender, EventArgs e)
		{
			if (tlMain.FocusedColumn == tlcLabelColumn)
			{
				this.SelectedLayer.TextColumn = tlMain.EditingValue.ToString();
			}
			else if (tlMain.FocusedColumn == tlcColourColumn)
			{
				this.SelectedLayer.ColourColumn = tlMain.EditingValue.ToString();
			}
			else if (tlMain.FocusedColumn == tlcImageColumn)
			{
				this.SelectedLayer.ImageColumn = tlMain.EditingValue.ToString();
			}
            _Manager.RefreshScenes();
        }

		private void repCbTheme_EditValueChanged(object sender, EventArgs e)
		{
			Layer layer = SelectedLayer;
			if (layer == null)
				return;
			// The theme is looked up by the name picked in the combo. If no theme has that name,
			// nothing changes. Otherwise the source, the theme, the tree and the scenes are all
			// refreshed in turn.
			LayerTheme theme = layer.Themes[tlMain.EditingValue.ToString()];
			if (theme == null)
				return;
			layer.CurrentTheme = theme;
            layer.RefreshSource();
            layer.UpdateTheme();
            RefreshData();
            _Manager.RefreshScenes();
        }

		private void repTransparency_EditValueChanged(object sender, EventArgs e)
		{
			Layer layer = SelectedLayer;
			if (layer == null)
				return;
			// The editor's integer is divided by 10, so 7 becomes a Transparency of 0.7f.
			layer.Transparency = (int)(tlMain.EditingValue) / 10.0f;
			_Manager.RefreshScenes();
		}

		/// <summary>
		/// Shows every selected layer and theme item. Each layer that owns a changed theme item has
		/// its source refreshed, and the filtered-changed event fires only when a theme item was
		/// involved. SetAllChecks then brings the tree's check boxes in line.
		/// </summary>
		private void checkAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (tlMain.Selection.Count > 0)
            {
                var changedLayers = new List<Layer>();
                // Works on a copy of the selection, so the loop does not run over the live
                // collection while visibility changes.
                List<TreeListNode> selectedNodes = new List<TreeListNode>(tlMain.Selection.Cast<TreeListNode>());
				foreach (TreeListNode node in selectedNodes)
				{
					Layer layer = node.GetValue(tlcItem) as Layer;
					if (layer != null)
					{
						layer.Visible = true;
					}
					else
					{
						LayerThemeItem theme = node.GetValue(tlcItem) as LayerThemeItem;
						if (theme != null)
						{
							theme.Visible = true;
                            // A layer is added once for each of its selected theme items, so its
                            // RefreshSource can run more than once.
                            changedLayers.Add(theme.Layer);
                        }
					}
				}
                foreach(var layer in changedLayers)
                {
                    layer.RefreshSource();
                }
				_Manager.RefreshScenes();
				if (changedLayers.Count > 0)
					_Manager.FireFilteredChanged();
				SetAllChecks();
			}
		}

		/// <summary>
		/// The hide counterpart of the command above: it applies the same rules, but sets Visible
		/// to false.
		/// </summary>
		private void uncheckAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (tlMain.Selection.Count > 0)
			{
                var changedLayers = new List<Layer>();
 				foreach (TreeListNode node in tlMain.Selection)
				{
					Layer layer = node.GetValue(tlcItem) as Layer;
					if (layer != null)
						layer.Visible = false;
					else
					{
						LayerThemeItem theme = node.GetValue(tlcItem) as LayerThemeItem;
						if (theme != null)
						{
							theme.Visible = false;
							changedLayers.Add(theme.Layer);
						}
					}
				}
                foreach (var layer in changedLayers)
                {
                    layer.RefreshSource();
                }
                _Manager.RefreshScenes();
                if (changedLayers.Count > 0)
                    _Manager.FireFilteredChanged();
				SetAllChecks();
			}
		}

		/// <summary>
		/// Removes every selected layer except system layers; other node types are skipped without
		/// notice. The first prompt confirms the removal, and a second one appears only if some
		/// top-level layer has unsaved changes.
		/// </summary>
		private void removeAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (_Layers.IsReadOnly)
			{
				MessageBox.Show("This layerset is readonly");
				return;
			}
			if (tlMain.Selection.Count > 0)
			{
				if (MessageBox.Show("Are you sure you want to remove all selected layers?", "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;
                List<Layer> layersToRemove = new List<Layer>();
                bool hasModified = false;
				foreach (TreeListNode node in tlMain.Selection)
				{
					Layer layer = node.GetValue(tlcItem) as Layer;
					if ((layer != null) && (!layer.IsSystem))
					{
						if ((layer.ParentSet == _Manager.LayerSet) && layer.IsModified())
							hasModified = true;
						layersToRemove.Add(layer);
					}
				}
				if (hasModified && MessageBox.Show("Some layers have unsaved changes, are you sure you want to remove them without saving the changes?", "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;
				// The try wraps the whole loop, so an error stops the removal of any layers still
				// left. Scenes are refreshed either way.
				try
				{
					foreach (var layer in layersToRemove)
					{
						if (layer.ParentSet != null)
							layer.ParentSet.Remove(layer, true);
						layer.Dispose();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Error removing layers: " + ex.Message);
				}
				_Manager.RefreshScenes();
			}
		}

        /// <summary>
        /// After confirmation, clears the data of every selected layer. Theme items in the
        /// selection are ignored. Scenes and the data source are refreshed even when nothing was
        /// selected.
        /// </summary>
        private void reloadAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tlMain.Selection.Count > 0)
            {
                if (MessageBox.Show(
                    this, "Are you sure you want to reload all these layers. " +
                    "Any unsaved data changes will be lost?", "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                    return;
                var layers = new List<Layer>();
                foreach (TreeListNode node in tlMain.Selection)
                {
                    Layer layer = node.GetValue(tlcItem) as Layer;
                    if (layer != null)
                        layers.Add(layer);
                }
                foreach (Layer layer in layers)
                {
                    layer.ClearData();
                }
            }
            _Manager.RefreshScenes();
            this.RefreshDataSource();
        }

	private void expandToolStripMenuItem_Click(object sender, EventArgs e)
	{//expand all selected nodes and their children
		// Expands each selected node together with all of its descendant nodes.
		foreach (TreeListNode node in tlMain.Selection)
		{
			node.ExpandAll();
		}
	}
	}
}

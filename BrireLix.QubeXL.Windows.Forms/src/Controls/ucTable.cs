/*
 * Hosts the editor for one Table, with tabs for its columns grid, its table script, its
 * calculation-group row scripts and its documentation. The Table setter fills every tab from the
 * object, and edits flow back through Leave, TextChanged and CheckedChanged handlers that write
 * straight into _Table. The two script tabs each have an expression run, and the row tab also runs
 * the whole program; these await a background task while their buttons and editor are disabled,
 * and report the result or the exception message in a label. The selected item of cboRowSet names
 * the current TableRow, which GetTableRow looks up for row edits, runs, renames and deletes. Table
 * must be assigned before Load and before any handler runs, because most of them use _Table
 * without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;

using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Forms;

using Veldevik.Editor;

using BrireLix.QubeXL.Windows.Forms.Scripting;
using Veldevik.Editor.TextSource;

namespace BrireLix.QubeXL.Windows.Forms.Controls
{
	public partial class ucTable : UserControl, BusyCheckControl, IDisposable
    {
		/// <summary>
		/// The table being edited. It is replaced only through the Table property, which also
		/// refreshes every tab.
		/// </summary>
		private Table _Table;
        /// <summary>
        /// Tree node whose column 1 shows the table name; tbTableName_Leave writes the new name
        /// into it, so it must be set before a rename.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode _TreeNode;

		public ucTable()
		{
			
			InitializeComponent();

			// The Type column edits through a combo listing the keys of Column.TypeNameMap.
			repoType.Items.AddRange(Column.TypeNameMap.Select(item => item.Key).ToArray());

            // Each editor gets a JavaScript lexer built from a dictionary that binds one name to a
            // fresh object: "ws" to an empty Table for the table script, "row" to a new Row for
            // row scripts.
            InitializeEditors();

            // The Format lookup lists ucColumnEdit.FormatItems, and uses each item's Name both as
            // the shown text and as the value stored in the column's Format field.
            repoFormat.DataSource = ucColumnEdit.FormatItems;
            repoFormat.DisplayMember = "Name";
            repoFormat.ValueMember = "Name";
            repoFormat.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
		}

        private void InitializeEditors()
        {
            webResults.Lexer = ScriptEditHelpers.GetJSParser(new Dictionary<string, object>() { ["ws"] = new global::QubeXL.Objects.Table(string.Empty) });
            // Every keystroke in the table script editor is copied into _Table.Script.Code, so the
            // model always holds the editor's current text.
            webResults.TextChanged += TableScriptCode_TextChanged;

            tableRowEditor.Lexer = ScriptEditHelpers.GetJSParser(new Dictionary<string, object>() { ["row"] = new global::QubeXL.Objects.Row() });
            tableRowEditor.TextChanged += tableRowEditor_TextChanged;
        }

		private void xtraTabControl1_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
		{
		}
		private void ucTable_Load(object sender, EventArgs e)
		{
			// The default file names are built from _Table.Name, so Load fails unless Table was
			// set first.
			ScriptEditHelpers.SetEditorMenus(webResults, "show_script_syntax_Highlighting_table", "Javascript (QubeXL Functions)", _Table.Name + "_table_script.js", null);
			ScriptEditHelpers.SetEditorMenus(tableRowEditor, "show_script_syntax_Highlighting_table", "Javascript (QubeXL Functions)", _Table.Name + "_row_script.js", null);
		}
		public Table Table
		{
			get { return _Table; }
			set
			{
				_Table = value;
				// Assigning null only stores it and leaves the controls showing the previous
				// table.
				if (_Table != null)
				{
					tbTableName.Text = _Table.Name;
                    tbTableSource.Text = _Table.Source;
					gridControl.DataSource = _Table.Columns;

					webResults.Text = _Table.Script.Code;

                    // The combo is rebuilt from the CalculationGroup of each TableRow. Setting
                    // SelectedIndex to 0 raises SelectedIndexChanged, which loads that group's
                    // code into tableRowEditor.
                    cboRowSet.Properties.Items.Clear();
                    cboRowSet.Properties.Items.AddRange(_Table.TableRows.Values.Select(item => item.CalculationGroup).ToArray());
                    cboRowSet.SelectedIndex = 0;

					documentation.Documentable = _Table;

					// Both editors take completions from the parent model and this table, but
					// drag-drop of code is enabled here only for the table script; row editors get
					// it on each group change.
					ScriptEditHelpers.SetEditorCompletions(webResults, _Table.Parent.Model, null, _Table, null);
                    ScriptEditHelpers.EnableCodeDragDrop(webResults, _Table);

                    ScriptEditHelpers.SetEditorCompletions(tableRowEditor, _Table.Parent.Model, null, _Table, null);

                    // The saved column layout is restored before the read-only state is applied to
                    // the grid.
                    this.RestoreLayout();

                    // The columns grid is read-only while the table is flagged read-only or while
                    // a table grid window for this same table is open.
                    this.gridView2.OptionsBehavior.ReadOnly = _Table.ReadOnly || FindFormOpen();
				    checkBoxReadOnly.Checked = _Table.ReadOnly;
				}
			}
		}
        /// <summary>
        /// Returns true when any open frmTableRowSet has this exact Table instance as its Table.
        /// </summary>
        bool FindFormOpen()
        {
		    foreach (Form tableGridForm in System.Windows.Forms.Application.OpenForms)
		    {
		        if (tableGridForm is frmTableRowSet rs && rs.Table == _Table)
		            return true;
		    }

		    return false;
        }

		/// <summary>
		/// Write-only. Details selects the Columns tab, Code selects Table Script and Documentation
		/// selects the documentation tab; any other value leaves the current tab selected.
		/// </summary>
		public DisplayType DisplayType
		{
			set
			{
				switch (value)
				{
					case DisplayType.Details:
						xtraTabControl1.SelectedTabPage = xtraTabPage1;
						break;
					case DisplayType.Code:
						xtraTabControl1.SelectedTabPage = scriptTab;
						break;
					case DisplayType.Documentation:
						xtraTabControl1.SelectedTabPage = docTable;
						break;
				}
			}
		}
        /// <summary>
        /// A null value is ignored. Otherwise the Rows tab is shown and the named group is
        /// selected, which loads its code through cboRowSet_SelectedIndexChanged.
        /// </summary>
        public string CalculationGroup
        {
            set
            {
                if (value != null)
                {
                    this.xtraTabControl1.SelectedTabPage = this.rowsTab;
                    this.cboRowSet.SelectedItem = value;
                }
            }
        
        }

		~ucTable()
		{
			// Because the value is null, the setter only clears _Table and touches no controls.
			Table = null;
		}

		public void RefreshData()
		{
			gridControl.RefreshDataSource();
		}
		/// <summary>
		/// Shows the wait form. When the sender is a Column, the description names it by its
		/// parent's name and its own name joined with a dot; for any other sender the name part is
		/// empty.
		/// </summary>
		private void seconds_CalcWaitProgress(object sender, EventArgs e)
		{
			splashScreenManager1.ShowWaitForm();
			string objname = string.Empty;
			Column c = sender as Column;
			if (c != null)
			{
				objname = " \"" + c.Parent.Name + "." + c.Name;
			}
			splashScreenManager1.SetWaitFormDescription("Waiting for " + objname + " to calculate...");
		}

		private void seconds_CalcProgress(object sender, EventArgs e)
		{
			// The wait form is closed only if it is showing, so calling this without a prior wait
			// is harmless.
			if (splashScreenManager1.IsSplashFormVisible)
				splashScreenManager1.CloseWaitForm();
		}

		public DevExpress.XtraTreeList.Nodes.TreeListNode TreeNode
		{
			get { return _TreeNode; }
			set { _TreeNode = value; }
			
		}
		/// <summary>
		/// True while the table script is calculating. Otherwise it is true only if any TableRow
		/// script is calculating.
		/// </summary>
		public bool Isbusy
		{
			get
			{
				if (_Table.Script.CalculationState != Script.CalculationStateEnum.Calculating)
					return _Table.TableRows.Values.Any(row => row.Script.CalculationState == Script.CalculationStateEnum.Calculating);

				return true;
			}
		}

		private void gridView2_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			// Any edit to a column cell marks the table as needing a new compile before its next
			// run.
			_Table.MarkNeedsCompile();
		}

		private void gridView2_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
		{

			// Only row menus are extended. "Open Table Grid" opens a modeless frmTableRowSet for
			// this table, which makes FindFormOpen true while it stays open.
			if (e.MenuType == GridMenuType.Row)
			{
				e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Open Table Grid", (s, ev) =>
				{
					frmTableRowSet frm = new frmTableRowSet { Table = _Table };
					frm.Show();
				}, ImageResources.GetBitmap17()));

				// "Delete column" is offered only on cells outside the Name column, and it first
				// asks for confirmation.
				if (e.HitInfo != null && e.HitInfo.Column != null && e.HitInfo.Column.FieldName != "Name")
				{
					e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Delete column", (s, ev) =>
					{
						if (MessageBox.Show("Are you sure you want to delete this column?", "Objects", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
						{

						}
					}, ImageResources.GetBitmap14()));
				}
			}
		}
		/// <summary>
		/// Runs the table script editor's text as one expression. The model's calculation is reset
		/// first, the cancel button is shown and the run button and editor are disabled until the
		/// finally block.
		/// </summary>
		private async void btnRun_Click(object sender, EventArgs e)
		{
			try
			{
				_Table.Parent.Model.ResetCalculation();

				cmdOutputTSDef.Visible = true;
				cmdCancelCalc1.Enabled = false;
				
				webResults.Enabled = false;

				labelCacheData.ForeColor = SystemColors.ControlText;
				labelCacheData.Text = "Compiling...";
				_Table.Script.Compile();
				// ThisTable is set on the execution context after Compile and before the
				// expression is evaluated.
				_Table.Script.ExeContext.ThisTable = _Table;
			    object results = null;
				_Table.Parent.Model.StartTiming(_Table.Name);
				// The evaluation runs on a pool thread so the UI stays responsive; the handler
				// resumes on the UI thread to update the label.
				await Task.Factory.StartNew(() =>
				{
					results = _Table.Script.EvaluateExpression(webResults.Text);
				});

				_Table.Parent.Model.EndTiming(_Table.Name);

				labelCacheData.ForeColor = SystemColors.ControlText;
				// The time shown is LastCalculateMilliseconds, read after EndTiming for this table
				// has run.
				labelCacheData.Text = "Result: " + (results == null ? "null" : results.ToString()) + " in " +
				                      Model.MilliSecondsToDisplay(_Table.Parent.Model.LastCalculateMilliseconds);
			}
			catch (Exception ex)
			{
				// A compile or evaluation error replaces the result text with the message in red;
				// the finally block re-enables the controls in both cases.
				labelCacheData.Text = ex.Message;
				labelCacheData.ForeColor = Color.Red;
				webResults.Focus();
			}
			finally
			{
				cmdOutputTSDef.Visible = false;
				cmdCancelCalc1.Enabled = true;
				
				webResults.Enabled = true;
			}
		}

		private void TableScriptCode_TextChanged(object sender, EventArgs e)
		{
			_Table.Script.Code = webResults.Text;
		}

		void cmdCancelCalc1_Click(object sender, EventArgs e)
		{
			// Cancellation is requested on the whole model, not only on this table.
			_Table.Parent.Model.CancelCalculation();
			labelCacheData.Text = "Cancel Waiting for Calculation.";
		}

        /// <summary>
        /// Runs the selected calculation group's program against one row. The row is chosen by the
        /// spinner: a value of 2 gives _Table.Rows[2], the third row.
        /// </summary>
        private async void cmdCalcTable_Click(object sender, EventArgs e)
        {
			try
			{
                TableRow tableRow = GetTableRow();
                if (tableRow == null)
                    return;

                _Table.Parent.Model.ResetCalculation();

				cmdCancelCalc.Visible = true;
				cmdNewRow.Enabled = false;
				cmdCalcTable.Enabled = false;
				
				tableRowEditor.Enabled = false;

                spnWaterFall.Enabled = false;

                labelRowCacheData.ForeColor = SystemColors.ControlText;
				labelRowCacheData.Text = "Compiling...";
                tableRow.Script.Compile();
                // The table script is marked not calculated and the row script calculating before
                // the program starts, so Isbusy reports true during the run.
                _Table.Script.CalculationState = Script.CalculationStateEnum.NotCalculated;

                tableRow.Script.ExeContext.Row = _Table.Rows[Convert.ToInt32(spnWaterFall.EditValue)];
				
				tableRow.Script.CalculationState = Script.CalculationStateEnum.Calculating;

				_Table.Parent.Model.StartTiming(_Table.Name);
				// EvaluateProgram runs the compiled row script; the expression runs below use
				// EvaluateExpression on the editor text instead.
				await Task.Factory.StartNew(() => { tableRow.Script.EvaluateProgram(); });

				_Table.Parent.Model.EndTiming(_Table.Name);
                // A failure stored on the row rather than thrown is rethrown here so the catch
                // block shows it like any other error.
                if (tableRow.CalculationException != null)
                    throw tableRow.CalculationException;

                labelRowCacheData.ForeColor = SystemColors.ControlText;
				labelRowCacheData.Text = "Calculate Complete in " + Model.MilliSecondsToDisplay(_Table.Parent.Model.LastCalculateMilliseconds);
			}
			catch (Exception ex)
			{
				labelRowCacheData.Text = ex.Message;
				labelRowCacheData.ForeColor = Color.Red;
				tableRowEditor.Focus();
			}
			finally
			{
				cmdCancelCalc.Visible = false;
				cmdNewRow.Enabled = true;
				cmdCalcTable.Enabled = true;
				tableRowEditor.Enabled = true;
                spnWaterFall.Enabled = true;
			}
        }

		/// <summary>
		/// Evaluates the row editor's text as an expression against the row picked by the spinner
		/// and shows the result without timing.
		/// </summary>
		private async void cmdRun_Click(object sender, EventArgs e)
		{
            if (GetTableRow() == null)
                return;

            try
            {
                TableRow tableRow = GetTableRow();
                if (tableRow == null)
                    return;

                _Table.Parent.Model.ResetCalculation();

                cmdCancelCalc.Visible = true;
                cmdNewRow.Enabled = false;
                cmdCalcTable.Enabled = false;
                tableRowEditor.Enabled = false;
                spnWaterFall.Enabled = false;

                labelRowCacheData.ForeColor = SystemColors.ControlText;
                labelRowCacheData.Text = "Compiling...";
                tableRow.Script.Compile();

                tableRow.Script.ExeContext.Row = _Table.Rows[Convert.ToInt32(spnWaterFall.EditValue)];
                object results = null;
                await Task.Factory.StartNew(() => { results = tableRow.Script.EvaluateExpression(tableRowEditor.Text); });
                labelRowCacheData.ForeColor = SystemColors.ControlText;
                labelRowCacheData.Text = "Result: " + (results == null ? "null" : results.ToString());
            }
            catch (Exception ex)
            {
                labelRowCacheData.Text = ex.Message;
                labelRowCacheData.ForeColor = Color.Red;
                tableRowEditor.Focus();
            }
            finally
            {
                cmdCancelCalc.Visible = false;
                cmdNewRow.Enabled = true;
                cmdCalcTable.Enabled = true;
                tableRowEditor.Enabled = true;
                spnWaterFall.Enabled = true;
            }
		}

		private void tableRowEditor_TextChanged(object sender, EventArgs e)
		{
			// Row editor text is written into the selected group's script, so the selection must
			// point at an existing group.
			GetTableRow().Script.Code = tableRowEditor.Text;
		}

		void cmdCancelCalc_Click(object sender, EventArgs e)
		{
			_Table.Parent.Model.CancelCalculation();
			labelRowCacheData.Text = "Cancel Waiting for Calculation.";
		}
        private TableRow GetTableRow()
        {
            // The selected combo text is used as the key into TableRows, so combo items and group
            // names have to stay in step.
            return _Table.TableRows[cboRowSet.SelectedItem.ToString()];
        }

		private void cmdNewRowSet_Click(object sender, EventArgs e)
		{
			
                // Prompts for a name, passing the existing group names. A null result leaves the
                // table and combo unchanged.
                string result = frmPromptName.Prompt("New Row Set","Enter a New Row Set name: ", _Table.TableRows.Values.Select(item => item.CalculationGroup).ToArray(), true);
                if (result != null)
                {
                    TableRow row = new TableRow(_Table);
                    row.CalculationGroup = result;
                    _Table.TableRows.Add(row);
                    cboRowSet.Properties.Items.Add(result);
                    // The new group is added last in the combo and selected, which loads its empty
                    // code into the row editor.
                    cboRowSet.SelectedIndex = cboRowSet.Properties.Items.Count - 1;
                }
			
		}

		private void cmdDeleteRow_Click(object sender, EventArgs e)
		{
		    TableRow tableRow = GetTableRow();
            if (tableRow == null)
                return;

            // At least one TableRow is always kept, so the combo always has an item to fall back
            // on.
            if (_Table.TableRows.Count == 1)
            {
                MessageBox.Show("You cannot delete the only row.");
                return;
            }

		    if (MessageBox.Show(
		            "Are you sure you want to delete row '" + tableRow.CalculationGroup,
		            "QubeXL Table Row Deletion", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) ==
		        DialogResult.Yes)
		    {
                string name = cboRowSet.SelectedItem.ToString();
		        // The group is removed by name from both the table and the combo, then the first
		        // remaining group is selected.
		        _Table.TableRows.Remove(name);
		        cboRowSet.Properties.Items.Remove(name);
		        cboRowSet.SelectedIndex = 0;
		    }
		}

		private void cmdRenameRowSet_Click(object sender, EventArgs e)
		{
		    TableRow tableRow = GetTableRow();
            if (tableRow == null)
                return;
          
			string result = frmPromptName.Prompt("Rename Row Set", tableRow.CalculationGroup, _Table.TableRows.Values.Select(item => item.CalculationGroup).ToArray(), true);
			if (result != null)
			{
			    // The table's key and the combo item are both renamed, and the combo item is
			    // replaced at the same index so the selection stays put.
			    _Table.TableRows.Rename(tableRow.CalculationGroup, result);
                cboRowSet.Properties.Items[cboRowSet.SelectedIndex] = result;
			}
		}

		private void cboRowSet_SelectedIndexChanged(object sender, EventArgs e)
		{
			
            TableRow row = GetTableRow(); 
            if (row != null)
            {
                // Each group change reloads the editor and points drag-drop at the newly selected
                // row.
                tableRowEditor.Text = row.Script.Code;
                ScriptEditHelpers.EnableCodeDragDrop(tableRowEditor, row);
            }
		}
		private void gridView2_GotFocus(object sender, EventArgs e)
		{
			// Read-only is checked again on focus, because a table grid window may have been
			// opened or closed since the table was loaded.
			gridView2.OptionsBehavior.ReadOnly = _Table.ReadOnly || FindFormOpen();
		}

		/// <summary>
		/// The key is a constant, so every ucTable saves and restores the same column layout.
		/// </summary>
		private string GetLayoutFile() { return "Columns"; }

        public void SaveLayout()
        {
            gridView2.SaveLayoutToRegistry(GetLayoutFile());
        }

        public void RestoreLayout()
        {
            // Holding Shift while a table loads skips the restore; a failed restore is ignored and
            // the current layout stays.
            if (System.Windows.Forms.Control.ModifierKeys != Keys.Shift)
            {
                try
                {
                    gridView2.RestoreLayoutFromRegistry(GetLayoutFile());
                }
                catch 
                {
                }
            }
        }

		private void xtraTabControl1_CustomHeaderButtonClick(object sender, DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventArgs e)
		{
			// Header buttons are told apart by caption: LoadCol and SaveCol read and write the
			// column layout as XML, and Excel exports the columns grid.
			if (e.Button.Caption == "LoadCol")
			{
				OpenFileDialog ofd = new OpenFileDialog
				{
					Title = "Open Layout",
					DefaultExt = ".xml",
					Filter = "Layout xml files (*.xml)|*.xml",
				};
				if (ofd.ShowDialog() == DialogResult.OK)
				{
					// The stream is disposed in the finally block even when restoring the layout
					// throws.
					FileStream f = System.IO.File.OpenRead(ofd.FileName);
					try
					{
						gridView2.RestoreLayoutFromStream(f);
					}
					catch (Exception exc)
					{
						MessageBox.Show("error:" + exc.Message, "Error Loading", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					finally
					{
						f.Dispose();
					}

				}
			}
			else if (e.Button.Caption == "SaveCol")
			{
				SaveFileDialog ofd = new SaveFileDialog
				{
					Title = "Save Layout As",
					DefaultExt = ".xml",
					Filter = "Layout xml files (*.xml)|*.xml",
				};
				if (ofd.ShowDialog() == DialogResult.OK)
				{
					FileStream f = System.IO.File.Create(ofd.FileName);
					try
					{
						gridView2.SaveLayoutToStream(f);
					}
					catch (Exception exc)
					{
						MessageBox.Show("error:" + exc.Message, "Error Saving", MessageBoxButtons.OK,
										MessageBoxIcon.Warning);
					}
					finally
					{
						f.Dispose();
					}
				}
			}
			else if (e.Button.Caption == "Excel")
			{
				SaveFileDialog ofd = new SaveFileDialog
				{
					Title = "Save to Excel",
					DefaultExt = ".xlsx",
					Filter = "Excel xml files (*.xlsx)|*.xlsx",
				};
                ofd.FileName = _Table.Name + ".xlsx";
				if (ofd.ShowDialog() == DialogResult.OK)
				{
				    try
				    {
				        gridView2.ExportToXlsx(ofd.FileName);
				        // The exported file is reopened as a workbook so the header cells can be
				        // added and then saved over the same file.
				        DevExpress.Spreadsheet.Workbook wb = new DevExpress.Spreadsheet.Workbook();
				        wb.LoadDocument(ofd.FileName);
				        wb.Worksheets[0].Name = "QubeXL";
				        // Four rows are inserted at the top, so the grid's header row moves from
				        // row 1 to row 5, and A1 to B3 stay free for the table name and source.
				        wb.Worksheets[0].Rows.Insert(0,4);
				        wb.Worksheets[0].Cells["A1"].Value = "Table";
				        wb.Worksheets[0].Cells["B1"].Value = _Table.Name;
				        wb.Worksheets[0].Cells["B2"].Value = "Source";
				        wb.Worksheets[0].Cells["B3"].Value = _Table.Source;
				        wb.SaveDocument(ofd.FileName);
				    }
					catch (Exception se)
					{
                        MessageBox.Show("error:" + se.Message, "Error Exporting", MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
					
					}
				}
			}
		}

		private void tbTableName_Leave(object sender, EventArgs e)
		{
			if (_Table == null) return;
			
			try
			{
                // Setting the name may throw; the message is shown and focus returns to the box so
                // the user can correct it.
                _Table.Name = tbTableName.Text;
                
                
                // Column 1 of the tree node is updated only after the name is accepted.
                TreeNode.SetValue(1, _Table.Name);
			}
			catch (Exception ex)
			{
                MessageBox.Show("Error casting grid's from data to object, cannot change from " + ex.Message);
				tbTableName.Focus();
			}

		}

		private void tbTableSource_Leave(object sender, EventArgs e)
		{
			if (_Table == null) return;

				_Table.Source = tbTableSource.Text;

		}
		public void Highlight(string text, System.Text.RegularExpressions.Regex regex)
		{
            // With null text every match of the regex is highlighted; otherwise the next plain
            // match of the text is found.
            if (text == null)
            {
                webResults.HighlightAll(text, SearchOptions.RegularExpressions, regex);
            }
            else
            {
                webResults.Find(text, SearchOptions.None, regex);
            }
		}

        /// <summary>
        /// Copies the check box into the table, then applies read-only to the script editor, the
        /// columns grid, the documentation and the name box.
        /// </summary>
        private void checkBoxReadOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (_Table != null)
                _Table.ReadOnly = checkBoxReadOnly.Checked;
            webResults.ReadOnly = _Table.ReadOnly;
            this.gridView2.OptionsBehavior.ReadOnly = _Table.ReadOnly;
            documentation.ReadOnly = _Table.ReadOnly;
            tbTableName.ReadOnly = _Table.ReadOnly;
        }
	}
}

/*
 * Edits a FieldList that maps source fields to target names in a grid. Side buttons add suggested
 * fields, reset the list, and remove or reorder rows, and check boxes are tied to three list
 * flags. Assigning TargetFields binds the grid and fills the source column's combo box with
 * expressions from the list's data source. It then copies the flags into the controls and adds
 * suggested fields. AddPossibleFields walks the source fields, skips geometry and takes a free
 * target name from PossibleNames. Focus changes decide which row buttons are enabled, and each
 * edit is followed by RefreshDataSource so the grid shows the changed list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.Controls
{
	public class ucColumnMap: UserControl
	{
		/// <summary>
		/// Null until TargetFields is assigned. The check box handlers and ValidateFields read it
		/// directly.
		/// </summary>
		private FieldList targetFields = null;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn sourceFieldColumn;
		private DevExpress.XtraGrid.Columns.GridColumn targetFieldColumn;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox expressionComboBox;
		private Panel sidePanel;
		private DevExpress.XtraEditors.SimpleButton addButton;
		private DevExpress.XtraEditors.SimpleButton resetButton;
		private DevExpress.XtraEditors.SimpleButton moveDownButton;
		private DevExpress.XtraEditors.SimpleButton moveUpButton;
		private DevExpress.XtraEditors.SimpleButton removeButton;
		private DevExpress.Utils.ToolTipController toolTipController;
		private DevExpress.XtraGrid.Columns.GridColumn primaryKeyColumn;
		private CheckBox saveOnlySelectedCheckBox;
		private CheckBox saveOnlyVisibleCheckBox;
		private CheckBox updateLayerCheckBox;

		public ucColumnMap()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public FieldList TargetFields
		{
			get { return targetFields;}
			set
			{
				this.targetFields = value;
				// The grid shows the list's Field objects themselves, which is why the handlers
				// below can cast GetRow results to Field.
				this.gridControl.DataSource = value;

				// The expression list is cleared before the null check, so setting null also
				// empties the combo box.
				expressionComboBox.Items.Clear();

				if (targetFields==null)
					return;

				foreach (string item in new BrireLix.Spatial.VU.DataSourceComputedValue(targetFields.DataSource).PossibleExpressions())
				{
					expressionComboBox.Items.Add(item);
				}

				addButton.Enabled = targetFields.AllowNew;

				// Setting Checked raises CheckedChanged when the value changes, and those handlers
				// write the same value back into targetFields.
				saveOnlySelectedCheckBox.Checked = targetFields.SaveOnlySelected;
				saveOnlyVisibleCheckBox.Checked = targetFields.SaveOnlyVisible;

				updateLayerCheckBox.Checked = targetFields.UpdateLayer;
				updateLayerCheckBox.Enabled = targetFields.AllowUpdateLayer;

				// Suggested fields are added whenever a field list is assigned, but only when the
				// list allows new fields.
				AddPossibleFields();
			}
		}

		public bool ShowPrimaryKey
		{
			get { return primaryKeyColumn.Visible; }
			set { primaryKeyColumn.Visible = value; }
		}

		private void OnCellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			// If the first column changed and the target is empty, use the source name
			if (e.Column.AbsoluteIndex==0)
			{
				Field f = gridView.GetRow(e.RowHandle) as Field;
				// Only an empty target is filled in, so a null target or one that is already set
				// is left alone.
				if (f!=null && f.TargetField==string.Empty)
				{
					f.TargetField	= f.SourceField;
				}
			}
		}

		private void OnRowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
		{
			Field f = gridView.GetRow(e.RowHandle) as Field;
			if (f!=null && !f.TargetEditable)
			{
				// Rows with a target that cannot be edited are shown in bold.
				e.Appearance.FontStyleDelta	= System.Drawing.FontStyle.Bold;
			}
		}

		private void OnFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			Field f = gridView.GetRow(e.FocusedRowHandle) as Field;
			// When the focused row is not a Field, the else branch disables remove, move up and
			// move down.
			if (f!=null)
			{
				removeButton.Enabled	= f.TargetEditable && targetFields.AllowRemove;
				// Move down checks only the focused row. OnMoveDownClicked itself stops at the
				// last index.
				moveDownButton.Enabled = f.TargetEditable && targetFields.AllowEdit;

				if (f.TargetEditable)
				{
					// A row can move up only when it is editable and the row above is editable
					// too. This keeps non-editable rows fixed in place at the top of the list.
					if (e.FocusedRowHandle>0)
					{
						Field f2 = gridView.GetRow(e.FocusedRowHandle-1) as Field;
						if (f2!=null && f2.TargetEditable)
						{
							moveUpButton.Enabled	= true;
						}
						else
							moveUpButton.Enabled	= false;
					}
					else
						moveUpButton.Enabled	= false;
				}
				else
					moveUpButton.Enabled	= false;
			}
			else
			{
				removeButton.Enabled	= false;
				moveUpButton.Enabled	= false;
				moveDownButton.Enabled	= false;
			}
		}

		public bool ValidateFields()
		{
			// On failure the error is shown and the grid focuses the row at ValidationErrorIndex.
			// This method assumes TargetFields has been set.
			if (!targetFields.Validate())
			{

				MessageBox.Show(targetFields.ValidationError);
				// ValidationErrorIndex is used directly as a grid row handle, so it must match the
				// list order.
				gridView.FocusedRowHandle = targetFields.ValidationErrorIndex;
				return false;
			}
			
			return true;
		}

		private void OnResetClicked(object sender, System.EventArgs e)
		{
			ResetFields();
		}

		private void ResetFields()
		{
			if (targetFields!=null)
			{
				// Reset comes before SetDefaults so that defaults are applied to the cleared list.
				targetFields.Reset();
				targetFields.SetDefaults();
				// RefreshDataSource makes the grid show the changes made to the list in place.
				gridControl.RefreshDataSource();
			}
		}

		private void OnAddClicked(object sender, System.EventArgs e)
		{
			AddPossibleFields();
		}

		private static string StripPrefix(string e)
		{
			// Cuts the text after the first backslash, skipping that backslash and one more
			// character. For example, "A\ B" becomes "B". Text without a backslash comes back
			// unchanged.
			int	pos = e.IndexOf("\\");
			if (pos>=0)
				return e.Substring(pos+2);
			else
				return e;
		}

		/// <summary>
		/// Example with maxLength 0: base "ID" yields "ID", "ID_1", "ID_2" and so on, with no
		/// shortening.
		/// </summary>
		public static IEnumerable<string> PossibleNames(string baseName, int maxLength)
		{
			// The first candidate is the trimmed base name, and later ones add "_1", "_2" and so
			// on to the untrimmed name. The sequence never ends, so a caller must stop on its own.
			yield return baseName.Trim();
			int i = 1;
			while (true)
			{
				string p	= baseName + "_" + i;
				// A maxLength of zero or less turns the shortening off.
				if (maxLength > 0 && p.Length > maxLength)
				{
					// Shortens the base name so "_" plus the counter still fits in maxLength. For
					// example, base "ROADNAME", maxLength 8 and i 12 give "ROADN_12". Only
					// candidates with a counter are shortened, never the first bare name.
					string bn	= baseName.Substring(0, maxLength - i.ToString().Length - 1);
					p = bn + "_" + i;
				}
				yield return p;
				i++;
			}
		}

		private void AddPossibleFields()
		{
			if (targetFields!=null && targetFields.AllowNew)
			{
				IList<string>	list = targetFields.SourceFields();

				for(int i=0;i<list.Count;i++)
				{
					// type starts as string, but the next lines replace it with the list's own
					// type for this source field.
					Type			type	= typeof(string);
					int				len		= targetFields.MaxLength(list[i]);
					type	= targetFields.GetType(list[i]);

					// Geometry columns are never offered as mappable fields.
					if (type == typeof(Geometry))
						continue;

					// Takes the first candidate name not already used as a target, adds the field
					// under it and stops. Running this twice therefore adds each source field
					// again under a new suffixed name.
					foreach(string value in PossibleNames(list[i], targetFields.MaxFieldnameLength))
					{
						if (!targetFields.ContainsTarget(value))
						{
							// Source names are wrapped in brackets for every data source except
							// GridZ, whose fields are used by bare name.
							if (targetFields.DataSource?.Data is GridZ)
							{
								// A length of -1 means there is no limit, so MaxLength stays
								// unset.
								if (len!=-1)
									targetFields.Add(new Field { SourceField = list[i], Type = type, TargetField = value, MaxLength = len });
								else
									targetFields.Add(new Field { SourceField = list[i], Type = type, TargetField = value });
							}
							else
							{
								if (len!=-1)
									targetFields.Add(new Field { SourceField = "["+list[i]+"]", Type = type, TargetField = value, MaxLength = len });
								else
									targetFields.Add(new Field { SourceField = "["+list[i]+"]", Type = type, TargetField = value });
							}
							// Leaves the endless name sequence once one Field has been added for
							// this source field.
							break;
						}
					}
				}

				// A single refresh after the loop shows all the added fields together.
				gridControl.RefreshDataSource();
			}
		}

		private void OnRemoveClicked(object sender, System.EventArgs e)
		{
			Field f = this.gridView.GetFocusedRow() as Field;
			if (f!=null)
			{
				// The focused Field is removed from the list by reference, and the grid catches up
				// on refresh.
				targetFields.Remove(f);
				this.gridControl.RefreshDataSource();
			}
		}

		private void OnMoveUpClicked(object sender, System.EventArgs e)
		{
			Field f = this.gridView.GetFocusedRow() as Field;
			if (f!=null)
			{
				// The position comes from the list itself, which is the index that Remove and
				// Insert work with.
				int	cur	= targetFields.IndexOf(f);
				if (cur>0)
				{
					// The row is removed and then inserted again one index lower. Focus follows it
					// so that the button states are worked out again for the moved row.
					targetFields.Remove(f);
					targetFields.Insert(cur-1,f);
					this.gridControl.RefreshDataSource();
					this.gridView.FocusedRowHandle = cur-1;
				}
			}
		}

		private void OnMoveDownClicked(object sender, System.EventArgs e)
		{
			Field f = this.gridView.GetFocusedRow() as Field;
			if (f!=null)
			{
				int	cur	= targetFields.IndexOf(f);
				// A row that is already last has nowhere to go, so nothing happens.
				if (cur<targetFields.Count-1)
				{
					targetFields.Remove(f);
					targetFields.Insert(cur+1,f);
					this.gridControl.RefreshDataSource();
					this.gridView.FocusedRowHandle = cur+1;
				}
			}
		}

		private void OnSaveOnlySelectedChanged(object sender, System.EventArgs e)
		{
			// Each check box writes its state straight into the matching list flag.
			targetFields.SaveOnlySelected = saveOnlySelectedCheckBox.Checked;
		}

		private void OnSaveOnlyVisibleChanged(object sender, System.EventArgs e)
		{
			targetFields.SaveOnlyVisible = saveOnlyVisibleCheckBox.Checked;
		}

		private void OnUpdateLayerChanged(object sender, System.EventArgs e)
		{
			targetFields.UpdateLayer = updateLayerCheckBox.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip controller, so disposing it releases that controller
			// too.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the grid fills the control and the side panel docks to the right. The
		/// columns run source, target, then primary key, and the source column is edited through
		/// the expression combo box.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.sourceFieldColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.expressionComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.targetFieldColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.primaryKeyColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this.addButton = new DevExpress.XtraEditors.SimpleButton();
			this.resetButton = new DevExpress.XtraEditors.SimpleButton();
			this.saveOnlySelectedCheckBox = new CheckBox();
			this.saveOnlyVisibleCheckBox = new CheckBox();
			this.removeButton = new DevExpress.XtraEditors.SimpleButton();
			this.updateLayerCheckBox = new CheckBox();
			this.sidePanel = new Panel();
			this.moveDownButton = new DevExpress.XtraEditors.SimpleButton();
			this.moveUpButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.expressionComboBox)).BeginInit();
			this.sidePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridControl
			// 
			this.gridControl.Cursor = Cursors.Default;
			this.gridControl.Dock = DockStyle.Fill;
			this.gridControl.EmbeddedNavigator.Margin = new Padding(6, 6, 6, 6);
			this.gridControl.Location = new System.Drawing.Point(0, 0);
			this.gridControl.MainView = this.gridView;
			this.gridControl.Margin = new Padding(6, 6, 6, 6);
			this.gridControl.Name = StringTable.alp(-136110531);
			this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.expressionComboBox});
			this.gridControl.Size = new System.Drawing.Size(1199, 632);
			this.gridControl.TabIndex = 0;
			this.gridControl.ToolTipController = this.toolTipController;
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridView});
			// 
			// gridView
			// 
			this.gridView.ActiveFilterEnabled = false;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.sourceFieldColumn,
				this.targetFieldColumn,
				this.primaryKeyColumn});
			this.gridView.DetailHeight = 646;
			this.gridView.FixedLineWidth = 4;
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = StringTable.alp(-136067206);
			this.gridView.NewItemRowText = StringTable.alp(-136110515);
			this.gridView.OptionsCustomization.AllowColumnMoving = false;
			this.gridView.OptionsCustomization.AllowColumnResizing = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
			this.gridView.OptionsCustomization.AllowSort = false;
			this.gridView.OptionsView.EnableAppearanceEvenRow = true;
			this.gridView.OptionsView.EnableAppearanceOddRow = true;
			this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView.OptionsView.ShowAutoFilterRow = true;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowViewCaption = true;
			this.gridView.ViewCaption = StringTable.alp(-136110494);
			this.gridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnRowCellStyle);
			this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
			this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCellValueChanged);
			// 
			// sourceFieldColumn
			// 
			this.sourceFieldColumn.Caption = StringTable.alp(-136110464);
			this.sourceFieldColumn.ColumnEdit = this.expressionComboBox;
			this.sourceFieldColumn.FieldName = StringTable.alp(-136110441);
			this.sourceFieldColumn.MinWidth = 37;
			this.sourceFieldColumn.Name = StringTable.alp(-136110431);
			this.sourceFieldColumn.Visible = true;
			this.sourceFieldColumn.VisibleIndex = 0;
			this.sourceFieldColumn.Width = 137;
			// 
			// expressionComboBox
			// 
			this.expressionComboBox.AutoHeight = false;
			this.expressionComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.expressionComboBox.Name = StringTable.alp(-136110410);
			// 
			// targetFieldColumn
			// 
			this.targetFieldColumn.Caption = StringTable.alp(-136110400);
			this.targetFieldColumn.FieldName = StringTable.alp(-136110377);
			this.targetFieldColumn.MinWidth = 37;
			this.targetFieldColumn.Name = StringTable.alp(-136110367);
			this.targetFieldColumn.Visible = true;
			this.targetFieldColumn.VisibleIndex = 1;
			this.targetFieldColumn.Width = 137;
			// 
			// primaryKeyColumn
			// 
			this.primaryKeyColumn.Caption = StringTable.alp(-136110346);
			this.primaryKeyColumn.FieldName = StringTable.alp(-136110848);
			this.primaryKeyColumn.MinWidth = 37;
			this.primaryKeyColumn.Name = StringTable.alp(-136110829);
			this.primaryKeyColumn.Visible = true;
			this.primaryKeyColumn.VisibleIndex = 2;
			this.primaryKeyColumn.Width = 137;
			// 
			// toolTipController
			// 
			this.toolTipController.Rounded = true;
			this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(18, 391);
			this.addButton.Margin = new Padding(6, 6, 6, 6);
			this.addButton.Name = StringTable.alp(-136110804);
			this.addButton.Size = new System.Drawing.Size(138, 42);
			this.addButton.TabIndex = 4;
			this.addButton.Text = StringTable.alp(-136110788);
			this.toolTipController.SetTitle(this.addButton, StringTable.alp(-136110788));
			this.toolTipController.SetToolTip(this.addButton, StringTable.alp(-136110782));
			this.addButton.Click += new EventHandler(this.OnAddClicked);
			// 
			// resetButton
			// 
			this.resetButton.Location = new System.Drawing.Point(18, 336);
			this.resetButton.Margin = new Padding(6, 6, 6, 6);
			this.resetButton.Name = StringTable.alp(-136110752);
			this.resetButton.Size = new System.Drawing.Size(138, 42);
			this.resetButton.TabIndex = 3;
			this.resetButton.Text = StringTable.alp(-136110735);
			this.toolTipController.SetTitle(this.resetButton, StringTable.alp(-136110735));
			this.toolTipController.SetToolTip(this.resetButton, StringTable.alp(-136110715));
			this.resetButton.Click += new EventHandler(this.OnResetClicked);
			// 
			// saveOnlySelectedCheckBox
			// 
			this.saveOnlySelectedCheckBox.AutoSize = true;
			this.saveOnlySelectedCheckBox.Location = new System.Drawing.Point(13, 6);
			this.saveOnlySelectedCheckBox.Margin = new Padding(6, 6, 6, 6);
			this.saveOnlySelectedCheckBox.Name = StringTable.alp(-136110682);
			this.saveOnlySelectedCheckBox.Size = new System.Drawing.Size(203, 29);
			this.saveOnlySelectedCheckBox.TabIndex = 8;
			this.saveOnlySelectedCheckBox.Text = StringTable.alp(-136110664);
			this.toolTipController.SetTitle(this.saveOnlySelectedCheckBox, StringTable.alp(-136110664));
			this.toolTipController.SetToolTip(this.saveOnlySelectedCheckBox, StringTable.alp(-136110637));
			this.saveOnlySelectedCheckBox.UseVisualStyleBackColor = true;
			this.saveOnlySelectedCheckBox.CheckedChanged += new EventHandler(this.OnSaveOnlySelectedChanged);
			// 
			// saveOnlyVisibleCheckBox
			// 
			this.saveOnlyVisibleCheckBox.AutoSize = true;
			this.saveOnlyVisibleCheckBox.Location = new System.Drawing.Point(13, 50);
			this.saveOnlyVisibleCheckBox.Margin = new Padding(6, 6, 6, 6);
			this.saveOnlyVisibleCheckBox.Name = StringTable.alp(-136111102);
			this.saveOnlyVisibleCheckBox.Size = new System.Drawing.Size(184, 29);
			this.saveOnlyVisibleCheckBox.TabIndex = 7;
			this.saveOnlyVisibleCheckBox.Text = StringTable.alp(-136111067);
			this.toolTipController.SetTitle(this.saveOnlyVisibleCheckBox, StringTable.alp(-136111067));
			this.toolTipController.SetToolTip(this.saveOnlyVisibleCheckBox, StringTable.alp(-136111043));
			this.saveOnlyVisibleCheckBox.UseVisualStyleBackColor = true;
			this.saveOnlyVisibleCheckBox.CheckedChanged += new EventHandler(this.OnSaveOnlyVisibleChanged);
			// 
			// removeButton
			// 
			this.removeButton.Location = new System.Drawing.Point(15, 170);
			this.removeButton.Margin = new Padding(6, 6, 6, 6);
			this.removeButton.Name = StringTable.alp(-136070725);
			this.removeButton.Size = new System.Drawing.Size(138, 42);
			this.removeButton.TabIndex = 0;
			this.removeButton.Text = StringTable.alp(-136133165);
			this.toolTipController.SetTitle(this.removeButton, StringTable.alp(-136133165));
			this.toolTipController.SetToolTip(this.removeButton, StringTable.alp(-136110995));
			this.removeButton.Click += new EventHandler(this.OnRemoveClicked);
			// 
			// updateLayerCheckBox
			// 
			this.updateLayerCheckBox.AutoSize = true;
			this.updateLayerCheckBox.Location = new System.Drawing.Point(13, 92);
			this.updateLayerCheckBox.Margin = new Padding(6, 6, 6, 6);
			this.updateLayerCheckBox.Name = StringTable.alp(-136110983);
			this.updateLayerCheckBox.Size = new System.Drawing.Size(148, 29);
			this.updateLayerCheckBox.TabIndex = 9;
			this.updateLayerCheckBox.Text = StringTable.alp(-136110956);
			this.toolTipController.SetTitle(this.updateLayerCheckBox, StringTable.alp(-136110956));
			this.toolTipController.SetToolTip(this.updateLayerCheckBox, StringTable.alp(-136110943));
			this.updateLayerCheckBox.UseVisualStyleBackColor = true;
			this.updateLayerCheckBox.CheckedChanged += new EventHandler(this.OnUpdateLayerChanged);
			// 
			// sidePanel
			// 
			this.sidePanel.Controls.Add(this.updateLayerCheckBox);
			this.sidePanel.Controls.Add(this.saveOnlySelectedCheckBox);
			this.sidePanel.Controls.Add(this.saveOnlyVisibleCheckBox);
			this.sidePanel.Controls.Add(this.addButton);
			this.sidePanel.Controls.Add(this.resetButton);
			this.sidePanel.Controls.Add(this.moveDownButton);
			this.sidePanel.Controls.Add(this.moveUpButton);
			this.sidePanel.Controls.Add(this.removeButton);
			this.sidePanel.Dock = DockStyle.Right;
			this.sidePanel.Location = new System.Drawing.Point(1199, 0);
			this.sidePanel.Margin = new Padding(6, 6, 6, 6);
			this.sidePanel.Name = StringTable.alp(-136110864);
			this.sidePanel.Size = new System.Drawing.Size(259, 632);
			this.sidePanel.TabIndex = 1;
			// 
			// moveDownButton
			// 
			this.moveDownButton.Location = new System.Drawing.Point(17, 281);
			this.moveDownButton.Margin = new Padding(6, 6, 6, 6);
			this.moveDownButton.Name = StringTable.alp(-136111359);
			this.moveDownButton.Size = new System.Drawing.Size(138, 42);
			this.moveDownButton.TabIndex = 2;
			this.moveDownButton.Text = StringTable.alp(-136111337);
			this.moveDownButton.Click += new EventHandler(this.OnMoveDownClicked);
			// 
			// moveUpButton
			// 
			this.moveUpButton.Location = new System.Drawing.Point(17, 225);
			this.moveUpButton.Margin = new Padding(6, 6, 6, 6);
			this.moveUpButton.Name = StringTable.alp(-136111336);
			this.moveUpButton.Size = new System.Drawing.Size(138, 42);
			this.moveUpButton.TabIndex = 1;
			this.moveUpButton.Text = StringTable.alp(-136111316);
			this.moveUpButton.Click += new EventHandler(this.OnMoveUpClicked);
			// 
			// ucColumnMap
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.gridControl);
			this.Controls.Add(this.sidePanel);
			this.Margin = new Padding(6, 6, 6, 6);
			this.Name = StringTable.alp(-136111305);
			this.Size = new System.Drawing.Size(1458, 632);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.expressionComboBox)).EndInit();
			this.sidePanel.ResumeLayout(false);
			this.sidePanel.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}

/*
 * Hosts a DevExpress pivot grid, with its field-customization form docked beside it, and keeps the
 * grid's layout as text. The CommandText getter writes each area name followed by its field names.
 * The setter reloads and hides every field, then shows and places only the named ones. Setting
 * ConnectionString binds an OLAP source and disables the grid if the connection fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.XtraPivotGrid.Customization;
using DevExpress.Utils.Menu;

namespace BrireLix.Spatial.Controls
{
    public class ucPivotGridDesigner : UserControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SplitContainerControl spltPivotGrid;
        private DevExpress.XtraPivotGrid.PivotGridControl pivotControl;
        private string _ConnectionString = "";
        public ucPivotGridDesigner()
        {
            InitializeComponent();
        }
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set
            {
                _ConnectionString = value;
                // On OLAPConnectionException the grid is unbound and disabled and the stored value
                // is cleared, so the getter returns an empty string; other exceptions propagate.
                try
                {
					pivotControl.OLAPConnectionString = _ConnectionString;
                    pivotControl.Enabled = true;
				}
                catch (OLAPConnectionException)
                {
                    pivotControl.OLAPConnectionString = null;
                    pivotControl.Enabled = false;
                    _ConnectionString = "";
                }
            }
        }
        public string CommandText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Every area writes its name and '=' even when empty, e.g.
                // "RowArea=A;ColumnArea=FilterArea=DataArea=B;".
                for (int i = (int)PivotArea.RowArea; i <= (int)PivotArea.DataArea; i++)
                {
                    List<PivotGridField> fields = pivotControl.GetFieldsByArea((PivotArea)i);
                    string area = ((PivotArea)i).ToString();
                    sb.Append(area + "=");
                    foreach (PivotGridField field in fields)
                    {
                        sb.Append(field.FieldName);
                        sb.Append(";");
                    }
                }
                return sb.ToString();
            }
            set
            {
				SetupFields(value);
            }
        }

        private void RetrieveFields()
        {
                    pivotControl.BeginUpdate();
                    pivotControl.RetrieveFields();

                    // Every field starts hidden, so only fields named in the saved text become
                    // visible.
                    for (int i = 0; i < pivotControl.Fields.Count; i++)
                        pivotControl.Fields[i].Visible = false;

                    pivotControl.EndUpdate();
        }
        private void SetupFields(string commandText)
        {
			RetrieveFields();

            // An empty string leaves all fields retrieved but hidden.
            if (commandText == "")
                return;

            // Splitting on ';' and '=' flattens the text into tokens, e.g.
            // "RowArea=A;DataArea=B;C;" gives RowArea, A, DataArea, B, C.
            string[] plats = commandText.Split(new char[] { ';', '=' }, StringSplitOptions.RemoveEmptyEntries);

            PivotGridField field = null;
            PivotArea area = PivotArea.RowArea;

            List<string> areaList = new List<string>();
            areaList.Add("RowArea");
            areaList.Add("ColumnArea");
            areaList.Add("FilterArea");
            areaList.Add("DataArea");

            pivotControl.BeginUpdate();

            foreach (string plat in plats)
            {
                field = pivotControl.Fields[plat];
                // Area names switch the current area, and the cast relies on this list matching
                // PivotArea's numbering. Any other token that names a field shows it in the
                // current area. A field named like an area is taken as the area.
                if (areaList.Contains(plat))
                    area = (PivotArea)areaList.IndexOf(plat);
                else
                    if (field != null)
                    {
                        field.Visible = true;
                        field.Area = area;
                    }
            }

            pivotControl.EndUpdate();
        }

        private void pivotControl_ShowingCustomizationForm(object sender, CustomizationFormShowingEventArgs e)
        {
            // Puts the customization form in the splitter's first panel; the Load handler opens
            // it.
            e.ParentControl = spltPivotGrid.Panel1;
            e.CustomizationForm.Dock = DockStyle.Fill;
        }

        private void ucPivotGridDesigner_Load(object sender, EventArgs e)
        {
			pivotControl.FieldsCustomization();
        }

        private void pivotControl_ShowMenu(object sender, PivotGridMenuEventArgs e)
        {
            DXMenuItemCollection items = e.Menu.Items;
            for (int I = items.Count - 1; I >= 0; I--)
            {
                if (items[I].Caption.ToLower().Contains("field"))
                    items.RemoveAt(I);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.spltPivotGrid = new DevExpress.XtraEditors.SplitContainerControl();
            this.pivotControl = new DevExpress.XtraPivotGrid.PivotGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.spltPivotGrid)).BeginInit();
            this.spltPivotGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pivotControl)).BeginInit();
            this.SuspendLayout();
            // 
            // spltPivotGrid
            // 
            this.spltPivotGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spltPivotGrid.Location = new System.Drawing.Point(0, 0);
            this.spltPivotGrid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.spltPivotGrid.Name = "spltPivotGrid";
            this.spltPivotGrid.Panel2.Controls.Add(this.pivotControl);
            this.spltPivotGrid.Panel2.Text = "Panel2";
            this.spltPivotGrid.Size = new System.Drawing.Size(951, 577);
            this.spltPivotGrid.SplitterPosition = 289;
            this.spltPivotGrid.TabIndex = 0;
            // 
            // pivotControl
            // 
            this.pivotControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.pivotControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pivotControl.Location = new System.Drawing.Point(0, 0);
            this.pivotControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pivotControl.Name = "pivotControl";
            this.pivotControl.OptionsCustomization.CustomizationFormStyle = DevExpress.XtraPivotGrid.Customization.CustomizationFormStyle.Excel2007;
            this.pivotControl.Size = new System.Drawing.Size(657, 577);
            this.pivotControl.TabIndex = 0;
            this.pivotControl.ShowingCustomizationForm += new DevExpress.XtraPivotGrid.CustomizationFormShowingEventHandler(this.pivotControl_ShowingCustomizationForm);
            // 
            // ucPivotGridDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spltPivotGrid);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ucPivotGridDesigner";
            this.Size = new System.Drawing.Size(951, 577);
            this.Load += new System.EventHandler(this.ucPivotGridDesigner_Load);
            ((System.ComponentModel.ISupportInitialize)(this.spltPivotGrid)).EndInit();
            this.spltPivotGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pivotControl)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

using System;
using System.Windows.Forms;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using DevExpress.XtraTreeList;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.XtraPivotGrid.Customization;
using System.Drawing;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Designer that docks the field customization form beside the pivot grid and saves or restores
    /// the field layout as text.
    /// </summary>
    public class ucPivotGridDesigner : UserControl
    {
        private IContainer components;
        private SplitContainerControl splitContainerControl1;
        private PivotGridControl ultPivotGridControl1;
        string _connectionString = string.Empty;
        public ucPivotGridDesigner()
        {
            InitializeComponent();
        }

        public string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                _connectionString = value;
                // A refused connection leaves the grid disabled and ConnectionString empty rather
                // than holding the rejected value.
                try
                {
                    ultPivotGridControl1.OLAPConnectionString = _connectionString;
                    ultPivotGridControl1.Enabled = true;
                }
                catch (OLAPConnectionException)
                {
                    ultPivotGridControl1.OLAPConnectionString = null;
                    ultPivotGridControl1.Enabled = false;
                    _connectionString = string.Empty;
                }
            }
        }

        /// <summary>
        /// Format: for each of the first four PivotArea values, the enum name and "=", then each
        /// field name followed by ";". For example "RowArea=A;B;ColumnArea=C;".
        /// </summary>
        public string CommandText
        {
            get
            {
                int areaIndex;
                StringBuilder builder = new StringBuilder();
                for (areaIndex = 0; areaIndex < 4; areaIndex++)
                {
                    var areaFields = ultPivotGridControl1.GetFieldsByArea((PivotArea)areaIndex);
                    string areaName = ((PivotArea)areaIndex).ToString();
                    builder.Append(areaName + "=");
                    foreach (var field in areaFields)
                    {
                        builder.Append(field.FieldName);
                        builder.Append(';');
                    }
                }
                return builder.ToString();
            }
            set
            {
                ProcessCommandText(value);
            }
        }

        void RefreshFieldList()
        {
            ultPivotGridControl1.BeginUpdate();
            ultPivotGridControl1.RetrieveFields();
            for (int fieldIndex = 0; fieldIndex < ultPivotGridControl1.Fields.Count; fieldIndex++)
                    ultPivotGridControl1.Fields[fieldIndex].Visible = false;
            ultPivotGridControl1.EndUpdate();

        }

        /// <summary>
        /// Every field is hidden first, so only fields named in the text end up shown; empty text
        /// leaves all of them hidden.
        /// </summary>
        void ProcessCommandText(string valueIn)
        {
            RefreshFieldList();

            if (valueIn == string.Empty)
                return;

            // Splitting on both separators flattens the text into area names and field names; each
            // field goes to the most recent area name before it, or to the row area if none came
            // first.
            var tokens = valueIn.Split(new char[] { ';', '=' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> areaNames;
            PivotGridField field = null;
            PivotArea currentArea = PivotArea.RowArea;
            areaNames = new List<string>();
            // The list order must match the PivotArea values, because the list index is cast to
            // the area.
            areaNames.Add(((PivotArea)0).ToString());
            areaNames.Add(((PivotArea)1).ToString());
            areaNames.Add(((PivotArea)2).ToString());
            areaNames.Add(((PivotArea)3).ToString());

            // Field changes are batched so the grid lays out once, at EndUpdate.
            ultPivotGridControl1.BeginUpdate();

            foreach (var token in tokens)
            {
                field = ultPivotGridControl1.Fields[token];
                if (areaNames.Contains(token))
                    currentArea = (PivotArea)areaNames.IndexOf(token);
                else if (field != null)
                {
                    field.Visible = true;
                    field.Area = currentArea;
                }
            }
            ultPivotGridControl1.EndUpdate();
        }

        void ultPivotGridControl1_ShowingCustomizationForm(object sender, CustomizationFormShowingEventArgs e)
        {
            // The customization form is embedded in the left panel instead of floating.
            e.ParentControl = splitContainerControl1.Panel1;
            e.CustomizationForm.Dock = DockStyle.Fill;
        }

        void ucPivotGridDesigner_Load(object sender, EventArgs e)
        {
            // The customization form is opened on load so the field list is always on screen.
            ultPivotGridControl1.FieldsCustomization();
        }

        void removeFieldFromCustomization(object sender, PivotGridMenuEventArgs e)
        {
            var menuItems = e.Menu.Items;
            // Walking backwards keeps RemoveAt from shifting items that have not been checked yet.
            for (int itemIndex = menuItems.Count - 1; itemIndex >= 0; itemIndex--)
            {
                if ((menuItems[itemIndex].Caption.ToLower().Contains("field")))
                    menuItems.RemoveAt(itemIndex);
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.ultPivotGridControl1 = new DevExpress.XtraPivotGrid.PivotGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultPivotGridControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel2.Controls.Add(this.ultPivotGridControl1);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(951, 577);
            this.splitContainerControl1.SplitterPosition = 289;
            this.splitContainerControl1.TabIndex = 0;
            // 
            // ultPivotGridControl1
            // 
            this.ultPivotGridControl1.Cursor = System.Windows.Forms.Cursors.Default;
            this.ultPivotGridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultPivotGridControl1.Location = new System.Drawing.Point(0, 0);
            this.ultPivotGridControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ultPivotGridControl1.Name = "ultPivotGridControl1";
            this.ultPivotGridControl1.OptionsCustomization.CustomizationFormStyle = DevExpress.XtraPivotGrid.Customization.CustomizationFormStyle.Excel2007;
            this.ultPivotGridControl1.Size = new System.Drawing.Size(657, 577);
            this.ultPivotGridControl1.TabIndex = 0;
            this.ultPivotGridControl1.ShowingCustomizationForm += new DevExpress.XtraPivotGrid.CustomizationFormShowingEventHandler(this.ultPivotGridControl1_ShowingCustomizationForm);
            // 
            // ucPivotGridDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ucPivotGridDesigner";
            this.Size = new System.Drawing.Size(951, 577);
            this.Load += new System.EventHandler(this.ucPivotGridDesigner_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultPivotGridControl1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * A tool window shows a read-only grid of template variable names supplied through the write-only
 * Variables property. Holding the left button while moving over the grid starts a copy drag of the
 * focused name, wrapped in square brackets as a small RTF fragment.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Lists the template variables that can be dragged into a template.
    /// </summary>
    public class frmTemplateVariables : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private GridControl gcVars;
        private DevExpress.XtraGrid.Views.Grid.GridView gvVars;

        public frmTemplateVariables()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public string[] Variables
        {
            set
            {
                gcVars.DataSource = value;
                // The caption and ascending sort are set on the first column right after binding,
                // so this property must be set after the constructor has run.
                gvVars.Columns[0].Caption = "Variable";
                gvVars.Columns[0].SortIndex = 0;
            }
        }

        private void grdView1_MouseMove(object sender, MouseEventArgs e)
        {
            // This reads the live button state, not e.Button, so any move with the left button
            // held starts a drag.
            if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
            {
                object focused = gvVars.FocusedValue;
                if (focused == null)
                    return;
                string Var = focused.ToString();
                // For a focused value of Depth, the dropped text is [Depth] in 10-point Times New
                // Roman, since \fs20 counts half-points.
                DataObject d = new DataObject(DataFormats.Rtf, @"{\rtf1\ansi\deff0{\fonttbl{\f0 Times New Roman;}}\f0\fs20 [" + Var + "]}");
                DoDragDrop(d, DragDropEffects.Copy);
            }
        }

          /// <summary>
          /// Clean up any resources being used.
          /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gcVars = new DevExpress.XtraGrid.GridControl();
            this.gvVars = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gcVars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvVars)).BeginInit();
            this.SuspendLayout();
            // 
            // gcVars
            // 
            this.gcVars.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcVars.Location = new System.Drawing.Point(0, 0);
            this.gcVars.MainView = this.gvVars;
            this.gcVars.Name = "gcVars";
            this.gcVars.Size = new System.Drawing.Size(335, 368);
            this.gcVars.TabIndex = 3;
            this.gcVars.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvVars});
            // 
            // gvVars
            // 
            this.gvVars.GridControl = this.gcVars;
            this.gvVars.Name = "gvVars";
            this.gvVars.OptionsBehavior.AllowIncrementalSearch = true;
            this.gvVars.OptionsBehavior.Editable = false;
            this.gvVars.OptionsBehavior.ReadOnly = true;
            this.gvVars.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gvVars.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gvVars.OptionsDetail.EnableDetailToolTip = true;
            this.gvVars.OptionsDetail.SmartDetailHeight = true;
            this.gvVars.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gvVars.OptionsNavigation.EnterMoveNextColumn = true;
            this.gvVars.OptionsView.EnableAppearanceEvenRow = true;
            this.gvVars.OptionsView.EnableAppearanceOddRow = true;
            this.gvVars.OptionsView.ShowAutoFilterRow = true;
            this.gvVars.OptionsView.ShowGroupedColumns = true;
            this.gvVars.OptionsView.ShowGroupPanel = false;
            this.gvVars.ViewCaption = "Template Variables";
            this.gvVars.MouseMove += new System.Windows.Forms.MouseEventHandler(this.grdView1_MouseMove);
            // 
            // frmTemplateVariables
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(335, 368);
            this.Controls.Add(this.gcVars);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmTemplateVariables";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Template Variables";
            ((System.ComponentModel.ISupportInitialize)(this.gcVars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvVars)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

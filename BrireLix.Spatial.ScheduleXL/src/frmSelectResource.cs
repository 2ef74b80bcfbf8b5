/*
 * Modal dialog that lets the user pick a resource from a project, a rate and an application mode,
 * then writes that choice onto tasks. The caller sets Project to fill the resource list and shows
 * the dialog. OK is accepted only once both a resource and an application are selected.
 * SetResource then adds or replaces a usage on each task, while UpdateResource edits only the
 * existing usages of the chosen resource, guided by the checkboxes that AllowChoices reveals. Each
 * touched task has its effort recomputed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Schedule.Core;

namespace BrireLix.Spatial.ScheduleXL
{
    public class frmSelectResource : Form
    {
        Project fProject;
        IContainer fCnr;
        Label lbRate;
        NumericUpDown edRate;
        ComboBoxEdit cbResource;
        Label LabelRes;
        Label lbApplication;
        ComboBoxEdit cbApplication;
        SimpleButton btOK;
        SimpleButton btCancel;
        TableLayoutPanel tbLayout;
        CheckEdit chkRate;
        CheckEdit chkApplication;

        public frmSelectResource()
        {
            InitializeComponent();
            // Enum.GetValues returns members sorted by value, so list positions line up with the
            // casts in the Application property when the values run 0, 1, 2 and so on.
            cbApplication.Properties.Items.AddRange(Enum.GetValues(typeof(Resource.ResourceApplication)));
        }

        public Project Project
        {
            get
            {
                return fProject;
            }
            set
            {
                fProject = value;
                // Items are appended to any already in the list, not replacing them.
                cbResource.Properties.Items.AddRange(fProject.Resources);
            }
        }

        void InitializeComponent()
        {
            this.lbRate = new System.Windows.Forms.Label();
            this.edRate = new System.Windows.Forms.NumericUpDown();
            this.cbResource = new DevExpress.XtraEditors.ComboBoxEdit();
            this.LabelRes = new System.Windows.Forms.Label();
            this.lbApplication = new System.Windows.Forms.Label();
            this.cbApplication = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btOK = new DevExpress.XtraEditors.SimpleButton();
            this.btCancel = new DevExpress.XtraEditors.SimpleButton();
            this.tbLayout = new System.Windows.Forms.TableLayoutPanel();
            this.chkRate = new DevExpress.XtraEditors.CheckEdit();
            this.chkApplication = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.edRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbResource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbApplication.Properties)).BeginInit();
            this.tbLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplication.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lbRate
            // 
            this.lbRate.AutoSize = true;
            this.lbRate.Location = new System.Drawing.Point(8, 62);
            this.lbRate.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbRate.Name = "lbRate";
            this.lbRate.Size = new System.Drawing.Size(82, 32);
            this.lbRate.TabIndex = 5;
            this.lbRate.Text = "Rate";
            // 
            // edRate
            // 
            this.edRate.Location = new System.Drawing.Point(258, 69);
            this.edRate.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.edRate.Maximum = new decimal(new int[] { 100000000, 0, 0, 0});
            this.edRate.Name = "edRate";
            this.edRate.Size = new System.Drawing.Size(272, 38);
            this.edRate.TabIndex = 4;
            // 
            // cbResource
            // 
            this.cbResource.Location = new System.Drawing.Point(258, 7);
            this.cbResource.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cbResource.Name = "cbResource";
            this.cbResource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbResource.Size = new System.Drawing.Size(272, 48);
            this.cbResource.TabIndex = 1;
            // 
            // LabelRes
            // 
            this.LabelRes.AutoSize = true;
            this.LabelRes.Location = new System.Drawing.Point(8, 0);
            this.LabelRes.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.LabelRes.Name = "LabelRes";
            this.LabelRes.Size = new System.Drawing.Size(143, 32);
            this.LabelRes.TabIndex = 0;
            this.LabelRes.Text = "Resource";
            // 
            // lbApplication
            // 
            this.lbApplication.AutoSize = true;
            this.lbApplication.Location = new System.Drawing.Point(8, 123);
            this.lbApplication.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbApplication.Name = "lbApplication";
            this.lbApplication.Size = new System.Drawing.Size(234, 32);
            this.lbApplication.TabIndex = 6;
            this.lbApplication.Text = "Resource Application";
            // 
            // cbApplication
            // 
            this.cbApplication.Location = new System.Drawing.Point(258, 130);
            this.cbApplication.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cbApplication.Name = "cbApplication";
            this.cbApplication.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbApplication.Size = new System.Drawing.Size(272, 48);
            this.cbApplication.TabIndex = 7;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(8, 192);
            this.btOK.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(99, 41);
            this.btOK.TabIndex = 8;
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(OnOK);
            // 
            // btCancel
            // 
            this.btCancel.AutoSize = true;
            this.btCancel.Location = new System.Drawing.Point(258, 192);
            this.btCancel.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(92, 54);
            this.btCancel.TabIndex = 9;
            this.btCancel.Text = "Cancel";
            this.btCancel.Click += new System.EventHandler(OnCancel);
            // 
            // tbLayout
            // 
            this.tbLayout.ColumnCount = 3;
            this.tbLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tbLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tbLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tbLayout.Controls.Add(this.btCancel, 1, 4);
            this.tbLayout.Controls.Add(this.LabelRes, 0, 0);
            this.tbLayout.Controls.Add(this.btOK, 0, 4);
            this.tbLayout.Controls.Add(this.cbResource, 1, 0);
            this.tbLayout.Controls.Add(this.cbApplication, 1, 3);
            this.tbLayout.Controls.Add(this.lbApplication, 0, 3);
            this.tbLayout.Controls.Add(this.edRate, 1, 2);
            this.tbLayout.Controls.Add(this.lbRate, 0, 2);
            this.tbLayout.Controls.Add(this.chkRate, 2, 2);
            this.tbLayout.Controls.Add(this.chkApplication, 2, 3);
            this.tbLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbLayout.Location = new System.Drawing.Point(0, 0);
            this.tbLayout.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tbLayout.Name = "tbLayout";
            this.tbLayout.RowCount = 5;
            this.tbLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tbLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tbLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tbLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tbLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tbLayout.Size = new System.Drawing.Size(992, 263);
            this.tbLayout.TabIndex = 1;
            // 
            // chkRate
            // 
            this.chkRate.Location = new System.Drawing.Point(936, 69);
            this.chkRate.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkRate.Name = "chkRate";
            this.chkRate.Properties.Caption = "For Selected Tasks";
            this.chkRate.Size = new System.Drawing.Size(48, 47);
            this.chkRate.TabIndex = 11;
            this.chkRate.Visible = false;
            // 
            // chkApplication
            // 
            this.chkApplication.Location = new System.Drawing.Point(936, 130);
            this.chkApplication.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkApplication.Name = "chkOverwriteApplication";
            this.chkApplication.Properties.Caption = "Use";
            this.chkApplication.Size = new System.Drawing.Size(40, 47);
            this.chkApplication.TabIndex = 12;
            this.chkApplication.Visible = false;
            // 
            // frmSelectResource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 263);
            this.Controls.Add(this.tbLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.Name = "frmSelectResource";
            this.Text = "Select Resource";
            ((System.ComponentModel.ISupportInitialize)(this.edRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbResource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbApplication.Properties)).EndInit();
            this.tbLayout.ResumeLayout(false);
            this.tbLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplication.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        void OnCancel(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form hides it, so Close here only matters when the
            // form is shown modelessly.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void OnOK(object sender, EventArgs e)
        {
            // Each failed check returns without setting DialogResult, which keeps the dialog open
            // for correction.
            if (Resource == null)
            {
                MessageBox.Show("No resource selected");
                return;
            }
            if (cbApplication.SelectedIndex == -1)
            {
                MessageBox.Show("No application specified");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (fCnr != null))
                fCnr.Dispose();
            base.Dispose(disposing);
        }

        public Resource Resource
        {
            get
            {
                // The "as" cast gives null when nothing is selected, which is what OnOK tests.
                return cbResource.SelectedItem as Resource;
            }
            set
            {
                cbResource.SelectedItem = value;
            }
        }

        public Resource.ResourceApplication Application
        {
            get
            {
                // With no selection the index is -1, which becomes 255 through the byte cast, so
                // callers rely on the OnOK check.
                return (Resource.ResourceApplication) (byte) cbApplication.SelectedIndex;
            }
            set
            {
                cbApplication.SelectedIndex = (int) value;
            }
        }

        public double Rate
        {
            get
            {
                return (double) edRate.Value;
            }
            set
            {
                // NumericUpDown throws when Value falls outside 0 to 100000000, so a negative rate
                // raises an exception here.
                edRate.Value = (decimal) value;
            }
        }

        public bool AllowChoices
        {
            set
            {
                chkApplication.Visible = value;
                chkRate.Visible = value;
            }
        }

        public void SetResource(IEnumerable<Task> tasks)
        {
            foreach (Task task in tasks)
            {
                ResourceUsage usage = new ResourceUsage(task);
                usage.Resource = Resource;
                usage.Rate = Rate;
                usage.Application = Application;
                // A usage with the same ID is overwritten, so repeating the call never adds
                // duplicates.
                if (task.ResourceUsages.ContainsID(usage.ID))
                    task.ResourceUsages[usage.ID] = usage; // Replace
                else
                    task.ResourceUsages.Add(usage);
                task.UpdateEffort();
            }
        }

        public void UpdateResource(IEnumerable<Task> tasks)
        {
            Resource re = Resource;
            foreach (Task task in tasks)
            {
                // Tasks without a usage for this resource are skipped untouched, and hidden
                // checkboxes stay unchecked, so only effort is recomputed.
                if (task.ResourceUsages.ContainsID(re.ID))
                {
                    ResourceUsage usage = task.ResourceUsages[re.ID];
                    if (chkRate.Checked)
                        usage.Rate                                           = Rate;
                    if (chkApplication.Checked)
                        usage.Application = Application;
                    task.UpdateEffort();
                }
            }
        }
    }
}

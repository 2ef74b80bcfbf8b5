namespace BrireLix.Spatial.Presentation.Forms {
    partial class ParameterEditor {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterEditor));
            this.grid = new DevExpress.XtraVerticalGrid.VGridControl();
            this.rteName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.rcbChoices = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rteName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rcbChoices)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Cursor = System.Windows.Forms.Cursors.Default;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rteName,
            this.rcbChoices});
            this.grid.Size = new System.Drawing.Size(267, 238);
            this.grid.TabIndex = 0;
            this.grid.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(this.grid_FocusedRowChanged);
            this.grid.CellValueChanged += new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler(this.grid_CellValueChanged);
            this.grid.Validating += new System.ComponentModel.CancelEventHandler(this.ParameterEditor_Validating);
            // 
            // rteName
            // 
            this.rteName.AutoHeight = false;
            this.rteName.Name = "rteName";
            this.rteName.PasswordChar = '*';
            // 
            // rcbChoices
            // 
            this.rcbChoices.AutoHeight = false;
            this.rcbChoices.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.rcbChoices.Name = "rcbChoices";
            // 
            // ParameterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(267, 238);
            this.Controls.Add(this.grid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParameterEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Parameter Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParameterEditor_FormClosing);
            this.Load += new System.EventHandler(this.ParameterEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rteName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rcbChoices)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

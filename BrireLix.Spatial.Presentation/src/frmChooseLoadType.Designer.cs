namespace BrireLix.Spatial.Presentation {
    partial class frmChooseLoadType {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListView _mListBox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._mListBox = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // _mListBox
            // 
            this._mListBox.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this._mListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mListBox.FullRowSelect = true;
            this._mListBox.HideSelection = false;
            this._mListBox.HotTracking = true;
            this._mListBox.HoverSelection = true;
            this._mListBox.Location = new System.Drawing.Point(0, 0);
            this._mListBox.MultiSelect = false;
            this._mListBox.Name = "_mListBox";
            this._mListBox.ShowItemToolTips = true;
            this._mListBox.Size = new System.Drawing.Size(200, 103);
            this._mListBox.TabIndex = 0;
            this._mListBox.UseCompatibleStateImageBehavior = false;
            this._mListBox.View = System.Windows.Forms.View.List;
            this._mListBox.ItemActivate += new System.EventHandler(this._mListBox_ItemActivate);
            // 
            // frmChooseLoadType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 103);
            this.Controls.Add(this._mListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmChooseLoadType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmChooseLoadType";
            this.ResumeLayout(false);

        }

        #endregion
    }
}

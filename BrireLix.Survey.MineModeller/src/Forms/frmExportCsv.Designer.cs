namespace BrireLix.Survey.MineModeller.Forms
{
    partial class frmExportCsv
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.headersCheckBox = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.browseButton = new System.Windows.Forms.Button();
            this.zerosCheckBox = new System.Windows.Forms.CheckBox();
            this.delimiterLabel = new System.Windows.Forms.Label();
            this.delimiterComboBox = new System.Windows.Forms.ComboBox();
            this.allowedListBox = new System.Windows.Forms.ListBox();
            this.chosenListBox = new System.Windows.Forms.ListBox();
            this.allowedLabel = new System.Windows.Forms.Label();
            this.chosenLabel = new System.Windows.Forms.Label();
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.addAllButton = new System.Windows.Forms.Button();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.fileNameTextBox = new System.Windows.Forms.TextBox();
            this.columnsTable = new System.Windows.Forms.TableLayoutPanel();
            this.okButton = new System.Windows.Forms.Button();
            this.backsightsLabel = new System.Windows.Forms.Label();
            this.backsightsUpDown = new System.Windows.Forms.NumericUpDown();
            this.columnsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backsightsUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // headersCheckBox
            // 
            this.headersCheckBox.AutoSize = true;
            this.headersCheckBox.Location = new System.Drawing.Point(12, 39);
            this.headersCheckBox.Name = "headersCheckBox";
            this.headersCheckBox.Size = new System.Drawing.Size(92, 17);
            this.headersCheckBox.TabIndex = 3;
            this.headersCheckBox.Text = "";
            this.toolTip.SetToolTip(this.headersCheckBox, "");
            this.headersCheckBox.UseVisualStyleBackColor = true;
            // 
            // browseButton
            // 
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.Location = new System.Drawing.Point(347, 8);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(28, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "";
            this.toolTip.SetToolTip(this.browseButton, "");
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.BrowseFile);
            // 
            // zerosCheckBox
            // 
            this.zerosCheckBox.AutoSize = true;
            this.zerosCheckBox.Location = new System.Drawing.Point(12, 69);
            this.zerosCheckBox.Name = "zerosCheckBox";
            this.zerosCheckBox.Size = new System.Drawing.Size(171, 17);
            this.zerosCheckBox.TabIndex = 7;
            this.zerosCheckBox.Text = "";
            this.toolTip.SetToolTip(this.zerosCheckBox, "");
            this.zerosCheckBox.UseVisualStyleBackColor = true;
            // 
            // delimiterLabel
            // 
            this.delimiterLabel.AutoSize = true;
            this.delimiterLabel.Location = new System.Drawing.Point(128, 40);
            this.delimiterLabel.Name = "delimiterLabel";
            this.delimiterLabel.Size = new System.Drawing.Size(54, 13);
            this.delimiterLabel.TabIndex = 4;
            this.delimiterLabel.Text = "";
            // 
            // delimiterComboBox
            // 
            this.delimiterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.delimiterComboBox.FormattingEnabled = true;
            this.delimiterComboBox.Items.AddRange(new object[] {
            ",",
            "|",
            "tab",
            ";"});
            this.delimiterComboBox.Location = new System.Drawing.Point(188, 37);
            this.delimiterComboBox.Name = "delimiterComboBox";
            this.delimiterComboBox.Size = new System.Drawing.Size(100, 21);
            this.delimiterComboBox.TabIndex = 5;
            // 
            // allowedListBox
            // 
            this.allowedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.allowedListBox.FormattingEnabled = true;
            this.allowedListBox.Location = new System.Drawing.Point(3, 23);
            this.allowedListBox.Name = "allowedListBox";
            this.columnsTable.SetRowSpan(this.allowedListBox, 5);
            this.allowedListBox.Size = new System.Drawing.Size(150, 143);
            this.allowedListBox.TabIndex = 1;
            // 
            // chosenListBox
            // 
            this.chosenListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chosenListBox.FormattingEnabled = true;
            this.chosenListBox.Location = new System.Drawing.Point(209, 23);
            this.chosenListBox.Name = "chosenListBox";
            this.columnsTable.SetRowSpan(this.chosenListBox, 5);
            this.chosenListBox.Size = new System.Drawing.Size(151, 143);
            this.chosenListBox.TabIndex = 7;
            // 
            // allowedLabel
            // 
            this.allowedLabel.AutoSize = true;
            this.allowedLabel.Location = new System.Drawing.Point(3, 0);
            this.allowedLabel.Name = "allowedLabel";
            this.allowedLabel.Size = new System.Drawing.Size(93, 13);
            this.allowedLabel.TabIndex = 0;
            this.allowedLabel.Text = "";
            // 
            // chosenLabel
            // 
            this.chosenLabel.AutoSize = true;
            this.chosenLabel.Location = new System.Drawing.Point(209, 0);
            this.chosenLabel.Name = "chosenLabel";
            this.chosenLabel.Size = new System.Drawing.Size(91, 13);
            this.chosenLabel.TabIndex = 2;
            this.chosenLabel.Text = "";
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(159, 23);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(44, 23);
            this.addButton.TabIndex = 3;
            this.addButton.Text = "";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.AddSelected);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(159, 53);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(44, 23);
            this.removeButton.TabIndex = 4;
            this.removeButton.Text = "";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.RemoveSelected);
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(159, 113);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(44, 23);
            this.clearButton.TabIndex = 6;
            this.clearButton.Text = "";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.ClearChosen);
            // 
            // addAllButton
            // 
            this.addAllButton.Location = new System.Drawing.Point(159, 83);
            this.addAllButton.Name = "addAllButton";
            this.addAllButton.Size = new System.Drawing.Size(44, 23);
            this.addAllButton.TabIndex = 5;
            this.addAllButton.Text = "";
            this.addAllButton.UseVisualStyleBackColor = true;
            this.addAllButton.Click += new System.EventHandler(this.AddAll);
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.AutoSize = true;
            this.fileNameLabel.Location = new System.Drawing.Point(9, 13);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new System.Drawing.Size(57, 13);
            this.fileNameLabel.TabIndex = 0;
            this.fileNameLabel.Text = "";
            // 
            // fileNameTextBox
            // 
            this.fileNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileNameTextBox.Location = new System.Drawing.Point(75, 10);
            this.fileNameTextBox.Name = "fileNameTextBox";
            this.fileNameTextBox.Size = new System.Drawing.Size(269, 20);
            this.fileNameTextBox.TabIndex = 1;
            // 
            // columnsTable
            // 
            this.columnsTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.columnsTable.ColumnCount = 3;
            this.columnsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.columnsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.columnsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.columnsTable.Controls.Add(this.allowedLabel, 0, 0);
            this.columnsTable.Controls.Add(this.chosenLabel, 2, 0);
            this.columnsTable.Controls.Add(this.allowedListBox, 0, 1);
            this.columnsTable.Controls.Add(this.chosenListBox, 2, 1);
            this.columnsTable.Controls.Add(this.clearButton, 1, 4);
            this.columnsTable.Controls.Add(this.addButton, 1, 1);
            this.columnsTable.Controls.Add(this.addAllButton, 1, 3);
            this.columnsTable.Controls.Add(this.removeButton, 1, 2);
            this.columnsTable.Location = new System.Drawing.Point(12, 100);
            this.columnsTable.Name = "columnsTable";
            this.columnsTable.RowCount = 6;
            this.columnsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.columnsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.columnsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.columnsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.columnsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.columnsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.columnsTable.Size = new System.Drawing.Size(363, 169);
            this.columnsTable.TabIndex = 16;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(297, 35);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.ConfirmExport);
            // 
            // backsightsLabel
            // 
            this.backsightsLabel.AutoSize = true;
            this.backsightsLabel.Location = new System.Drawing.Point(189, 70);
            this.backsightsLabel.Name = "backsightsLabel";
            this.backsightsLabel.Size = new System.Drawing.Size(82, 13);
            this.backsightsLabel.TabIndex = 8;
            this.backsightsLabel.Text = "";
            // 
            // backsightsUpDown
            // 
            this.backsightsUpDown.Location = new System.Drawing.Point(277, 66);
            this.backsightsUpDown.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.backsightsUpDown.Name = "backsightsUpDown";
            this.backsightsUpDown.Size = new System.Drawing.Size(39, 20);
            this.backsightsUpDown.TabIndex = 9;
            this.toolTip.SetToolTip(this.backsightsUpDown, "");
            this.backsightsUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // frmExportCsv
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 273);
            this.Controls.Add(this.backsightsUpDown);
            this.Controls.Add(this.backsightsLabel);
            this.Controls.Add(this.zerosCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.columnsTable);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.fileNameTextBox);
            this.Controls.Add(this.fileNameLabel);
            this.Controls.Add(this.delimiterComboBox);
            this.Controls.Add(this.delimiterLabel);
            this.Controls.Add(this.headersCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(392, 305);
            this.Name = "frmExportCsv";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            this.columnsTable.ResumeLayout(false);
            this.columnsTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backsightsUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.CheckBox headersCheckBox;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label delimiterLabel;
        private System.Windows.Forms.ComboBox delimiterComboBox;
        private System.Windows.Forms.ListBox allowedListBox;
        private System.Windows.Forms.ListBox chosenListBox;
        private System.Windows.Forms.Label allowedLabel;
        private System.Windows.Forms.Label chosenLabel;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button addAllButton;
        private System.Windows.Forms.Label fileNameLabel;
        private System.Windows.Forms.TextBox fileNameTextBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.TableLayoutPanel columnsTable;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.CheckBox zerosCheckBox;
        private System.Windows.Forms.Label backsightsLabel;
        private System.Windows.Forms.NumericUpDown backsightsUpDown;
    }
}
